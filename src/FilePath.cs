using System.IO;
using UnityEngine;

/// <summary>
/// Folders the game saves to, under the persistent data path. Each is created when missing
/// and ends in a directory separator, so a file name can be appended to it.
/// </summary>
public static class FilePath
{
	/// <summary>
	/// Folder of the profiles file.
	/// </summary>
	public static string ProfilePath
	{
		get { return Folder("Profiles"); }
	}

	/// <summary>
	/// Folder of the content the player makes (Ships.data), kept in the Steam cloud when Steam is used.
	/// </summary>
	public static string UserCreatedContentPathCloud
	{
		get { return Folder("UserCreatedContent"); }
	}

	private static string Folder(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name);
		Directory.CreateDirectory(path);
		return path + Path.DirectorySeparatorChar;
	}
}
