using System.Collections.Generic;
using System.Xml.Serialization;

namespace Cyvilin.GameLogic
{
    /// <summary>
    /// What a duty's statistics keep by object: the reports taken off the map (resolved, failed or
    /// ignored; kept for the duty only) and what happened to team members.
    /// </summary>
    public partial class Statistics
    {
        [XmlIgnore]
        public List<ReportInstance> removedReports = new List<ReportInstance>();

        public List<TeamMemberEvent> teamMemberEvents = new List<TeamMemberEvent>();

        public void addTeamMemberEvent(TeamMember member, TeamMemberEvent.TeamMemberEventType eventType)
        {
            teamMemberEvents.Add(new TeamMemberEvent(member.getName(), eventType));
        }
    }
}
