/*
 * Unity component exposing one EventElement reference as a public, Inspector-visible field.
 */
using UnityEngine;
using Cyvilin.GameLogic;
public class ElementDebugger : MonoBehaviour
{
    public Cyvilin.GameLogic.EventElement eventElement;
}
