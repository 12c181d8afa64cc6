using UnityEngine;
using Cyvilin.GameLogic;
using Cyvilin.General;
using Cyvilin.Managers;

public class ObjectBase : MonoBehaviour
{
    public InfrastructureInst infrastructure;
    public SpriteRenderer icon;
    public Transform pin;

    public void setSprite()
    {
        icon.sprite = Singleton<ManagmentManager>.instance.getInfra.ofType.icon;
    }
}
