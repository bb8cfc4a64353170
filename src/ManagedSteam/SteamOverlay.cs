/*
 * Static bindings into the native steamwrap library. They open the Steam overlay on a named
 * dialog, a web page or an app's store page, report whether the overlay is enabled, and return a
 * 64-bit Steam ID. The Dialog constants supply the names passed to ToDialog.
 */
using System;
using System.Runtime.InteropServices;

namespace ManagedSteam
{
	public static class SteamOverlay
	{
    	public const string DialogFriends = "Friends";

    	public const string DialogCommunity = "Community";

		public const string DialogPlayers = "Players";

		public const string DialogSettings = "Settings";

		public const string DialogOfficialGameGroup = "OfficialGameGroup";

		public const string DialogAchievements = "Achievements";

		[DllImport("steamwrap", EntryPoint = "SteamWrap_Overlay_ActivateGameOverlay")]
		public static extern void ToDialog(string dialog);
		
		[DllImport("steamwrap", EntryPoint = "SteamWrap_Overlay_ActivateGameOverlayToWebPage")]
		public static extern void ToURL(string url);

		[DllImport("steamwrap", EntryPoint = "SteamWrap_Overlay_ActivateGameOverlayToStore")]
		public static extern void ToStore(int appId);

		[DllImport("steamwrap", EntryPoint = "SteamWrap_Overlay_IsOverlayEnabled")]
		public static extern bool IsEnabled();

		/// <summary>
		/// The unsigned 64-bit value is passed back just as the native call gives it.
		/// </summary>
		[DllImport("steamwrap", EntryPoint = "SteamWrap_Overlay_GetSteamID")]
		public static extern UInt64 GetSteamID();
	}
}
