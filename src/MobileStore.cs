/*
 * Opens store and social pages in the platform's store app or browser, and maps the numeric DLC
 * identifiers to a short DLC enum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cyvilin.General;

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

/// <summary>
/// Holds the numeric ID of each of the four DLC packs, with a reverse table from ID to enum value.
/// </summary>
public class DLCIds
{
	public enum DLC
	{
		FR,
		SR,
		ELM,
		SAR,
	}
	
	public const UInt32 FIRST_RESPONSE_ID = 606970;
	public const UInt32 SPECIAL_RESOURCES_ID = 580730;
	public const UInt32 EVERY_LIFE_MATTERS_ID = 580731;
	public const UInt32 SEARCH_AND_RESCUE_ID = 606971;
	
	/// <summary>
	/// The keys repeat the four ID constants as literals, so changing a constant means changing its
	/// key here too; an unknown ID is not a key.
	/// </summary>
	public static Dictionary<UInt32, DLC> toDLC = new Dictionary<UInt32, DLC>
	{
		{ 606970, DLC.FR },
		{ 580730, DLC.SR },
		{ 580731, DLC.ELM },
		{ 606971, DLC.SAR },
	};
}
