using UnityEngine;
using Cyvilin.General;

public class BcgControll : MonoBehaviour {
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray, out hit))
		{
			// Only a hit moves the destination; with no hit it stays where it was.
			MainCamera.instance.dest = new Vector3(hit.point.x,hit.point.y,MainCamera.instance.gameObject.transform.position.z);
		}
		
	}
}
