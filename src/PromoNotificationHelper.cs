/*
 * Static helpers to switch off promo notifications and to open the extensions window from a promo.
 */
using UnityEngine;
using Cyvilin.Managers;
using Cyvilin.General;

public class PromoNotificationHelper
{
    public static void DisablePromoNotifications()
    {
        if (Singleton<PreferencesEdit>.instance)
        {
            Singleton<PreferencesEdit>.instance.isPromoNotification = false;
            // Persists the flag to PlayerPrefs as 1 or 0 so it survives restarts.
            PlayerPrefs.SetInt("isPromoNotification", Singleton<PreferencesEdit>.instance.isPromoNotification ? 1 : 0);
        }
    }

    public static void GoToExtensionsWindow()
    {
        if (Singleton<GUIMenuManager>.instance)
        {
            // Only GUIMenuManager is checked first; MobileMenuManager is used directly here.
            Singleton<MobileMenuManager>.instance.back();
            Singleton<GUIMenuManager>.instance.showExtensionsWindow();
            DisablePromoNotifications();
        }
        else
        {
            Debug.LogWarning("GUI MENU MANAGER PROBLEM!!!!");
        }
    }
}
