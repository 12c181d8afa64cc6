/*
 * Unity component exposing one Injuried reference as a public, Inspector-visible field.
 */
using UnityEngine;
using Cyvilin.GameLogic;
public class InjuriedDebugger : MonoBehaviour
{
    public Injuried injuried;
}
