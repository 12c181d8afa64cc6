using UnityEngine;
using Cyvilin.GameLogic;
using Cyvilin.General;
using Cyvilin.Managers;

public class ObjectBase : MonoBehaviour
{
    public InfrastructureInst infrastructure;
    public SpriteRenderer icon;
    public Transform pin;

    /// <summary>
    /// infrastructure and icon must be assigned before this is called, or it throws.
    /// </summary>
    public void setSprite()
    {
        // Its own building's icon: the one waiting for a place is gone once it is placed.
        icon.sprite = infrastructure.getSprite();
    }
}
