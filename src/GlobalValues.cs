/*
 * Holds two inspector-set flags, Steam use and demo build, exposed read-only.
 */
using UnityEngine;

public class GlobalValues : ScriptableObject, IGlobalValues
{
	[SerializeField]
	private bool usingSteam;
	[SerializeField]
	private bool isDemo;

	public bool UsingSteam
	{
		get { return usingSteam; }
	}

	public bool IsDemo
	{
		get { return isDemo; }
	}
}
