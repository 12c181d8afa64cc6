namespace Cyvilin.GameLogic
{
	/// <summary>
	/// Something that happened to a team member during a duty, kept in the duty's statistics.
	/// </summary>
	public class TeamMemberEvent
	{
		public enum TeamMemberEventType
		{
			DEAD,
			INJURIED
		}

		public string memberName;
		public TeamMemberEventType eventType;

		public TeamMemberEvent ()
		{
		}

		public TeamMemberEvent (string memberName, TeamMemberEventType eventType)
		{
			this.memberName = memberName;
			this.eventType = eventType;
		}
	}
}
