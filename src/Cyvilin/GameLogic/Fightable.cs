namespace Cyvilin.GameLogic
{
	/// <summary>
	/// One side of a fight (a team member or a person on site), as its Fighter calls it.
	/// </summary>
	public interface Fightable
	{
		bool hasVest ();

		EquipmentInstance getWeapon ();

		void notifyDead ();

		void notifyInjuried ();

		void notifyIsShotAtBy (Fightable shooter);

		/// <summary>
		/// From 1 (bad) to 2.5 (good).
		/// </summary>
		float getMarksmanship ();

		void takeDamage (Fightable shooter, EquipmentInstance weapon);
	}
}
