/*
 * A Button whose normal color can be set to its highlight color or back to a fixed backup color.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TimeButton : Button {
	private bool isHighlighted;
	private Color colorBackup; 

	protected override void Awake()
    {
		colorBackup = new Color ( 0.6f, 0.5764706f, 0.8509804f, 1);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public override void OnDeselect (BaseEventData baseData) {

	}

	public void setHightlight(bool highlighted)
    {
		isHighlighted = highlighted;
		if(highlighted)
        {
			// ColorBlock is a struct, so a copy is changed and then assigned back.
			ColorBlock newColor = colors;
			newColor.normalColor = colors.highlightedColor;
			colors = newColor;
			targetGraphic.color = colors.highlightedColor;
		}
		else
        {
			ColorBlock newColor = colors;
			newColor.normalColor = colorBackup;
			colors = newColor;
            targetGraphic.color = colorBackup;
        }
	}
}
