/*
 * On each enable, restarts the "NewCallVanishing" state 100 seconds into its timeline.
 */
using UnityEngine;

[DisallowMultipleComponent()]
public class NewCallPanelComponent : MonoBehaviour
{
    private void OnEnable()
    {
        base.GetComponent<Animator>().PlayInFixedTime("NewCallVanishing", 0, 100f);
    }
}
