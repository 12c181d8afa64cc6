/*
 * Each time this object is enabled, moves every listed object under it as a child, keeping their
 * local transform values.
 */
using UnityEngine;

public class GameObjectSwitchComponent : MonoBehaviour
{
    public GameObject[] objectsList;

    void OnEnable()
    {
        foreach (GameObject o in objectsList)
        {
            o.transform.SetParent(this.gameObject.transform, false);
        }
    }
}
