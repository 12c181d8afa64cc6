using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Cyvilin.Behaviour;
using Cyvilin.General;
using Cyvilin.Managers;

namespace Cyvilin.GameLogic
{
    /// <summary>
    /// What a team member does on site.
    /// </summary>
    public enum MemberState
    {
        /// <summary>
        /// Not at an incident.
        /// </summary>
        OFF,
        /// <summary>
        /// On site, looking for an element to work.
        /// </summary>
        IDLE,
        WORKING,
        FIGHTING,
        INJURIED
    }

    /// <summary>
    /// A team member's behaviour at an incident's scene: it picks the element its service and gear
    /// can work (the least worked one first), works it each tick until it is done and, while a
    /// fight goes on, shoots at the fighting criminals instead.
    /// </summary>
    [Serializable]
    public class MemberBehavior
    {
        [XmlIgnore]
        public TeamMember member;
        public MemberState state = MemberState.OFF;
        [XmlIgnore]
        public EventScene scene;
        /// <summary>
        /// The element being worked.
        /// </summary>
        [XmlIgnore]
        public EventElement target;

        public MemberBehavior()
        {
        }

        /// <summary>
        /// The member arrived at the scene.
        /// </summary>
        public void initiate(EventScene scene)
        {
            this.scene = scene;
            member.fighter.fighter = member;
            target = null;
            state = MemberState.IDLE;
        }

        public virtual void iterate(float virtualTime)
        {
            if (scene == null)
            {
                return;
            }
            if (state == MemberState.FIGHTING)
            {
                fight(virtualTime);
            }
            else if (state == MemberState.IDLE || state == MemberState.WORKING)
            {
                work();
            }
        }

        /// <summary>
        /// A fight broke out: the work is left and the member shoots back.
        /// </summary>
        public void fightStartsBy(EventCriminal initiator)
        {
            if (state == MemberState.INJURIED)
            {
                return;
            }
            release();
            state = MemberState.FIGHTING;
        }

        /// <summary>
        /// The member's unit left the scene.
        /// </summary>
        public void leaveReport()
        {
            release();
            scene = null;
            if (state != MemberState.INJURIED)
            {
                state = MemberState.OFF;
            }
        }

        /// <summary>
        /// Work per game second on the element: the service's own skill (police: criminals, the
        /// dead and searches; medics: the injured and the dead; firemen: fires and technical jobs)
        /// plus one for each of the member's items whose bonus is the element's kind.
        /// </summary>
        public float getEfficiencyFor(EventElement el)
        {
            string code = el.getCode();
            float efficiency = 0f;
            if (member.type == "police" && (code == "CRIMINAL" || code == "DEAD" || code == "SEARCH" || code == "LOOK"))
            {
                efficiency = 1f;
            }
            else if (member.type == "medical" && (code.StartsWith("INJURED") || code == "DEAD"))
            {
                efficiency = 1f;
            }
            else if (member.type == "fire" && (code == "FIRE" || code == "TECH"))
            {
                efficiency = 2f;
            }
            foreach (EquipmentInstance eq in new EquipmentInstance[] { member.equipment1, member.equipment2 })
            {
                if (eq != null && eq.ofType != null && eq.ofType.bonus != "none" && code.StartsWith(eq.ofType.bonus))
                {
                    efficiency += 1f;
                }
            }
            return efficiency;
        }

        public void tellOnRadio(string textid, int time)
        {
            member.assignedTo.uiElement.tellOnRadio(textid, time, true);
        }

        /// <summary>
        /// Whether the member takes up the element: a detained criminal or an injured person
        /// waiting for transport needs a free seat in the member's unit, anything else work the
        /// member can do.
        /// </summary>
        public bool canWork(EventElement el)
        {
            if (el is EventCriminalInChains)
            {
                return member.assignedTo.uiElement.hasFreePlace();
            }
            if (el is InjuriedToHospital)
            {
                return member.assignedTo.uiElement.hasFreeMedicalPlace();
            }
            return getEfficiencyFor(el) > 0f;
        }

        private void work()
        {
            if (target != null && (target.scene != scene || scene.getElement(target.id) != target || !target.isActive || target.isResolved()))
            {
                release();
            }
            if (target == null)
            {
                target = chooseElement();
                if (target == null)
                {
                    state = MemberState.IDLE;
                    return;
                }
                state = MemberState.WORKING;
                target.startResolveBy(member);
                // Starting on a criminal can start a fight, which takes the member off the work.
                if (state != MemberState.WORKING)
                {
                    return;
                }
            }
            EventScene onSite = scene;
            // Kept first: resolving can already release the element (the unit taking the last
            // injured person leaves the scene).
            EventElement done = target;
            if (done.resolve(this))
            {
                release();
                done.executeActionsOnEnd();
                // Taking an injured person away can already have sent the unit off the scene.
                if (scene == onSite)
                {
                    onSite.checkResolved(member);
                }
            }
        }

        private EventElement chooseElement()
        {
            EventElement chosen = null;
            foreach (EventElement el in scene.getElements().Values)
            {
                if (!el.isActive || el.isResolved() || isBlocked(el) || !canWork(el))
                {
                    continue;
                }
                if (chosen == null || el.resolvers.Count < chosen.resolvers.Count)
                {
                    chosen = el;
                }
            }
            return chosen;
        }

        /// <summary>
        /// An element waits while the element it is blocked by is still there and unresolved.
        /// </summary>
        private bool isBlocked(EventElement el)
        {
            if (string.IsNullOrEmpty(el.blockedByID))
            {
                return false;
            }
            EventElement blocker = scene.getElement(el.blockedByID.ToLower());
            return blocker != null && blocker.isActive && !blocker.isResolved();
        }

        private void fight(float virtualTime)
        {
            List<Fightable> criminals = scene.getFightingCriminals();
            if (criminals.Count == 0)
            {
                scene.fightOnGoing = false;
                state = MemberState.IDLE;
                // The fight is over: the member's unit works the scene again.
                PoliceBehaviourComponent unit = member.assignedTo.uiElement.behaviour;
                if (unit.getState() == unit.stateFighting)
                {
                    unit.changeStateTo(unit.stateOnsite);
                }
                return;
            }
            if ((member.fighter.timeToShoot -= virtualTime) <= 0f)
            {
                member.fighter.shootAt(criminals[UnityEngine.Random.Range(0, criminals.Count)]);
            }
        }

        private void release()
        {
            if (target != null)
            {
                target.resolvers.Remove(member);
                target = null;
            }
        }
    }
}
