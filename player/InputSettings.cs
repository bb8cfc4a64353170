using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    /// <summary>The virtual buttons and axes the game reads: the plain form of Unity's InputManager asset.</summary>
    public static class InputSettings
    {
        public static List<InputSetting> Table()
        {
            return new List<InputSetting>
            {
                new InputSetting("MenuAccept", KeyCode.Return, KeyCode.KeypadEnter),
                new InputSetting("MenuAccept", KeyCode.JoystickButton0),
                new InputSetting("MenuCancel", KeyCode.Escape, KeyCode.Backspace),
                new InputSetting("MenuCancel", KeyCode.JoystickButton1),
                new InputSetting("MenuUp", KeyCode.UpArrow),
                new InputSetting("MenuDown", KeyCode.DownArrow),
                new InputSetting("Pause", KeyCode.Escape, KeyCode.P),
                new InputSetting("Pause", KeyCode.JoystickButton7),
                new InputSetting("PauseMenuRestart", KeyCode.F5),
                new InputSetting("Reset", KeyCode.R),
                new InputSetting("Reset", KeyCode.JoystickButton3),
                new InputSetting("EnterShipBuilder", KeyCode.E),
                new InputSetting("EnterShipBuilder", KeyCode.JoystickButton2),
                new InputSetting("SkipLevelIntroText", KeyCode.Space, KeyCode.Return),
                new InputSetting("BindingRemove", KeyCode.Delete),
                new InputSetting("BindingCancel", KeyCode.Escape),
            };
        }
    }
}
