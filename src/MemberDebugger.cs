/*
 * Unity component exposing one MemberBehavior reference as a public, Inspector-visible field.
 */
using UnityEngine;
using Cyvilin.GameLogic;
public class MemberDebugger : MonoBehaviour
{
    public Cyvilin.GameLogic.MemberBehavior memberBehaviour;
}
