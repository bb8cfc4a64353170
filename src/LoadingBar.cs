/*
 * Draws a centred frame animation with a "Loading" label directly above it. Its settings come from
 * the LoadingBarData resource, which is loaded once and shared by every instance through a static
 * field. The owner calls Update to advance the animation and OnGUI to draw it. Show only checks
 * that an operation was given.
 */
using UnityEngine;

public class LoadingBar
{
    private static LoadingBarData settings;

    public LoadingBar()
    {
        if (settings == null)
        {
            settings = Resources.Load("Data/LoadingBarData", typeof(LoadingBarData)) as LoadingBarData;
        }
    }

    public void Show(int levelNumber, AsyncOperation loadingData)
    {
        if (loadingData == null)
        {
            throw new System.ArgumentNullException("loadingData");
        }
    }

    public void Update()
    {
        settings.Animation.Update();
    }

    public void OnGUI()
    {
        // leftX and topY centre the animation on screen; the label's bottom edge sits on topY.
        float leftX = Screen.width / 2f - settings.Animation.Width / 2f;
        float topY = Screen.height / 2f - settings.Animation.Height / 2f;

        GUIContent loadingText = new GUIContent("Loading");
        GUIStyle loadingStyle = settings.Skin.FindStyle("LoadingText");
        float textHeight = loadingStyle.CalcHeight(loadingText, Screen.width);
        Rect textPosition = new Rect(0, topY - textHeight, Screen.width, textHeight);
        GUI.Label(textPosition, loadingText, loadingStyle);

        Rect barPosition = new Rect(leftX, topY, settings.Animation.Width, settings.Animation.Height);
        GUI.DrawTexture(barPosition, settings.Animation.CurrentFrame);
    }
}
