/*
 * Tags an object as a report or a place and points to its root transform.
 */
using UnityEngine;

[DisallowMultipleComponent()]
public class ObjectIdentifierComponent : MonoBehaviour
{
    public Transform objectRoot;
    public ObjectIdentifierComponent.OBJECT_TYPE objectType;

    public enum OBJECT_TYPE
    {
        REPORT,
        PLACE
    }
}
