/*
 * Models an injured person in an event scene as a countdown that resolvers wear down each frame.
 * While nobody treats them, hpChange is applied to the fighter's health per unit of virtual time,
 * and health at or below zero calls die(). A nonzero hpChange marks a heavy injury, which changes
 * the name and code. On completion a heavy injury is handed to the resolver's vehicle if it has a
 * free medical place; otherwise an InjuriedToHospital replaces it under the same id.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using Cyvilin.General;
using Cyvilin.Managers;
namespace Cyvilin.GameLogic
{
    public class Injuried : EventPerson
    {
        /// <summary>
        /// XmlIgnore keeps this reference out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public Fightable whatWasIt;
        /// <summary>
        /// Health change per unit of virtual time while untreated; negative values drain health and
        /// show damage, and any nonzero value counts as heavy.
        /// </summary>
        public float hpChange;
        /// <summary>
        /// Virtual-time countdown between damage pop-ups, reset to one after each pop-up.
        /// </summary>
        private float timeToShowDamage = 1f;

        public Injuried()
        {

        }

        public Injuried(EventScene es, PersonDetails personDetails = null)
        {
            scene = es;
            // Sixty units of work; with resolver efficiency 1.5 and a delta of 0.5 per call, 60 /
            // 0.75 takes 80 calls.
            timeToResolve = 1 * 60;
            if (personDetails != null)
                this.appearance = personDetails;
            setIconOverlay("Icons/OnSite/on_site_bleeds", true);
            personTypeCode = "Injured";
        }

        public override string getPersonTypeCode()
        {
            // Only a negative rate gives HeavyInjured here, while getName and getCode treat any
            // nonzero rate as heavy.
            if (hpChange < 0)
            {
                return "HeavyInjured";
            }
            return personTypeCode;
        }

        public override void startResolveBy(TeamMember member)
        {
            base.startResolveBy(member);
            Debug.Log("INJURED IS BEEING RESOLVED!");

            // The bleeding overlay is swapped for the medical one once treatment begins.
            setIconOverlay("Icons/OnSite/on_site_medical", true);
        }

        public override string getName()
        {
            // A preset text overrides the generated localized name.
            if (!string.IsNullOrEmpty(text))
                return text;

            if (hpChange != 0)
                return appearance.name + " " + LocalizationEditor.LEManager.Get("ee.heavyinjured");
            else
                return appearance.name + " " + LocalizationEditor.LEManager.Get("ee.injured");
        }

        public override bool resolve(MemberBehavior resolver)
        {
            timeToResolve -= resolver.getEfficiencyFor(this) * GameManager.instance.getGameTimeDelta();
            if (timeToResolve <= 0)
            {
                GameManager.instance.levelData.statistics.firstAidGiven++;
                setIconOverlay("Icons/OnSite/on_site_medical", false);
                addReportEntry();
                // The else binds to the inner if; light injuries just finish with no transfer.
                if (hpChange != 0)
                    if (resolver.member.assignedTo.uiElement.hasFreeMedicalPlace())
                    {
                        resolver.member.assignedTo.uiElement.takeInjuried(this);
                    }
                    else
                    { //If there is no space in ambulance, the person who treats injured has to drive to hospital!
                        // The radio call uses 4 * 60 = 240, and the element is swapped out under
                        // the same id.
                        resolver.tellOnRadio("medical", 4 * 60);
                        scene.removeElement(this);
                        scene.addElement(id, new InjuriedToHospital(scene, appearance));
                    }
                // True is returned whether or not a transfer happened.
                return true;
            }
            else
                return false;
        }

        public override bool isResolved()
        {
            if (timeToResolve <= 0)
                return true;
            else
                return false;
        }

        public override void iterate(float virtualTime)
        {
            if (isActive)
            {
                // The pop-up timer only runs while the element is active.
                timeToShowDamage -= virtualTime;
                if (iconObject != null && timeToShowDamage < 0 && hpChange < 0)
                {
                    timeToShowDamage = 1f;
                    // The cast truncates toward zero, so -2.7 shows as -2.
                    iconObject.showDamage((int)hpChange);
                }
                // Any resolver pauses the health change; a positive rate would heal instead.
                if (resolvers.Count == 0)
                {
                    fighter.healthPoints += hpChange * virtualTime;
                }
                // Death is checked on every active tick, even during treatment.
                if (fighter.healthPoints <= 0)
                {
                    die();
                }
            }
        }

        /// <summary>
        /// Empty override, so injury notifications to this person do nothing.
        /// </summary>
        public override void notifyInjuried()
        {

        }




        public override void addReportEntry()
        {
            // The localized first-aid line gets the person's name in place of {1}.
            scene.reportInstance.addReportEntry(LocalizationEditor.LEManager.Get("afterActionReport.first_aid").Replace("{1}", appearance.name));
        }
        public override string getCode()
        {
            if (hpChange != 0)
            {
                return "INJURED.HEAVY";
            }
            else
            {
                return "INJURED";
            }
        }
    }
}
