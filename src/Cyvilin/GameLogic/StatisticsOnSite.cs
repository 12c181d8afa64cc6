using System.Collections.Generic;

namespace Cyvilin.GameLogic
{
    /// <summary>
    /// What happened to the team members during the duty (a death on site).
    /// </summary>
    public partial class Statistics
    {
        public List<TeamMemberEvent> teamMemberEvents = new List<TeamMemberEvent>();

        public void addTeamMemberEvent(TeamMember member, TeamMemberEvent.TeamMemberEventType eventType)
        {
            teamMemberEvents.Add(new TeamMemberEvent(member.getName(), eventType));
        }
    }
}
