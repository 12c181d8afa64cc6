/*
 * Pairs UI buttons with one of three display scale modes. Each mode maps to a label and a size
 * multiplier through shared static dictionaries.
 */
using Cyvilin.General;
using Cyvilin.Managers;
using LocalizationEditor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ScaleUserControl
{
    public Button button;
    public ScaleHelper.SCALE scaleMode;
}

public class ScaleHelper
{
    [SerializeField]
    public enum SCALE { SMALL, MEDIUM, BIG};
    public static Dictionary<SCALE, string> scaleText = new Dictionary<SCALE, string>
    {
        {SCALE.SMALL, "Small" },
        {SCALE.MEDIUM, "Medium" },
        {SCALE.BIG, "Big" },
    };

    /// <summary>
    /// Multipliers relative to SMALL; with BIG, a 100-unit size becomes 180.
    /// </summary>
    public static Dictionary<SCALE, float> scaleValue = new Dictionary<SCALE, float>
        {
        { SCALE.SMALL, 1f },
        { SCALE.MEDIUM, 1.4f },
        { SCALE.BIG, 1.8f }
        };

}
