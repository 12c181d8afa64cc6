/*
 * Each frame the camera's x and y are taken from AccelerometerHelper and then clamped to the
 * ranges in the fields below.
 */
using UnityEngine;
using Cyvilin.General;

public class MainCamera : Singleton<MainCamera> 
{
		
	public Vector3 dest;
	
	private float MIN_Z = -60;
	private float MAX_Z = -20;
	
	private float MAX_Y = 1.0f;
	private float MIN_Y = -1.0f;
	
	private float MAX_X = 1.0f;
	private float MIN_X = -1.0f;
	
	
	// Use this for initialization
	void Start () {
		
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.position = new Vector3(AccelerometerHelper.X,AccelerometerHelper.Y,transform.position.z);
		// For example, X = 1.5 becomes 1.0; z, which is never set from input, is held within -60
		// to -20.
		transform.position = new Vector3(Mathf.Clamp(transform.position.x,MIN_X,MAX_X),
			Mathf.Clamp(transform.position.y,MIN_Y,MAX_Y),
			Mathf.Clamp(transform.position.z,MIN_Z,MAX_Z));
	}
}
