/*
 * Serializable pair of one landscape and one portrait object, set in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Layout
{
    public GameObject landscape;
    public GameObject portrait;
}
