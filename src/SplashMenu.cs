/*
 * Startup splash that shows a language-specific logo full screen, fades it in, waits for a key or
 * a timeout, fades it out and then loads scene index 1. On the first Awake of the process it also
 * applies the resolution saved in PlayerPrefs. Every Awake sets the Steam flag for CloudFile and
 * converts old ship blueprints. The three coroutines run one after another inside ShowLogo, and
 * OnGUI draws the logo at the alpha they change.
 */
using UnityEngine;
using System.Collections;
 
[AddComponentMenu("Menu/Splash Menu")]
public class SplashMenu : MonoBehaviour {
	
	public float AutoTransitionTime;
	public float SkipDelay;
	public float FadeInTime;
	public float FadeOutTime;
	public Texture Logo;
	public Texture LogoGerman;
	
	float totalTime = 0.0f;
	float timeWaited = 0.0f;
	float alpha = 0.0f;
	
	/// <summary>
	/// Static, so it survives scene reloads, and the saved resolution is applied only once per run.
	/// </summary>
	static bool firstStartup = true;
	
	void Awake(){
		alpha = 0.0f;
		totalTime = 0.0f;
		timeWaited = 0.0f;
	
		style = new GUIStyle();
		style.alignment = TextAnchor.MiddleCenter;
		
		if (firstStartup){
			int width = PlayerPrefs.GetInt("ScreenWidth", 1024);
			int height = PlayerPrefs.GetInt("ScreenHeight", 768);
			int refreshRate = PlayerPrefs.GetInt("Refresh", 0);
			bool fullscreen = (PlayerPrefs.GetInt("Fullscreen", 0) != 0);
			
			Screen.SetResolution(width, height, fullscreen, refreshRate);
			firstStartup = false;
		}
		
		CloudFile.UsingSteam = ((IGlobalValues)Resources.Load("GlobalValues")).UsingSteam;
		ShipBlueprint.ConvertOldShips();
		
		StartCoroutine(ShowLogo());
	}
	
	void Update () {
		
		totalTime += Time.deltaTime;
	
	}
	
	IEnumerator ShowLogo(){
		yield return StartCoroutine(FadeIn());
		yield return StartCoroutine(WaitForInput());
		yield return StartCoroutine(FadeOut());
		
		Application.LoadLevel(1);
	}
	
	IEnumerator FadeIn(){
		while(alpha < 1.0f){	
			// Linear fade, for example FadeInTime 2 at a deltaTime of 0.02 adds 0.01 per frame, so
			// about 100 frames to reach full alpha.
			alpha += (1.0f / FadeInTime) * Time.deltaTime;
			if (alpha > 1.0f){
				alpha = 1.0f;
			}
			
			if (Input.anyKeyDown){
				// A key pressed during the fade does not shorten it, but the flag makes
				// WaitForInput exit on its first frame.
				skip = true;
			}

			yield return 0;
		}
	}

	
	bool skip = false;
	
	IEnumerator WaitForInput(){
		while(timeWaited < AutoTransitionTime){
			timeWaited += Time.deltaTime;
			if (skip || Input.anyKeyDown){
				break;
			}
			yield return 0;
		}
	}
	
	IEnumerator FadeOut(){
		while(alpha > 0.0f){	
			alpha -= (1.0f / FadeOutTime) * Time.deltaTime;
			if (alpha < 0.0f){
				alpha = 0.0f;
			}
			
			yield return 0;
		}
	}
	
	GUIStyle style;
	
	void OnGUI(){
		Rect position = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
		
		Color c = GUI.color;
		c.a = alpha;
		GUI.color = c;
		
		// Any language other than English or German draws no logo.
		switch(CurrentLanguage.ActiveLanguage)
		{
			case Language.English:
				GUI.Box(position, Logo, style);
				break;
			case Language.German:
				GUI.Box(position, LogoGerman, style);
				break;
		}
	}
}
