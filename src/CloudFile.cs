/*
 * Sends whole-file byte reads, writes and existence checks either to Steam Cloud storage or to the
 * local file system, chosen by a static flag. Setting UsingSteam re-runs Initialize, which fetches
 * or clears the shared cloud handle that the Steam branches use.
 */
using System.IO;
using ManagedSteam;
using UnityEngine;
using File = System.IO.File;

public class CloudFile
{
	private static bool useSteamCloud = false;
	/// <summary>
	/// Null while the flag is false; only Initialize assigns it.
	/// </summary>
	private static ManagedSteam.SteamCloud cloud = null;

	public static bool UsingSteam
	{
		get
		{
			return useSteamCloud;
		}
		set
		{
			Debug.LogWarning("Changing Steam Flag!");
			useSteamCloud = value;
			// Every set re-runs Initialize, even to the same value, so the cloud handle always
			// matches the flag.
			Initialize();
		}
	}

	public static void Initialize()
	{
		if (UsingSteam)
		{
			ManagedSteam.SteamAPI.Initialize();
			cloud = ManagedSteam.SteamAPI.GetCloud();
		}
		else
		{
			cloud = null;
		}
	}

	public static void WriteToFile(string fileName, byte[] data)
	{
		if (UsingSteam)
		{
			cloud.WriteAllBytes(fileName, data);
		}
		else
		{
			// The local path is taken as given, so relative names resolve against the process
			// working directory.
			File.WriteAllBytes(fileName, data);
		}
	}

	public static byte[] ReadFromFile(string fileName)
	{
		if (UsingSteam)
		{
			return cloud.ReadAllBytes(fileName);
		}
		else
		{
			return File.ReadAllBytes(fileName);
		}
	}

	public static bool FileExists(string fileName)
	{
		if (UsingSteam)
		{
			return cloud.FileExists(fileName);
		}
		else
		{
			return File.Exists(fileName);
		}
	}
}
