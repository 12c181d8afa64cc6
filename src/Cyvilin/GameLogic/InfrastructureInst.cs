using UnityEngine;
using Cyvilin.General;

namespace Cyvilin.GameLogic
{
	 [System.Serializable]
	public class InfrastructureInst:GameLogicObject{
		public double lat;
		public double lon;
		[System.NonSerialized]
		public Vector3 position;

		public InfrastructureType ofType;
        public MapPoint mp;
		public InfrastructureInst ()
		{
		}

		public InfrastructureInst (InfrastructureType type)
		{
			ofType = type;
			ofTypeId = type.ofTypeId;
		}

		/// <summary>
		/// ofType is looked up lazily by ofTypeId when the object has no type yet, such as after
		/// deserialisation. The icon is reloaded from Resources on every call; with no sprite of
		/// that id the type's icon stays.
		/// </summary>
		public override Sprite getSprite ()
		{
			if (ofType == null)
				ofType = Singleton<GameContent>.instance.getInfastructureTypeById (ofTypeId);

			ofType.icon = Resources.Load<Sprite> ("Icons/Objects/" + ofTypeId) ?? ofType.icon;

			return ofType.icon;			
		}
		

	}
}
