/*
 * Tracks the on-site state of one report: a set of event elements keyed by id (such as criminals,
 * fires, timers and searches) and the squads that have arrived. iterate advances active elements
 * and every on-site member's behavior by virtual time. addSquad, notifyFightStartsBy and
 * checkResolved move the scene toward resolution. Once isResolved holds, resolve runs in duty mode
 * only: it logs success, credits the first squad's base and releases squads through removeAll and
 * removeSquad. Marker reports instead send their squads to the searched report. addElement and
 * removeElement keep the report icon and the on-site details panel in sync.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.General;
using Cyvilin.General;
using Cyvilin.Police;
using Cyvilin.Report;
namespace Cyvilin.GameLogic
{
    /// <summary>
    /// Event scene, contains all information needed to determine whether the event is resolved, activate events, end events, etc
    /// </summary>
    public class EventScene
    {
        /// <summary>
        /// XmlSerializer skips this field, unlike the public reportInstance below.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public global::Cyvilin.Report.ReportBase reportBase;
        public ReportInstance reportInstance;
	
        /// <summary>
        /// Keyed by the id passed to addElement; the key "SEARCH" marks a marker report's search
        /// element.
        /// </summary>
        internal NiceDictionary<string, EventElement> elements = new NiceDictionary<string, EventElement>();

        /// <summary>
        /// Set by notifyFightStartsBy; a squad that arrives while this is true joins the fight at
        /// once in addSquad.
        /// </summary>
        public bool fightOnGoing;
        private List<Squad> squadsOnSite = new List<Squad>();
        
        /// <summary>
        /// Set by resolve so that duty-mode resolution runs only once.
        /// </summary>
        private bool resolved;
		public bool criminalsEscaped;

        /// <summary>
		/// Iterate all scenario events each N seconds (in virtual time)
		/// </summary>
		/// <param name="virtualTime"></param>
		public void iterate(float virtualTime)
		{
			// A zero step skips both the elements and the squads.
			if(virtualTime==0)return;
			// Loops over a snapshot so that elements added or removed during an element's iterate
			// do not break the enumeration.
			foreach (EventElement evt in new LinkedList<EventElement>(this.elements.Values)) {
				if(evt.isActive)
				evt.iterate(virtualTime);
			}
			// The squad list is copied so that a behavior can trigger removeSquad in the middle of
			// the loop.
			foreach(Squad squad in new List<Squad>(this.squadsOnSite)) {
				foreach(TeamMember m in squad.members)
				{
					m.getBehavior().iterate(virtualTime);
				}
			}
		}


        public void addSquad(Squad s)
        {
            Singleton<TutorialManager>.instance.notifyAction(TutorialManager.TUTORIALACTION.UNITARRIVE);
            squadsOnSite.Add(s);
            this.reportBase.addResolvingPatrolUI(s.uiElement);
            reportBase.assignedTeams.Remove(s.uiElement);
            // By default the report's reaction time grows by 4 * 60 = 240 seconds. For a marker
            // that holds a SEARCH element, the search's work is added instead, to both the marker
            // and the searched report.
            float work = 4 * 60f;
            //refresh time left to answer if we are marker and we have search inside
            if (reportBase.reportInstance.ofType.type == "marker" && elements.ContainsKey("SEARCH"))
            {
                SearchElement se = elements["SEARCH"] as SearchElement;
                ReportInstance ri = se.searchedReport.reportInstance;
                work = se.work;
                reportBase.reportInstance.timeLeftToReact += work;
                ri.timeLeftToReact += work;
            }
            else
            {
                reportBase.reportInstance.timeLeftToReact += work;
                
            }
            // Behaviors are initiated with this scene before the fight state is applied and before
            // checkResolved, which may resolve the scene and remove this squad right away.
            foreach (TeamMember m in s.members)
            {
                m.getBehavior().initiate(this);
            }
            if (fightOnGoing)
            {
                s.uiElement.behaviour.stateFighting.setActive();
                foreach (TeamMember m in s.members)
                {
                    m.getBehavior().fightStartsBy(null);
                }
            }
            // Resolution is checked through the first member, so the squad needs at least one
            // member.
            checkResolved(s.members[0]);
            Singleton<TutorialManager>.instance.notifyAction(TutorialManager.TUTORIALACTION.SEND_UNIT_TO_MARKER);
        }

        /// <summary>
        /// Plays an explosion clip, damages active people on the scene, then damages the members of
        /// each squad from index 1 onward unless the squad carries a defuse kit.
        /// </summary>
        internal void executeBombEffect()
        {
			Debug.LogWarning("BOMB EFFECT!");
            if (reportInstance.reportWindow != null)
            {
                reportInstance.reportWindow.blink();
            }
            // The int overload of Random.Range excludes its maximum, so this loads Explosion2,
            // Explosion3 or Explosion4.
            Singleton<global::Assets.Scripts.GameLogic.ScenarioEventBehaviour>.instance.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/Explosion" + Random.Range(2, 5));
            Singleton<global::Assets.Scripts.GameLogic.ScenarioEventBehaviour>.instance.GetComponent<AudioSource>().Play();

            foreach (EventElement el in new LinkedList<EventElement>(elements.Values))
            {
                // IsSubclassOf matches only types derived from EventPerson, not EventPerson
                // itself.
                if (el.isActive && el.GetType().IsSubclassOf(typeof(EventPerson)))
                {
                    (el as EventPerson).fighter.changeHPBy(Random.Range(-10, -110));
                }
            }
            // starts from 1 to ommit base
            for (int i = 1; i < squadsOnSite.Count; i++)
            {
                // One member carrying "e_defuse" is enough to spare the whole squad.
                List<TeamMember> members = new List<TeamMember>(squadsOnSite[i].members);
                bool defused = false;
                foreach (TeamMember m in members)
                {
                    if (m.hasEquipment("e_defuse"))
                    {
                        defused = true;
                    }
                }
                if (!defused)
                {
                    foreach (TeamMember m in members)
                    {
                        m.fighter.changeHPBy(Random.Range(-10, -110));
                    }
                }
            }
        }
        
        public void removeSquad(Squad s)
        {
            // A squad already sent off (resolution releases every squad) is not removed twice.
            if (!squadsOnSite.Remove(s)) return;

           // Unity's liveness check: a destroyed or missing badge is not despawned.
           if (s.onSiteUi) Singleton<Assets.PrefabsDatabase>.instance.Despawn(s.onSiteUi.gameObject);

             
            // Members' behaviors leave the report before the patrol UI is detached and the base is
            // told the report has finished.
            foreach (TeamMember m in s.members)
            {
                m.getBehavior().leaveReport();
            }
            this.reportBase.removeResolvingPatrolUI(s.uiElement);
            s.uiElement.reportFinished();
        }


        /// <summary>
        /// Returns the live list rather than a copy, so any change to it changes the scene.
        /// </summary>
        public List<Squad> getSquads()
        {
            return squadsOnSite;
        }

        /// <summary>
        /// The scene is unresolved while a conversation is rolling. Otherwise every active element
        /// except timers must report resolved, so a scene with no active elements counts as
        /// resolved.
        /// </summary>
        public bool isResolved()
        {
            if (reportInstance.isRollingConversation())
            {
                return false;

            }

            foreach (EventElement el in elements.Values)
            {
                if (el.isActive && !el.isResolved() && !(el is EventTimer))
                {
                    return false;
                }
            }
            return true;
        }

        public void addElement(string id, EventElement el)
        {

            // The id is stored on the element because removeElement looks the element up by it.
            el.id = id;

            elements.Add(id, el);

            this.reportInstance.refreshIcon();
            // Unity's object checks: the panel is updated only while both the report window and
            // its on-site panel exist.
            if (this.reportInstance.reportWindow && this.reportInstance.reportWindow.onSiteDetailsPanel)
            {
                reportInstance.reportWindow.onSiteDetailsPanel.addElement(el);
            }
        }

        public void removeElement(EventElement ee)
        {
            // Relies on the id that addElement set on the element.
            elements.Remove(ee.id);
            this.reportInstance.refreshIcon();
            if (this.reportInstance.reportWindow && this.reportInstance.reportWindow.onSiteDetailsPanel)
            {
                reportInstance.reportWindow.onSiteDetailsPanel.removeElement(ee);
            }
        }

        public Dictionary<string, EventElement> getElements()
        {
            return elements;
        }

        public EventElement getElement(string id)
        {
            // Returns null for an unknown id instead of throwing.
            if (this.elements.ContainsKey(id))
            {
                return this.elements[id];
            }
            return null;
        }

        public List<Fightable> getCriminals()
        {
            List<Fightable> crims = new List<Fightable>();

            foreach (EventElement el in this.elements.Values)
            {
                // This is an exact type match, so subclasses of EventCriminal are left out, unlike
                // in countType.
                if (el.GetType()==typeof(EventCriminal) && el.isActive) {
					crims.Add(el as EventCriminal);
                }
            }
            return crims;
        }

        public List<FireJob> getFirejobs()
        {
            List<FireJob> fireJobs = new List<FireJob>();

            foreach (EventElement el in this.elements.Values)
            {
                if (el.GetType() == typeof(FireJob) && el.isActive)
                {
                    fireJobs.Add(el as FireJob);
                }
            }
            return fireJobs;
        }

        /// <summary>
        /// Counts active, unresolved elements of type T or any subclass. For example, three active
        /// EventCriminals with one resolved give 2.
        /// </summary>
        internal int countType<T>()
        {
            int count = 0;
            foreach (EventElement el in this.elements.Values)
            {
                if (el.GetType() == typeof(T) || el.GetType().IsSubclassOf(typeof(T)))
                {
                    if (el.isActive && !el.isResolved()) {count++;};
                }
            }
            return count;
        }

        public List<Fightable> getFightingCriminals()
        {
			List<Fightable> crims = new List<Fightable>();

            foreach (EventElement el in this.elements.Values)
            {
                if (el.GetType() == typeof(EventCriminal) && el.isActive)
                {
                    EventCriminal ec = el as EventCriminal;
                    // Only criminals in the fighting state with more than 50 HP count; a criminal
                    // at exactly 50 is excluded.
                    if (ec.state==EventCriminal.CRIMINAL_STATES.STATE_FIGHTING && ec.getHealthPoints()>50)
                    crims.Add(el as EventCriminal);
                }
            }
            return crims;
        }

        public List<Fightable> getMembers()
        {
            List<Fightable> members = new List<Fightable>();

            foreach (Squad s in this.squadsOnSite)
            {
                foreach (TeamMember tm in s.members)
                {
                    members.Add(tm);
                }
            }
            return members;
        }

        public void notifyFightStartsBy(EventCriminal eventCriminal)
        {
            if (reportInstance.reportWindow != null)
            {
                reportInstance.reportWindow.blink();
            }
            int carsCount = 0;
            foreach (Squad sr in squadsOnSite)
            {
                // Each squad is classed by its first vehicle; three or more police squads on site
                // unlock the tactical achievement.
                if (sr.vehicles[0].ofType.type=="police")
                    carsCount++;
            }

            if (carsCount >=3)
            {
                Singleton<AchievementManager>.instance.unlockAchievement("achiv_tactical");
            }

            fightOnGoing = true;
            // The "{1}" placeholder in the localized text becomes the criminal's name.
            reportInstance.addReportEntry(LocalizationEditor.LEManager.Get("afterActionReport.started_fight").Replace("{1}",eventCriminal.getName()));
            
            // Only the first squad calls in on the radio, and the call is skipped when no squad is
            // present.
            if (this.squadsOnSite.Count>0)
            this.squadsOnSite[0].uiElement.tellOnRadio("underfire", 120, true, string.Empty, true);

            foreach (Squad sr in this.squadsOnSite)
            {
                sr.uiElement.behaviour.stateFighting.setActive();
                foreach (TeamMember tm in sr.members)
                {
                    tm.getBehavior().fightStartsBy(eventCriminal);
                }
            }
            // Only active elements of the exact type EventCriminal are told that the fight has
            // started.
            foreach (EventElement el in this.elements.Values)
            {
                if (el.GetType() == typeof(EventCriminal) && el.isActive)
                {
                    (el as EventPerson).notifyFightStarts();
                }

            }
        }

        public void checkResolved(TeamMember member)
        {
            if (this.isResolved())
            {
                // A squad that carries criminals or injured people heads to base, and any other
                // squad returns to patrol. Both happen before resolve releases the squads.
                if (member.assignedTo.uiElement.criminalsInCar.Count>0 || member.assignedTo.uiElement.injuriedInCar.Count>0) {
                    member.assignedTo.uiElement.behaviour.getState().goToBase();
                } else { 
                member.assignedTo.uiElement.behaviour.statePatrol.setActive();
                 }
                this.resolve();
            }
        }

        /// <summary>
        /// Resolves marker linking search to appropriate report
        /// </summary>
        private void resolveMarker()
        {
            if (this.elements.ContainsKey("SEARCH"))
            {
                SearchElement se = this.elements["SEARCH"] as SearchElement;
                // Squads are copied before the SEARCH element is removed, then each one is sent on
                // to the searched report.
                List<Squad> squads = new List<Squad>(this.squadsOnSite);
                this.removeElement(se);
                foreach (Squad sr in squads)
                {
                    sr.uiElement.GoToReport(se.searchedReport);
                }
            }
        }



        private void resolve()
        {
            // The flag is set before the squad check, so a call with no squads on site still ends
            // any later resolution.
            if (Singleton<Cyvilin.Managers.GameManager>.instance.dutyMode) { 
                if (resolved) return;
                resolved = true;
                if (this.squadsOnSite.Count > 0)
                {
                    reportBase.reportInstance.addReportEntry(LocalizationEditor.LEManager.Get("afterActionReport.successfully_resolved"));
                    PoliceBase pb = squadsOnSite[0].uiElement;
                    if (this.reportInstance.ofType.type == "marker")
                    {
                        this.resolveMarker();
                        // A marker without a conversation is destroyed without stats, and this
                        // return skips resolvedBy and removeAll.
                        if (reportInstance.conversation==null) { 
                        Singleton<Cyvilin.Managers.GameManager>.instance.destroyReportWithoutStats(this.reportInstance);
                        return;
                        }
                    }
                    reportBase.resolvedBy(pb);
                    removeAll();
                }
            }
        }

        public void removeAll()
        {
            // Works on a copy because removeSquad removes entries from squadsOnSite.
            List<Squad> squads = new List<Squad>(squadsOnSite);
            foreach (Squad s in squads)
            {
                removeSquad(s);
            }
        }

        /// <summary>
        /// A public parameterless constructor, which XmlSerializer needs in order to deserialize.
        /// </summary>
        public EventScene()
        {
        }
		
		
    }
}
