/*
 * A dead body found on site. Its constructor sets a 60-unit resolve timer, the dead overlay icon
 * and an appearance, drawn at random when none is given. resolve runs the timer down by the
 * resolver's efficiency times the game-time delta and, once the timer is spent, adds a report line
 * naming the body. Injury and death notices do nothing.
 */
using Cyvilin.General;
using Cyvilin.Managers;
using LocalizationEditor;
using UnityEngine;

namespace Cyvilin.GameLogic
{
    internal class EventDead : EventPerson
    {
        public Fightable whatWasIt;

        public EventDead(EventScene eventScene, PersonDetails personDetails = null)
        {
            scene = eventScene;
            timeToResolve = 60;
            setIconOverlay("Icons/OnSite/on_site_dead", false);
            typeName = LEManager.Get("ee.dead");

            if (personDetails == null)
            {
                appearance = new PersonDetails();
                // Two independent rolls: about 30% become Old, then 30% of the remaining 70%
                // become Children (about 21% overall), and the other 49% keep the default type.
                if (Random.value > 0.7f)
                {
                    appearance.type = "Old";
                }
                else if (Random.value > 0.7f)
                {
                    appearance.type = "Children";
                }
            }
            else
            {
                appearance = personDetails;
            }

            personTypeCode = "Dead";
        }

        public override bool resolve(MemberBehavior resolver)
        {
            // Example: efficiency 2 and a delta of 0.5 take 1 off per call, so the 60 runs out
            // after 60 calls.
            timeToResolve -= resolver.getEfficiencyFor(this) * Singleton<GameManager>.instance.getGameTimeDelta();
            if (timeToResolve <= 0)
            {
                // The body's name replaces {1} in the localized text.
                scene.reportInstance.addReportEntry(LEManager.Get("afterActionReport.reported_dead").Replace("{1}", getName()));
            }
            return isResolved();
        }

        public override bool isResolved()
        {
            return timeToResolve <= 0;
        }

        public override string getCode()
        {
            return "DEAD";
        }

        /// <summary>
        /// A body hurt again (a bomb) stays a body: not injured again, not dead twice.
        /// </summary>
        public override void notifyInjuried()
        {
        }

        public override void notifyDead()
        {
        }
    }
}
