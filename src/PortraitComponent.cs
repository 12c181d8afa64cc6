/*
 * Serializable pairing of a PortraitMode.ID with a component, set in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class PortraitComponent
{
    public PortraitMode.ID id;
    public MonoBehaviour component;
}
