/*
 * Keeps exactly one of the child SwitchableButtonComponents selected: the selected one gets
 * setSelected and every other child gets setDeselected. Buttons are found once in Start, so
 * children added later are not switched. select is the entry point for a plain UI Button and warns
 * when the script is missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cyvilin.Managers;

public class ButtonsSwitcherComponent : MonoBehaviour {

	SwitchableButtonComponent[] switchableButtons;

	void Start () {
        switchableButtons = GetComponentsInChildren<SwitchableButtonComponent>();
    }

    public void setSelected(SwitchableButtonComponent selected) {
        foreach (SwitchableButtonComponent b in switchableButtons) {
            if (b == selected) {
                b.setSelected();
            } else {
                b.setDeselected();
            }
        }
    }

    public void select(Button selected) {
        SwitchableButtonComponent switchableButton = selected.GetComponent<SwitchableButtonComponent>();
        if (switchableButton) {
            setSelected(switchableButton);
        } else {
            Debug.LogWarning("The Button does not have required script 'SwitchableButtonComponent'");
        }
    }
}
