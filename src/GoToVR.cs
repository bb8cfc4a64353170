/*
 * Highlights a set of cubes by multiplying their scale by growthFactor and tinting them while the
 * pointer is over this object in Main, and enters the VR menu on click. The exit handler does
 * nothing outside Main, so the cubes stay highlighted while in VR. Update watches for the menu
 * leaving VR and restores them at that point.
 */
using UnityEngine;

public class GoToVR : MonoBehaviour 
{
	public Transform[] cubes;
	public float growthFactor;
	public Color highlightColor;
	
	NewMainMenu mainMenu;
	
	Vector3 originalScale;
	Color originalColor;
	
	NewMainMenu.MenuState LastState;
	
	void Start()
	{
                mainMenu = (NewMainMenu)GameObject.Find("MainMenu").GetComponent(typeof(NewMainMenu));
		LastState = mainMenu.CurrentState;
		
		// Every cube is later reset to the first cube's scale and colour, so all cubes are
		// expected to share them; an empty array throws here.
		originalScale = cubes[0].localScale;
		originalColor = cubes[0].renderer.material.color;
	}
	
	void Update()
	{
		if(LastState == NewMainMenu.MenuState.VR 
			&& mainMenu.CurrentState != NewMainMenu.MenuState.VR)
		{
			ResetCubes();
		}
		
		LastState = mainMenu.CurrentState;
	}
	
	void OnMouseEnter()
	{
		if(mainMenu.CurrentState == NewMainMenu.MenuState.Main)
		{
			HighlighCubes();
		}
	}
	
	void OnMouseExit()
	{
		if(mainMenu.CurrentState == NewMainMenu.MenuState.Main)
		{
			ResetCubes();
		}
	}
	
	void OnMouseDown()
	{
		if(mainMenu.CurrentState == NewMainMenu.MenuState.Main)
		{
			mainMenu.SetState(NewMainMenu.MenuState.VR);
			
			mainMenu.AcceptSound.Play();
		}
	}
	
	void HighlighCubes()
	{
		foreach(Transform c in cubes)
		{
			c.localScale *= growthFactor;
			c.renderer.material.color = highlightColor;
		}
	}
	
	void ResetCubes()
	{
		foreach(Transform c in cubes)
		{
			c.localScale = originalScale;
			c.renderer.material.color = originalColor;
		}
	}
}
