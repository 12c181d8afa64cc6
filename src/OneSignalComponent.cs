/*
 * Sends a one-time, delayed push notification to this device through OneSignal, gated by a saved
 * preference flag. Start checks that the PreferencesEdit instance exists and that its
 * isOneSignalPostNotification flag is set. It then initializes OneSignal, asks for this device's
 * ids, clears the flag and saves it to PlayerPrefs, so later launches skip the send. When
 * OneSignal reports the ids, the callback builds a localized notification addressed only to this
 * device and scheduled 30 seconds ahead. HandleNotificationOpened logs the message when the user
 * opens a notification.
 */
using UnityEngine;
using System.Collections.Generic;
using OneSignalPush.MiniJSON;
using System;
using Cyvilin.General;

public class OneSignalComponent : MonoBehaviour
{
    /// <summary>
    /// OneSignal invokes this with the device's user id and push token. A null token means the
    /// device has no push registration, so nothing is posted and only an error line is logged.
    /// </summary>
    private OneSignal.IdsAvailableCallback idsAvailableDelegate = delegate (string userId, string pushToken)
    {
        if (pushToken != null)
        {
            var notification = new Dictionary<string, object>();
            // Headings and contents use the same nine language codes, so every language gets a
            // matching title and body.
            notification["headings"] = new Dictionary<string, string>() {
                { "en", "New expansion is now available!" },
                { "de", "Eine neue Erweiterung ist jetzt erhältlich!" },
                { "es", "¡Hay una nueva expansión disponible!" },
                { "fr", "Nouvelle expansion disponible !" },
                { "ja", "新しい拡張が入手可能です！" },
                { "ko", "새로운 확장팩을 이용할 수 있습니다!" },
                { "pl", "Nowe rozszerzenie jest dostępne!" },
                { "pt", "Há uma nova expansão já disponível!" },
                { "ru", "Новое дополнение уже доступно!" }
            };

            notification["contents"] = new Dictionary<string, string>() {
                { "en", "Search And Rescue brings new challenges, features, vehicles and equipment." },
                { "de", "Die neue Erweiterung namens Search And Rescue bietet neue Herausforderungen, Funktionen, Fahrzeuge und Ausrüstung." },
                { "es", "La nueva expansión, Search And Rescue, trae nuevos desafíos, nuevas características y nuevos vehículos y equipamiento." },
                { "fr", "Une nouvelle expansion intitulée Search And Rescue vous propose de nouveaux défis, fonctionnalités, véhicules et équipements." },
                { "ja", "Search And Rescueという新しいチャレンジ、機能、車両、そして機器を含む拡張が登場しました。" },
                { "ko", "새로운 확장팩 Search And Rescue 에는 새로운 도전 과제, 기능, 차량, 장비가 포함되어 있습니다." },
                { "pl", "Search And Rescue przynosi nowe wyzwania, funkcjonalności, pojazdy i ekwipunek." },
                { "pt", "Uma nova expansão, chamada Search And Rescue traz novos desafios, recursos, veículos e equipamentos." },
                { "ru", "Search And Rescue: приносит новые испытания, возможности, транспортные средства и оборудование." },
            };

            // Addresses the notification to this device's user id alone, not to a group of users.
            notification["include_player_ids"] = new List<string>() { userId };
            // Asks OneSignal to deliver 30 seconds after now. "u" formats the UTC time the same in
            // every culture, with its zone marker Z.
            notification["send_after"] = System.DateTime.Now.ToUniversalTime().AddSeconds(30).ToString("u");

            Debug.Log("Posting post notification now.");
            // Both outcomes are only logged, with the response dictionary serialized to JSON. A
            // failed post is not retried.
            OneSignal.PostNotification(notification,
            delegate (Dictionary<string, object> responseSuccess) {
                Debug.Log("Notification posted successful! Delayed by about 30 secounds." + Json.Serialize(responseSuccess));
            },
            delegate (Dictionary<string, object> responseFailure) {
                Debug.Log("Notification failed to post:\n" + Json.Serialize(responseFailure));
            });
        }
        else
        {
            Debug.Log("ERROR: Device is not registered.");
        }
    };

    void Start()
    {
        // The instance is tested as a bool. When that test fails, OneSignal is never initialized
        // and only a log line is written.
        if (Singleton<PreferencesEdit>.instance)
        {
            if (Singleton<PreferencesEdit>.instance.isOneSignalPostNotification)
            {
                // OneSignal is initialized only on the launch that sends, so opened-notification
                // handling is registered only on that launch.
                OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", null)
                         .HandleNotificationOpened(HandleNotificationOpened)
                         .EndInit();

                // Show alert when app is open.
                OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

                Debug.Log("[OneSignal] On post notification.");
                // The flag is cleared and saved as 0 right after the id request, whatever the
                // later post returns, so a failed send is not attempted on the next launch.
                sendPostNotification();
                Singleton<PreferencesEdit>.instance.isOneSignalPostNotification = false;
                PlayerPrefs.SetInt("isOneSignalPostNotification", Singleton<PreferencesEdit>.instance.isOneSignalPostNotification ? 1 : 0);
            }
            else
            {
                Debug.Log("[OneSignal] The plugin won't send post notification.");
            }
        }
        else
        {
            Debug.Log("Preferences Edit not initialized!!!");
        }
    }

    /// <summary>
    /// Reads the body text and the action id from the opened result and logs them. The action id is
    /// logged only when it is not null.
    /// </summary>
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        OSNotificationPayload payload = result.notification.payload;
        string msg = payload.body;
        string actionID = result.action.actionID;

        Debug.Log("[ONE SIGNAL] notification opened with message: " + msg);

        if (actionID != null)
        {
            Debug.Log("[ONE SIGNAL] notification opened with action id: " + actionID);
        }
    }

    /// <summary>
    /// Public, so other callers can trigger it too. Each call registers the callback again, and
    /// each callback that receives a token posts one more notification.
    /// </summary>
    public void sendPostNotification()
    {
        OneSignal.IdsAvailable(idsAvailableDelegate);
    }
}
