using UnityEngine;

namespace Cyvilin.Behaviour
{
	/// <summary>
	/// The unit drives along the roads to a point of the map and waits there.
	/// </summary>
	public class PoliceBehaviourStateGoToPlace : PoliceBehaviourState
	{
		/// <summary>
		/// The point, in the map's local space.
		/// </summary>
		public Vector3 place;
		public bool arrived;

		public PoliceBehaviourStateGoToPlace (PoliceBehaviourComponent ctrl)
			:base(ctrl)
		{
		}

		/// <summary>
		/// Sends the unit to a point of the world (a tap on the map).
		/// </summary>
		public void setFor (Vector3 point)
		{
			place = controller.transform.parent.InverseTransformPoint (point);
			arrived = false;
			controller.targetReport = null;
			setActive ();
			controller.follower.goTo (place, () => arrived = true);
		}

		public override string getName ()
		{
			return arrived ? "AT PLACE" : "GO TO PLACE";
		}
	}
}
