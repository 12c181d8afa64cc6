/*
 * Holds the combat state of one Fightable: its health and shot timer, and the UI icon that shows
 * hits. Queries about vest and weapon are passed on to the Fightable. The Fightable is also told
 * when the fighter dies or is injured.
 */
using UnityEngine;
using System.Xml.Serialization;
using Cyvilin.GameLogic;
using Cyvilin.General;
using Cyvilin.Managers;

[System.Serializable]
public class Fighter{
	[UnityEngine.SerializeField]
	[XmlIgnore]
	public Fightable fighter;

	public float healthPoints = 100;
	public float marksmanship;

	[XmlIgnore]
	public float timeToShoot = 3f;

	[XmlIgnore]
	[System.NonSerialized]
	public OnSiteElementUI fightIcon;

	public Fighter(Fightable parent){
		fighter = parent;
	}
	
	public Fighter(){}

    public bool hasVest()
    {
        if (fighter == null)
        {
            Debug.LogError("fighter==null!");
            return false;
        }
        return fighter.hasVest();
    }

	public EquipmentInstance getWeapon()
	{	
		if (fighter == null)
		{
			Debug.LogError("fighter==null!");
			return null;
		}
		return fighter.getWeapon();
	}

	/// <summary>
	/// Damage arrives as a negative value. At or below 0 the Fightable is told it is dead, and from
	/// 1 up to below 50 that it is injured. Each later hit repeats the notice.
	/// </summary>
	public void changeHPBy(float value){
		healthPoints+=value;
		
		if (healthPoints<=0){
			fighter.notifyDead();
		}else if (healthPoints<50){
			fighter.notifyInjuried();
		}

		if (fightIcon != null)
		{
			fightIcon.showDamage((int)value);
		}
	}

	public void takeDamage(Fightable shooter, EquipmentInstance weapon){
		// Unarmed hits deal 5.
		int damage = 5;
		if (weapon != null)
		{
			damage = weapon.getDamage();
		}

		if (hasVest()){
			// Integer division truncates toward zero, so a vest turns 5 damage into -5/2 = -2, and
			// 7 into -3.
			changeHPBy(-damage/2);
			if (fightIcon != null)
			{
				fightIcon.showVest();
			}
		} else {
			changeHPBy(-damage);
		}
	}

	public void shootAt(Fightable target)
    {
		target.notifyIsShotAtBy(fighter);
		if (fightIcon != null)
        {
			fightIcon.fire();
			fightIcon.drawLine();
		}
		// Without a weapon the next shot comes after 0.8–1.2 seconds. With one, the weapon's own
		// time is scaled by 0.5–1.5.
		timeToShoot = UnityEngine.Random.Range(0.8f,1.2f);
		if (getWeapon() != null)
        {
			timeToShoot = getWeapon().getTimeToShoot() * UnityEngine.Random.Range(0.5f,1.5f);
		}

		//the higher the marksmanship (a value between 1 (bad) to 2.5 (good)), the higher chance of hitting.
        if (Random.value*2.5f < fighter.getMarksmanship())
        {
            target.takeDamage(fighter, getWeapon());
        }
    }
}
