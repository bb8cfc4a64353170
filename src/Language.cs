using UnityEngine;

/// <summary>
/// Current language id
/// </summary>
public enum Language
{
	/// <summary>
	/// VRMetaData shows German text for every value other than English.
	/// </summary>
	English,
	German,
};
