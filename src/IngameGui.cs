/*
 * Draws the in-game HUD: a countdown timer centred at the top and a parts counter at the top
 * right, both built from digit textures. The counters are static, so other code sets them without
 * a reference to this component. Each GUI pass scales the matrix from EvtWidgetManager's virtual
 * size to the screen, so all positions are in virtual units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class IngameGui : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every instance; Awake sets it true, and while it is false nothing is
    /// drawn.
    /// </summary>
    static public bool Show = false;
    
    [HideInInspector] public static int CollectedCoins = 0;
    [HideInInspector] public static int CollectedParts = 0;
    [HideInInspector] public static int TotalParts = 0;
    [HideInInspector] public static TimeSpan TimeLeft = TimeSpan.Zero;
    
    public DigitGui DigitTextures;
    public Texture2D MultiplierPicture = null;
    public UnitySize MultiplierSize;
    public float MarginTop = 0.0f;
    public float MarginLeft = 0.0f;
    public float MarginRight = 0.0f;
    
    // COLLECTIBLE COINS
    public Texture2D CoinPicture = null;
    public float CoinsMarginTop = 0.0f;
    public UnityPoint CoinMultiplierPosition;
    
    // COLLECTED PARTS
    public Texture2D PartPicture = null;
    public Texture2D PartDividerPicture = null;
    public RectOffset PartPicturePadding;
    public RectOffset PartDividerPadding;
    public UnityPoint PartMultiplierOffset;
    public float PartsMarginTop = 0f;
    
    // TIME
    public Texture TimerPicture = null;
    public Texture GermanTimerPicture = null;
    public Rect TimerPicturePosition = new Rect();
    public Texture TimeDivider = null;
    public RectOffset TimeDividerPadding = null;
    public float TimeDigitsOffsetY = 0.0f;

    private void Awake()
    {
        // Resets the shared counters each time an instance wakes, such as when a scene with this
        // HUD loads.
        Show = true;
        
        CollectedCoins = 0;
        CollectedParts = 0;
        TotalParts = 0;
    }
    
    void OnGUI()
    {
        if(!Show)
            return;
        
        if(!PauseMenu.Paused)
        {
            Matrix4x4 old = GUI.matrix;
            Matrix4x4 oldMatrix = GUI.matrix;
            // Example: a 1920×1080 screen with the 1280×720 virtual size scales both axes by 1.5.
            // The matrix is restored after drawing so other GUI code is unaffected.
            var scale = new Vector3(Screen.width / EvtWidgetManager.Width, Screen.height / EvtWidgetManager.Height, 1f);
            GUI.matrix = oldMatrix * Matrix4x4.Scale(scale);
            
            TimeGUI();
            PartGUI();
            
            GUI.matrix = old;
        }
    }
    
    private void CoinGUI()
    {
        // The count is multiplied by 100 and padded to 4 digits, so 3 coins become 300 and display
        // as 0300.
        List<int> coins = ToDigits(4, CollectedCoins * 100);
        
        Rect coinRect = SizeOf(CoinPicture);
        Rect digitsRect = SizeOf(coins);
        
        coinRect.x += MarginLeft;
        coinRect.y += MarginTop;
        
        digitsRect.x = coinRect.width;
        digitsRect.x += MarginLeft;
        digitsRect.y += MarginTop + CoinsMarginTop;
        
        Rect multiplierRect = new Rect(CoinMultiplierPosition.x, CoinMultiplierPosition.y, MultiplierSize.Width, MultiplierSize.Height);
        multiplierRect.x += digitsRect.x;
        multiplierRect.y += digitsRect.y;
        
        GUI.Label(coinRect, CoinPicture, GUIStyle.none);
        DigitsGUI(digitsRect, coins);
        GUI.Label(multiplierRect, MultiplierPicture, GUIStyle.none);
    }
    
    private void TimeGUI()
    {
        if(!GameTimer.Visible)
            return;

        float x = EvtWidgetManager.Width / 2;
        
        Rect timeRect = TimerPicturePosition;
        // Centres the timer picture on the horizontal middle, so TimerPicturePosition.x acts as an
        // offset from that centre.
        timeRect.x += x - timeRect.width / 2;
        timeRect.y += MarginTop;
        
        TimeSpan timeleft = GameTimer.ToTimeSpan();
        List<int>[] timebits = new List<int>[2];
        // TimeSpan.Minutes and Seconds are components in 0–59 for a non-negative span, so each
        // fits two digits.
        timebits[0] = ToDigits(2, timeleft.Minutes);
        timebits[1] = ToDigits(2, timeleft.Seconds);
        
        Size glyphSize = SizeOf(timebits[0]);
        Size dividerSize = TimeDividerPadding.Add(SizeOf(TimeDivider));
        
        Rect digitsRect = new Rect();
        Rect timeDividerRect = SizeOf(TimeDivider);
        digitsRect.x = x;
        digitsRect.y = timeRect.y + timeRect.height + TimeDigitsOffsetY;
        // The row holds two groups and one divider, each group sized like the minutes group. With
        // 40-unit groups and a 10-unit padded divider, the row is 90 wide and starts 45 left of
        // centre.
        digitsRect.width = glyphSize.Width * timebits.Length + dividerSize.Width * (timebits.Length - 1);
        digitsRect.height = glyphSize.Height;
        digitsRect.x -= digitsRect.width / 2;
        timeDividerRect.y = digitsRect.y + TimeDividerPadding.top;
        
        if (CurrentLanguage.ActiveLanguage == Language.German)
        {
            GUI.Label(timeRect, GermanTimerPicture, GUIStyle.none);
        }
        else
        {
            GUI.Label(timeRect, TimerPicture, GUIStyle.none);
        }
            
        // Each pass draws a group, moves past it, and places the divider there plus its left
        // padding. It then moves past the divider; the divider is drawn only between groups.
        for(int i = 0; i < timebits.Length; i++)
        {
            // digitsRect is a struct passed by value, so the advancing inside DigitsGUI does not
            // move it here.
            DigitsGUI(digitsRect, timebits[i]);
            
            digitsRect.x += glyphSize.Width;
            timeDividerRect.x = digitsRect.x + TimeDividerPadding.left;
            
            digitsRect.x += dividerSize.Width;
            
            if(i != timebits.Length - 1)
                GUI.Label(timeDividerRect, TimeDivider, GUIStyle.none);
        }
    }
    
    private void PartGUI()
    {
        List<int> collectedDigits = ToDigits(2, CollectedParts);
        List<int> requiredDigits = ToDigits(2, TotalParts);

        float x = EvtWidgetManager.Width - MarginRight;
        
        Rect picturesRect = SizeOf(PartPicture);
        Rect dividerRect = SizeOf(PartDividerPicture);

        // Both counters use the collected digits' size as their width.
        Rect collectedRect = SizeOf(collectedDigits);
        Rect requiredRect = collectedRect;
        
        Rect multiplierRect = new Rect(0, 0, MultiplierSize.Width, MultiplierSize.Height);
        
        Size picturesSize = PartPicturePadding.Add(picturesRect);
        Size dividerSize = PartDividerPadding.Add(dividerRect);
        Size digitSize = collectedRect;
        
        // Layout runs leftward from the right edge. Example: an edge at 1260, a padded picture of
        // 50, 30-unit digit groups and a 20-unit divider start the picture at 1130.
        picturesRect.x = x - (picturesSize.Width + digitSize.Width*2 + dividerSize.Width);
        picturesRect.y = MarginTop + PartPicturePadding.top;
        
        collectedRect.x = picturesRect.x + picturesSize.Width;
        collectedRect.y = MarginTop + PartsMarginTop;
        
        dividerRect.x = collectedRect.x + digitSize.Width + PartDividerPadding.left;
        dividerRect.y = collectedRect.y + PartDividerPadding.top;
        
        requiredRect.x = dividerRect.x + dividerSize.Width;
        requiredRect.y = collectedRect.y;
        
        multiplierRect.x = collectedRect.x + PartMultiplierOffset.x;
        multiplierRect.y = collectedRect.y + PartMultiplierOffset.y;
        
        // The layout is computed on every pass, but nothing is drawn when the level has no parts.
        if (TotalParts != 0)
        {
            GUI.Label(picturesRect, PartPicture, GUIStyle.none);
            DigitsGUI(collectedRect, collectedDigits);
            GUI.Label(dividerRect, PartDividerPicture, GUIStyle.none);
            DigitsGUI(requiredRect, requiredDigits);
            GUI.Label(multiplierRect, MultiplierPicture, GUIStyle.none);
        }
    }
    
    private void DigitsGUI(Rect rect, List<int> digits)
    {
        // Each digit indexes DigitTextures.Data directly, so entries must exist for 0 through 9.
        foreach(int digit in digits)
        {
            Texture2D digitTexture = DigitTextures.Data[digit].Texture;
            // The texture is drawn at its own size, but the cursor advances by GuiWidth, so glyphs
            // can overlap or leave gaps.
            rect.width = DigitTextures.Data[digit].TextureWidth;
            rect.height = DigitTextures.Data[digit].TextureHeight;
            
            GUI.Label(rect, digitTexture, GUIStyle.none);
            
            rect.x += DigitTextures.Data[digit].GuiWidth;
        }
    }
    
    private List<int> ToDigits(int number)
    {
        return ToDigits(number.ToString());
    }

    private List<int> ToDigits(string str)
    {
        var result = new List<int>();
        foreach(char c in str)
        {
            // Non-digit characters such as a minus sign are dropped, so -5 yields [5].
            if(c >= '0' && c <= '9')
            {
                int digit = c - '0';
                result.Add(digit);
            }
        }
        return result;
    }
    
    private List<int> ToDigits(int requiredDigits, int number)
    {
        return ToDigits(requiredDigits, number.ToString());
    }
    
    private List<int> ToDigits(int requiredDigits, string number)
    {
        var result = ToDigits(number);
        // Pads with leading zeros but never truncates: ToDigits(2, 5) gives [0, 5], and
        // ToDigits(2, 123) gives [1, 2, 3].
        if(result.Count < requiredDigits)
        {
            int remaining = requiredDigits - result.Count;
            for(int i = 0; i < remaining; i++)
            {
                result.Insert(0, 0);
            }
        }
        return result;
    }

    private Rect SizeOf(List<int> digits)
    {
        var result = new Rect();
        foreach(int digit in digits)
        {
            result.width += DigitTextures.Data[digit].GuiWidth;
            // The width sums each digit's GuiWidth and the height is the tallest digit; the
            // rectangle stays at 0,0 for callers to place.
            result.height = Mathf.Max(result.height, DigitTextures.Data[digit].GuiHeight);
        }
        return result;
    }
    
    private Rect SizeOf(Texture texture)
    {
        return new Rect() { width = texture.width, height = texture.height };
    }
}
