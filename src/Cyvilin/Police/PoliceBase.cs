/*
 * Unity component for one emergency unit on the map. It keeps the criminals or injured people
 * riding in its vehicle, checked against the squad's capacity. It unloads them into the level
 * statistics and shows radio text through PoliceVisual. It places the unit at a station or
 * coordinates, and forwards orders to the current state of PoliceBehaviourComponent. After each
 * unload it resets the seat display and calls GetReadyForNextCall on the behaviour.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.Behaviour;
using Cyvilin.Managers;
using Cyvilin.Report;
using LocalizationEditor;
using Cyvilin.Follower;

namespace Cyvilin.Police
{
    public class PoliceBase : BaseLivingThing
    {
        public PoliceSquad squad;

        public PoliceBehaviourComponent behaviour;

        public List<EventCriminal> criminalsInCar = new List<EventCriminal>();
        public List<Injuried> injuriedInCar = new List<Injuried>();

        public string atPlaceName;
        public Transform pinTag;

        public bool inSearchArea;

        void Start()
        {
            behaviour = GetComponent<PoliceBehaviourComponent>();

            pinTag = transform.Find("Tag");

            // The scale comes from the ScaleHelper table indexed by the player's scale preference,
            // the same for x and y, while z stays 1 so the flat marker keeps its depth.
            transform.localScale = new Vector3(
                ScaleHelper.scaleValue[Singleton<PreferencesEdit>.instance.scaleMode],
                ScaleHelper.scaleValue[Singleton<PreferencesEdit>.instance.scaleMode],
                1);
        }

        public void selectThis()
        {
            tellOnRadio("choose", 2, true);

            if (behaviour.targetReport != null && GameOrientation.current == 0)//если полиция движется на сообщение
            {
                Singleton<GameManager>.instance.showReportPanel(behaviour.targetReport.reportInstance);
            }
        }

        public void dropCriminals()
        {
            if (criminalsInCar.Count > 0)
            {
                // The whole load counts at once, so three criminals in the car add 3 to the caught
                // total before the list is emptied.
                Singleton<GameManager>.instance.levelData.statistics.criminalsCatched += criminalsInCar.Count;

                criminalsInCar.Clear();

                tellOnRadio("inprison");

                GetComponent<PoliceVisual>().setSeatsTaken(0);

                GetComponent<PoliceBehaviourComponent>().GetReadyForNextCall();
            }
        }

        public void tellOnRadio(string textid, int time = 3, bool playradio = false, string value = "", bool registerOnNews = false)
        {
            string text = LEManager.Get("teamsvoices." + textid);

            // The {1} placeholder is filled only when a value is given, so texts without a value
            // keep their raw text.
            if (value != string.Empty)
            {
                text = text.Replace("{1}", value);
            }

            GetComponent<PoliceVisual>().SetText(text, time);

            if (playradio)
            {
                // The sound key is built as "rvoice_" + textid + "_" and the squad's voice id
                // picks the variant, so one text id can sound different per squad.
                Singleton<RadioControllerNew>.instance.playSound("rvoice_" + textid + "_", squad.getVoiceId());
            }

            if (registerOnNews)
            {
                Singleton<GameManager>.instance.topPanel.newsTopPanel.addNewText(this, text);
            }
        }

        public void dropInjuried()
        {
            if (injuriedInCar.Count > 0)
            {
                Singleton<GameManager>.instance.levelData.statistics.injuriedInHospital += injuriedInCar.Count;
                // The same count goes both to the level statistics and to the achievement stat.
                Singleton<AchievementManager>.instance.setAchievementStat("stat_injuriedInHospital", injuriedInCar.Count, "achiv_meds");

                injuriedInCar.Clear();
                tellOnRadio("inhospital");

                GetComponent<PoliceVisual>().setSeatsTaken(0);
                GetComponent<PoliceBehaviourComponent>().GetReadyForNextCall();
            }
        }

        public bool hasFreePlace()
        {
            // Capacity comes from the squad, so with a maximum of 2 the car is full once two
            // criminals are in it.
            return criminalsInCar.Count < squad.getMaxCriminals();
        }

        public bool hasFreeMedicalPlace()
        {
            return injuriedInCar.Count < squad.getMaxInjuried();
        }

        public void takeCriminal(EventCriminal eventCriminal)
        {
            criminalsInCar.Add(eventCriminal);

            eventCriminal.scene.reportInstance.addReportEntry(LEManager.Get("afterActionReport.taken_to_custody").Replace("{1}", eventCriminal.appearance.name));

            GetComponent<PoliceVisual>().setSeatsTaken(criminalsInCar.Count);
        }

        public void takeInjuried(Injuried inj)
        {
            Debug.Log("injuried taken");

            inj.scene.reportInstance.addReportEntry(LEManager.Get("afterActionReport.taken_to_hospital").Replace("{1}", inj.getName()));
            // The injured person is removed from the scene before the count below, so that count
            // only sees those still waiting.
            inj.scene.removeElement(inj);

            injuriedInCar.Add(inj);

            GetComponent<PoliceVisual>().setSeatsTaken(injuriedInCar.Count);

            if (behaviour.stateOnsite.canLeaveReport())
            {
                // The unit leaves only when no injured remain at the scene or the car has no free
                // medical seat, and only when the on-site state allows leaving.
                if (inj.scene.countType<Injuried>() == 0 || !hasFreeMedicalPlace())
                {
                    // The resolve check runs while the squad is still attached to the event scene,
                    // and leaveReportOrder then detaches it.
                    inj.scene.checkResolved(squad.members[0]);

                    leaveReportOrder();

                    tellOnRadio("medtransport", 3, true);
                    behaviour.getState().goToBase();
                }
            }
        }

        public void leaveReportOrder()
        {
            if (behaviour.getTargetReport() != null)
            {
                behaviour.getTargetReport().reportInstance.eventScene.removeSquad(squad);
            }
        }

        public void reportFinished()
        {
            behaviour.getState().goToBase();
        }

        public void setDefaultLocation()
        {
            // Vector2.zero means no assigned place; otherwise y is passed as latitude and x as
            // longitude.
            if (squad.assignedToPlace != Vector2.zero)
            {
                transform.localPosition = Singleton<GameManager>.instance.latLonToVect(squad.assignedToPlace.y, squad.assignedToPlace.x);
            }
            else
            {
                Singleton<GameManager>.instance.assignToRandomStation(this);
            }

            // The ground follower is optional. When present it is reattached after the jump so it
            // follows the ground at the new position.
            GroundFollower fol = GetComponent<GroundFollower>();
            if (fol)
            {
                fol.setAttached();
            }
        }

        public void setLocation(double lat, double lon)
        {
            transform.localPosition = Singleton<GameManager>.instance.latLonToVect(lat, lon);
            GroundFollower fol = GetComponent<GroundFollower>();
            if (fol)
            {
                fol.setAttached();
            }
        }

        public void GoToPoint(Vector3 point)
        {
            Singleton<TutorialManager>.instance.notifyAction(TutorialManager.TUTORIALACTION.SEND);

            (Behaviour as PoliceBehaviourComponent).getState().goToPlace(point);
        }

        public void GoToReport(ReportBase report)
        {
            // Only the first vehicle's type decides whether the tutorial counts this dispatch as
            // the right unit.
            if (squad.vehicles[0].ofType.type == "police")
            {
                Singleton<TutorialManager>.instance.notifyAction(TutorialManager.TUTORIALACTION.UNITSENT);
            }
            else
            {
                Singleton<TutorialManager>.instance.notifyAction(TutorialManager.TUTORIALACTION.SENTWRONG);
            }

            (Behaviour as PoliceBehaviourComponent).getState().goToReport(report);

            // Raising the select event with null clears the selection after an order when the
            // preference asks for it.
            if (Preferences.deselectPoliceAfterRequest)
            {
                Singleton<GameManager>.instance.gameEvents.RaiseOnPoliceSelect(null);
            }
        }

        internal void ReactToVision(ReportBase rb)
        {
            (Behaviour as PoliceBehaviourComponent).getState().ReactToVision(rb);
        }

        public string vehicleSeatsStatus()
        {
            string status = string.Empty;

            // A police vehicle shows criminal seats and any other type shows medical seats. For
            // example, one injured of three seats gives "1 / 3".
            if (squad.vehicles[0].ofType.type == "police")
            {
                status = (criminalsInCar.Count + " / " + squad.getMaxCriminals());
            }
            else
            {
                status = (injuriedInCar.Count + " / " + squad.getMaxInjuried());
            }

            // A squad with no capacity of the shown kind gives "0 / 0", which becomes empty so no
            // seat label is shown.
            if (status == "0 / 0")
            {
                status = string.Empty;
            }

            return status;
        }

        public void setVisual(VisualUtils.VISUAL_TYPES visualType)
        {
            VisualUtils.setVisual(pinTag, visualType, VisualUtils.OBJECT_TYPES.POLICE);
        }
    }
}
