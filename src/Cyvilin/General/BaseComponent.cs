using UnityEngine;

namespace Cyvilin.General
{
    /// <summary>
    /// A part of an owner T (PlayerBase, ReportBase) that sits on the owner's GameObject.
    /// </summary>
    public abstract class BaseComponent<T> : MonoBehaviour where T : MonoBehaviour
    {
    }
}
