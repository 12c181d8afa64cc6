/*
 * Serializable group of the UI controls for one paid product, set in the Inspector.
 */
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class PaidProductUI
{
    public Button buyButton;
    public Button showDescriptionButton;
    public GameObject descriptionPanel;
    public Toggle activeToggle;
    public Text priceValueText;
    public Text currencyText;
}
