using UnityEngine;
using System;
public class VRLoadingData : ScriptableObject
{
	public string VRMission;
	public string Loading;

}

[Serializable]
public class VRLoadingData_LanguageSwitcher
{
    [Obsolete("Do not use. For Unity access only.")]
    public VRLoadingData english;
    [Obsolete("Do not use. For Unity access only.")]
    public VRLoadingData german;

    /// <summary>
    /// Returns the asset for the active language. Any other language throws, so a new Language
    /// value needs a case here.
    /// </summary>
    public static implicit operator VRLoadingData(VRLoadingData_LanguageSwitcher source)
    {
        switch (CurrentLanguage.ActiveLanguage)
        {
            case Language.English:
                return source.english;
            case Language.German:
                return source.german;
            default:
                throw new Exception("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
        }
    }
}

public class VRLoadingScreen : MonoBehaviour
{
	public float stepTime;
	public GUIStyle textStyle;
	public VRLoadingData_LanguageSwitcher Strings;

	private string completeString;
	private GUIContent content = new GUIContent();
	private string displayString = string.Empty;
	private Vector2 stringSize;
	private Rect stringPosition;
	private float stepCounter;

	/// <summary>
	/// The mission is kept in a static because this object does not survive the scene load. Start
	/// reads it back.
	/// </summary>
	public static void ShowIntro(LevelMetaData data)
	{
		if(data == null)
		{
			throw new ArgumentNullException("data", "data is null.");
		}
		LevelMetaData.CurrentMissionData = data;
		data.Keep();
		Application.LoadLevel("VRLoadingScreen");
	}

	void Start()
	{
		VRLoadingData strings = Strings;
		// For example, "Mission", "Alpha" and "Loading..." give "Mission Alpha" on the first line
		// and "Loading..." on the second.
		completeString = strings.VRMission + " " + LevelMetaData.CurrentMissionData.DisplayName + "\n" + strings.Loading;
		content.text = completeString;
		stringSize = textStyle.CalcSize(content);
		// The position is computed once from the full string's size, so the text stays put as
		// characters appear.
		stringPosition = new Rect((Screen.width - stringSize.x) / 2, (Screen.height - stringSize.y) / 2, stringSize.x, stringSize.y);
	}

	void Update()
	{
		stepCounter -= Time.deltaTime;
		// One character is added per stepTime. stepCounter starts at 0, so the first character
		// shows on the first frame. The level loads on the first tick after the string is
		// complete.
		if(stepCounter <= 0.0f)
		{
			stepCounter = stepTime;
			if(!BuildString())
			{
				LoadLevel();
			}
		}
	}

	void OnGUI()
	{
		GUI.Label(stringPosition, displayString, textStyle);
	}

	bool BuildString()
	{
		if(displayString.Length < completeString.Length)
		{
			displayString += completeString[displayString.Length];
			return true;
		}
		return false;
	}

	void LoadLevel()
	{
		if(LevelMetaData.CurrentMissionData.IsCustomLevel)
		{
			EdLoader.LoadLevel();
		}
		else
		{
			Application.LoadLevel(LevelMetaData.CurrentMissionData.SceneName);
		}
	}
}
