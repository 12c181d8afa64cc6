/*
 * Hooks the attached Button's click to open the platform achievements screen through Unity's
 * Social API.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GooglePlayGames;

public class AchievementsTestComponent : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(testClick);
    }

    private void testClick()
    {
        Social.ShowAchievementsUI();
    }
}
