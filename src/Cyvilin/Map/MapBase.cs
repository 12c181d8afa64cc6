/*
 * Component holding four Transform references, assigned in the Inspector, for a map scene.
 */
using UnityEngine;

namespace Cyvilin.Map
{
	public class MapBase : MonoBehaviour 
	{
		public Transform PoliceNode, ReportNode, OtherNode, PathsNode;
	}
}
