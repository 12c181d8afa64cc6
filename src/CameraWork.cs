using UnityEngine;
using Cyvilin.General;
using Cyvilin.Managers;

/// <summary>
/// The camera rig (the main camera is its child): follows a unit or a report, goes to a point,
/// and keeps the map's markers the same size on screen at every zoom.
/// </summary>
public class CameraWork : Singleton<CameraWork>
{
	/// <summary>
	/// Camera size at which the markers have their own scale.
	/// </summary>
	public float baseZoom = 50f;
	/// <summary>
	/// Camera size used when following with zoom.
	/// </summary>
	public float followZoom = 30f;
	/// <summary>
	/// Share of the way to the target covered each second.
	/// </summary>
	public float speed = 5f;

	/// <summary>
	/// While true the rig moves towards the target; a click or drag on the map clears it.
	/// </summary>
	public bool gotoTarget;

	Transform target;
	Vector3 targetPoint;

	/// <summary>
	/// Moves towards the object and keeps following it; with zoom the camera also zooms in.
	/// </summary>
	public void follow (Transform t, bool zoom = true)
	{
		target = t;
		gotoTarget = true;
		if (zoom && Camera.main != null) {
			Camera.main.orthographicSize = followZoom;
			changeAllObjectsScale ();
		}
	}

	/// <summary>
	/// Moves towards a point of the world, following nothing.
	/// </summary>
	public void gotoPoint (Vector3 point)
	{
		target = null;
		targetPoint = point;
		gotoTarget = true;
	}

	void LateUpdate ()
	{
		if (!gotoTarget)
			return;
		if (target != null)
			targetPoint = target.position;
		Vector3 goal = new Vector3 (targetPoint.x, targetPoint.y, transform.position.z);
		transform.position = Vector3.Lerp (transform.position, goal, Mathf.Min (1f, speed * Time.deltaTime));
		// Without a target to follow, the move ends on arrival.
		if (target == null && (transform.position - goal).magnitude < 0.01f) {
			transform.position = goal;
			gotoTarget = false;
		}
	}

	/// <summary>
	/// Scales the units' and reports' markers with the camera size, so they keep their size on
	/// screen when zooming.
	/// </summary>
	public void changeAllObjectsScale ()
	{
		if (GameManager.instance == null || GameManager.instance.cityData == null || Camera.main == null)
			return;
		float scale = Camera.main.orthographicSize / baseZoom;
		Cyvilin.Map.MapBase map = GameManager.instance.cityData.map;
		foreach (Transform node in new Transform[] { map.PoliceNode, map.ReportNode }) {
			foreach (Transform marker in node) {
				marker.localScale = new Vector3 (scale, scale, 1);
			}
		}
	}
}
