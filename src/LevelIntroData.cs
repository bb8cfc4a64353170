/*
 * One intro entry: an image paired with its text, stored as a ScriptableObject asset.
 */
using UnityEngine;

public class LevelIntroData : ScriptableObject
{
	public Texture Image = null;
	
	public string Text = null;
}
