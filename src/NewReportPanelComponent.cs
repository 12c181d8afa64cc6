/*
 * When the panel is enabled and GameManager exists in duty mode, it refreshes the reports button.
 */
using Cyvilin.General;
using Cyvilin.Managers;
using UnityEngine;

[DisallowMultipleComponent()]
public class NewReportPanelComponent : MonoBehaviour
{
    private void OnEnable()
    {
        if (Singleton<GameManager>.instance && Singleton<GameManager>.instance.dutyMode)
        {
            Singleton<GameManager>.instance.setReportsButton();
        }
    }
}
