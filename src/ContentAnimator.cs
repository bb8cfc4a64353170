/* ContentAnimator.cs
 * A class that is a direct ensemble of a GUIStyle and a GUIAnimation. It can mix them and hand out one
 * style with a currently animated background.
 */

using UnityEngine;

public class ContentAnimator
{
    public GUIStyle content;		// The content
    public GUIAnimation animation;	// The animation

    // Constructor
    public ContentAnimator(GUIStyle style, GUIAnimation animation)
    {
        this.animation = animation;
        content = style;
    }

    // Update the animation and the style (if both are valid references)
    public void Update()
    {
        // Does nothing unless both are set, and then the style's normal background is replaced
        // every call.
        if(animation != null && content != null)
        {
            animation.Update();
            // GUIStyle is a reference type, so every holder of this style sees the animated frame.
            content.normal.background = animation.CurrentFrame;
        }
    }
}
