using UnityEngine;
using UnityEngine.UI;
using Cyvilin.General;
using Cyvilin.Managers;
using Cyvilin.Police;

namespace Cyvilin.GUI
{
    /// <summary>
    /// A card of the units tab (a unit on the map: tapping it selects the unit) or of the
    /// reinforcements tab (a vehicle to call: crew, capacity and cost).
    /// </summary>
    public class UnitPanel : MonoBehaviour
    {
        public Text number;
        public Image typeIcon;
        public Text seats;
        public Text status;
        public Text upkeep;
        /// <summary>
        /// Shown over a reinforcement that cannot be paid for.
        /// </summary>
        public GameObject inactiveImage;

        public PoliceBase policeBase;

        /// <summary>
        /// Fills the card. A unit's card (pb set) shows its seats status and state; a
        /// reinforcement's shows its crew seats, its capacity and its cost.
        /// </summary>
        public void setForunit(int no, string type, Sprite icon, string code, PoliceBase pb, int seatsNo = 0, int limit = 0, string upkeepText = "")
        {
            policeBase = pb;
            number.text = no.ToString();
            if (!string.IsNullOrEmpty(code))
            {
                number.text += " " + code;
            }
            typeIcon.sprite = icon;
            typeIcon.color = Singleton<UnitsColors>.instance.getColor(type);
            upkeep.text = upkeepText;
            if (pb != null)
            {
                seats.text = pb.vehicleSeatsStatus();
            }
            else
            {
                seats.text = seatsNo + " / " + limit;
            }
        }

        void Update()
        {
            if (policeBase != null && policeBase.behaviour != null)
            {
                status.text = policeBase.behaviour.getState().getName();
                seats.text = policeBase.vehicleSeatsStatus();
            }
        }

        /// <summary>
        /// A unit's card selects its unit.
        /// </summary>
        public void clicked()
        {
            if (policeBase != null)
            {
                GameManager.instance.gameEvents.RaiseOnPoliceSelect(policeBase);
            }
        }
    }
}
