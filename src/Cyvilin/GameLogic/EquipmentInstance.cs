/*
 * Wraps one owned piece of equipment around a shared EquipmentType, keeping both the type object
 * and its id so the type can be found again. ofType is skipped by XML serialization and, after
 * loading, is restored from the id through the game's content catalog. Sprite, weapon, damage and
 * fire-rate queries all read from that type. The tooltip adds combat figures only while the item
 * is held by a team member.
 */
using System;
using Cyvilin.General;
using UnityEngine;
using System.Xml.Serialization;
using LocalizationEditor;

namespace Cyvilin.GameLogic
{
    [Serializable]
    public class EquipmentInstance : GameLogicObject
    {

        #region FIELDS

        /// <summary>
        /// Not written to XML; after deserialization it is null until getSprite looks it up again
        /// from ofTypeId.
        /// </summary>
        [XmlIgnore]
        public EquipmentType ofType;
        
        [XmlIgnore]
        [NonSerialized]
        public PoliceSquad assignedTo;

        [XmlIgnore]
        [NonSerialized]
        public TeamMember assignedToPoliceman;

        [XmlIgnore]
        public bool isOnEquipSlot;

        #endregion

        #region OVERRIDES

        public EquipmentInstance()
        {
        }

        /// <summary>
        ///   <para>Construct a new equipment instance of the given type (eq: weapon, armoury, etc).</para>
        /// </summary>
        /// <param name="type">eq type.</param>
        public EquipmentInstance(EquipmentType type)
        {
            // Storing the id as well as the object is what lets getSprite rebuild ofType once
            // serialization has dropped it.
            ofType = type;
            ofTypeId = type.id;
        }

        /// <summary>
        /// Restores ofType after deserialization. The icon is reloaded from Resources on every call
        /// and, when found, written onto the shared type.
        /// </summary>
        public override Sprite getSprite()
        {
            if(ofType == null)
            {
                ofType = GameContent.instance.getEquipmentTypeById(ofTypeId);
            }

            // Resources.Load returns null when no sprite exists at, for example,
            // "Icons/Equipment/e_pistol", so the ?? keeps whatever icon the type already had.
            ofType.icon = Resources.Load<Sprite>("Icons/Equipment/" + ofType.id) ?? ofType.icon;

            return ofType.icon;
        }

        #endregion

        #region OTHER

        public void unassignEquipPol()
        {
            // Needs assignedToPoliceman to be set; the team member does the actual removal.
            assignedToPoliceman.unassingEquipmentFromPoliceman(this);
        }

        /// <summary>
        /// Unlike getSprite, this and getDamage do not restore ofType, so they need it set by the
        /// constructor or an earlier getSprite call.
        /// </summary>
        public float getTimeToShoot()
        {
            return this.ofType.fireSpeed;
        }

        /// <summary>
        /// The item counts as a weapon only when its type has damage above zero; a missing type
        /// counts as not a weapon.
        /// </summary>
        public bool isWeapon()
        {
            if(ofType == null)
            {
                return false;
            }
            return ofType.damage > 0;
        }

        public int getDamage()
        {
            return ofType.damage;
        }

        public override string getTooltip()
        {

            if(assignedToPoliceman != null)
            {
                string toolTip = ofType.name;

                // Both values must be positive, which also keeps 1 / fireSpeed below from dividing
                // by zero.
                if(ofType.damage > 0 && ofType.fireSpeed > 0)
                {
                    // fireSpeed is read as seconds per shot and shown as shots per second: 0.5
                    // becomes 1 / 0.5 = 2, giving "2/s", and 3 becomes 0.33, giving "0.33/s".
                    toolTip += "\n\n" + LEManager.Get("Management.EquipmentLabel.Damage").Replace("{1}", ofType.damage.ToString()) + "\n" +
                                    LEManager.Get("Management.EquipmentLabel.FireSpeed").Replace("{1}", Math.Round(1 / ofType.fireSpeed, 2).ToString() + "/s");
                }
                return toolTip + "\n\n" + ofType.getTooltip();
            }
            else
            {
                return ofType.getTooltip();
            }

        }

        #endregion

    }
}
