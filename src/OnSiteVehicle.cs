/*
 * Shows a squad's first vehicle sprite on the color for its type, and registers itself as the
 * squad's on-site badge, which removeSquad despawns.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.GameLogic;
using Cyvilin.General;
using Cyvilin.Managers;


public class OnSiteVehicle : MonoBehaviour {

    public Image vehicle;
    public Image backColor;
    Squad squad;

    internal void setFor(Squad s)
    {
        this.squad = s;
        vehicle.sprite = s.vehicles[0].getSprite();
        backColor.color = Singleton<UnitsColors>.instance.getColor(s.vehicles[0].ofType.type);
        s.onSiteUi = this;
    }
}
