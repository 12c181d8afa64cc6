/*
 * Singleton for game flow; of its two public methods, only QuitGame has a body, which closes the
 * application.
 */
using UnityEngine;
using Cyvilin.General;
using System;

namespace Cyvilin.Managers
{
	public class GameLogicManager : Singleton<GameLogicManager>
	{
		#region Singleton :: Initialization

		protected override void InitializeSingleton()
		{
		}

		#endregion

		public void StartGameOnMap(String mapName)
		{
		}

		public void QuitGame()
		{
			// Has no effect when the game is run inside the Unity editor.
			Application.Quit();
		}
	}
}
