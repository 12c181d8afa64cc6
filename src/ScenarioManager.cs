/*
 * Singleton holding two global static flags, both false until other code sets them.
 */
using UnityEngine;
using Cyvilin.General;

public class ScenarioManager : Singleton<ScenarioManager> 
{
	public static bool canShowUnlockedCity = false;
	public static bool canShowExtensions = false;
}
