/*
 * Turns the listed position and size components on when this component is enabled and off when it
 * is disabled. Their own OnEnable and OnDisable then move and resize the panels, so one switch
 * applies or reverts a whole layout.
 */
using UnityEngine;
public class PanelShapeComponent : MonoBehaviour
{
    public PanelSizeComponent[] size;
    public PanelPositionComponent[] position;
    private void OnEnable()
    {
        foreach (PanelPositionComponent p in this.position)
            p.enabled = true;

        foreach (PanelSizeComponent s in this.size)
            s.enabled = true;
    }

    private void OnDisable()
    {
        foreach (PanelPositionComponent p in this.position)
            p.enabled = false;

        foreach (PanelSizeComponent s in this.size)
            s.enabled = false;
    }
}
