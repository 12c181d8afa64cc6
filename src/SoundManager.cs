using System;
using System.Collections.Generic;
using UnityEngine;
using Cyvilin.General;
using Cyvilin.Models;

public class MobileStore
{
	public static void goToStore()
	{
		Application.OpenURL("market://details?id=com.drarezo.operator911");
	}

	public static void goToDemoStore()
	{
		Application.OpenURL("market://details?id=com.drarezo.operator");
	}

	public static void goToGooglePlayGamesStore()
	{
		Application.OpenURL("market://details?id=com.google.android.play.games");
	}

	public static void goToFacebookPage()
	{
		Application.OpenURL("https://www.facebook.com/ExampleStudioPage/");
	}

	public static void goTo112SteamPage()
	{
		Application.OpenURL("https://store.steampowered.com/app/STEAM_APP_ID/112_Operator/");
	}
}

public class DLCIds
{
	public enum DLC
	{
		FR,
		SR,
		ELM,
		SAR,
	}
	
	/// <summary>
	/// Maps numeric ids to DLC values. Reading an id that is not listed with the indexer throws
	/// KeyNotFoundException.
	/// </summary>
	public static Dictionary<UInt32, DLC> toDLC = new Dictionary<UInt32, DLC>
	{
		{ 606970, DLC.FR },
		{ 580730, DLC.SR },
		{ 580731, DLC.ELM },
		{ 606971, DLC.SAR },
	};
}
