/*
 * Marks a button as selected or deselected by showing one of two background objects and hiding the
 * other.
 */
using UnityEngine;

public class SwitchableButtonComponent : MonoBehaviour
{
    public GameObject selectedBackground;
    public GameObject deselectedBackground;

    public void setSelected()
    {
        this.selectedBackground.SetActive(true);
        this.deselectedBackground.SetActive(false);
    }

    public void setDeselected()
    {
        this.selectedBackground.SetActive(false);
        this.deselectedBackground.SetActive(true);
    }

    public void changeState()
    {
        // changeState decides by the selected background's own active flag, so it still flips
        // correctly while a parent is inactive.
        if (this.selectedBackground.activeSelf)
        {
            setDeselected();
        }
        else
        {
            setSelected();
        }
    }
}
