using UnityEngine;

/// <summary>
/// Base of what lives on the map: the units (PoliceBase) and the incidents' markers (ReportBase).
/// The tabs list their cards through it.
/// </summary>
public class BaseLivingThing : MonoBehaviour
{
}
