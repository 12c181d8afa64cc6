// The Game scene's end of duty: the summary's texts and its button, the tutorial's hint, and the
// object the scenario events play their music and sounds on.
using Assets.Scripts.GameLogic;
using Cyvilin.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static partial void BuildEndDuty(GameManager gm, Transform canvas)
        {
            foreach (string field in new[] { "Resolved", "Failed", "Reputation", "Cash", "Income", "Efficiency", "Outcome", "Report" })
                Child(gm.dutySummary.transform, field, typeof(Text));
            Child(gm.dutySummary.transform, "Next", typeof(Button)).GetComponent<Button>().onClick.AddListener(gm.closeDutySummary);

            // The tutorial's hint, shown by its steps.
            TutorialManager tutorial = Object.FindObjectOfType<TutorialManager>();
            tutorial.hintPanel = Child(canvas, "Tutorial");
            tutorial.hint = Child(tutorial.hintPanel.transform, "Hint", typeof(Text)).GetComponent<Text>();
            tutorial.hintPanel.SetActive(false);

            var events = new GameObject("ScenarioEvents", typeof(AudioSource));
            events.AddComponent<ScenarioEventBehaviour>().audioSource = events.GetComponent<AudioSource>();
        }
    }
}
