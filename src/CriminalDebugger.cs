/*
 * Unity component exposing one EventCriminal reference as a public, Inspector-visible field.
 */
using UnityEngine;
using Cyvilin.GameLogic;
public class CriminalDebugger : MonoBehaviour
{
    public EventCriminal criminal;
}
