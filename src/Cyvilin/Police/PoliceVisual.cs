using UnityEngine;
using UnityEngine.UI;
using Cyvilin.Behaviour;

namespace Cyvilin.Police
{
    /// <summary>
    /// A unit's look on the map: its number and service icon, its state, the seats taken, the
    /// siren, and the speech bubble of its radio lines.
    /// </summary>
    public class PoliceVisual : MonoBehaviour
    {
        public Text number;
        public Image icon;
        public Text status;
        public Text seats;
        public Image siren;
        public GameObject bubble;
        public Text bubbleText;

        private PoliceBase policeBase;
        private float bubbleTimeLeft;

        void Start()
        {
            policeBase = GetComponent<PoliceBase>();
            number.text = policeBase.squad.squadNo.ToString();
            icon.sprite = policeBase.squad.vehicles[0].ofType.iconSprite;
            seats.text = policeBase.vehicleSeatsStatus();
            if (bubbleTimeLeft <= 0)
            {
                bubble.SetActive(false);
            }
        }

        void Update()
        {
            PoliceBehaviourComponent behaviour = policeBase.behaviour;
            if (behaviour != null)
            {
                status.text = behaviour.getState().getName();
            }

            // The bubble counts game time, so it waits while the game is paused.
            if (bubbleTimeLeft > 0)
            {
                bubbleTimeLeft -= Cyvilin.Managers.GameManager.instance.getGameTimeDelta();
                if (bubbleTimeLeft <= 0)
                {
                    bubble.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shows a radio line in the bubble for that many seconds.
        /// </summary>
        public void SetText(string text, int seconds)
        {
            bubbleText.text = text;
            bubble.SetActive(true);
            bubbleTimeLeft = seconds;
        }

        /// <summary>
        /// The state label is shown when all units' states are on display.
        /// </summary>
        public void showStatus(bool show)
        {
            status.gameObject.SetActive(show);
        }

        public void setSeatsTaken(int taken)
        {
            if (policeBase == null)
            {
                policeBase = GetComponent<PoliceBase>();
            }
            seats.text = policeBase.vehicleSeatsStatus();
        }

        /// <summary>
        /// The siren turns red in a fight.
        /// </summary>
        public void setSyreneRed()
        {
            siren.color = Color.red;
        }
    }
}
