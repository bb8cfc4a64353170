using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps key bindings to display names. The lookup tables are built in OnEnable, and GetName needs
/// them.
/// </summary>
public class KeyboardGamepadNames : ScriptableObject {
	[Serializable]
	public class AxisModifier {
		public string Positive;
		public string Negative;
	}

	public string[] AxisNames;
	public AxisModifier[] AxisModifiers;
	public string[] GamepadNames;

	public string KeypadDivide = "Keypad /";
	public string KeypadMultiply = "Keypad *";
	public string KeypadMinus = "Keypad -";
	public string KeypadPlus = "Keypad +";
	public string KeypadPeriod = "Keypad ,";
	public string Space = "Space";
	public string Up = "Up";
	public string Down = "Down";
	public string Left = "Left";
	public string Right = "Right";

	public string[] KeypadNumbers = new string[] {
		"Keypad 0", "Keypad 1", "Keypad 2", "Keypad 3", "Keypad 4", "Keypad 5", "Keypad 6", "Keypad 7", "Keypad 8", "Keypad 9"
	};

	Dictionary<string, AxisInfo> axisMap;
	Dictionary<KeyCode, string> keyMap;

	class AxisInfo {
		public string AxisName;
		public AxisModifier Modifier;

		public AxisInfo(string axisName, AxisModifier modifier) {
			this.AxisName = axisName;
			this.Modifier = modifier;
		}
	}

	void OnEnable() {
		if(AxisNames == null) {
			Debug.LogError("AxisNames is null.");
			return;
		}
		if(KeypadNumbers == null) {
			Debug.LogError("KeypadNumbers is null.");
			return;
		}
		if(GamepadNames == null) {
			Debug.LogError("GamepadNames is null.");
			return;
		}

		// Every check here must pass before the tables are built. An early return leaves axisMap
		// and keyMap null, so later lookups fail.
		if(AxisNames.Length != KeyBinding.ValidAxes.Length) {
			Debug.LogError("Invalid number of axis names");
			return;
		}
		if(KeypadNumbers.Length != 10) {
			Debug.LogError("Invalid number of keypad number names");
			return;
		}
		if(GamepadNames.Length != KeyBinding.GamepadKeys.Length) {
			Debug.LogError("Invalid number of gamepad names");
			return;
		}
		
		// create lookup tables
		axisMap = new Dictionary<string, AxisInfo>(AxisNames.Length);
		for(int i = 0; i < AxisNames.Length; i++) {
			// AxisModifiers is read with the same index, so it needs at least AxisNames.Length
			// entries. Entry i names the axis KeyBinding.ValidAxes[i].
			AxisInfo axisInfo = new AxisInfo(AxisNames[i], AxisModifiers[i]);
			axisMap[KeyBinding.ValidAxes[i]] = axisInfo;
		}

		keyMap = new Dictionary<KeyCode, string>();
		// An unbound key (None) shows as an empty string.
		keyMap[KeyCode.None] = string.Empty;

		keyMap[KeyCode.KeypadDivide] = KeypadDivide;
		keyMap[KeyCode.KeypadMultiply] = KeypadMultiply;
		keyMap[KeyCode.KeypadMinus] = KeypadMinus;
		keyMap[KeyCode.KeypadPlus] = KeypadPlus;
		keyMap[KeyCode.KeypadPeriod] = KeypadPeriod;

		keyMap[KeyCode.Space] = Space;
		keyMap[KeyCode.UpArrow] = Up;
		keyMap[KeyCode.DownArrow] = Down;
		keyMap[KeyCode.LeftArrow] = Left;
		keyMap[KeyCode.RightArrow] = Right;
		for(int i = 0; i < KeypadNumbers.Length; i++) {
			// Relies on Keypad0 to Keypad9 being consecutive in KeyCode; for example i = 3 stores
			// the name for Keypad3.
			keyMap[KeyCode.Keypad0 + i] = KeypadNumbers[i];
		}
	}

	// note: this method will spew a lot of allocations, but longevity is super-short,
	// so this shouldn't cause GC pauses.
	/// <summary>
	/// Creates a user readable name from the given keyBinding.
	/// </summary>
	/// <returns>The user readable name.</returns>
	/// <param name="keyBinding">The active key binding.</param>
	public string GetPrimaryName(KeyBinding keyBinding) {
		return GetName(keyBinding, 0);
	}

	/// <summary>
	/// Creates a user readable name from the given keyBinding.
	/// </summary>
	/// <returns>The user readable name.</returns>
	/// <param name="keyBinding">The active key binding.</param>
	public string GetAlternateName(KeyBinding keyBinding) {
		return GetName(keyBinding, 1);
	}

	/// <summary>
	/// bindingIndex 0 is the primary binding and 1 the alternate. An uninitialized binding yields
	/// an empty string.
	/// </summary>
	public string GetName(KeyBinding keyBinding, int bindingIndex) {
		if(keyBinding == null) {
			throw new ArgumentNullException("keyBinding", "keyBinding is null.");
		}

		if(!keyBinding.IsInitialized(bindingIndex)) {
			return string.Empty;
		}

		if(keyBinding.IsGamepadButtonBinding(bindingIndex)) {
			// The offset from JoystickButton0 is the index, so JoystickButton3 reads
			// GamepadNames[3]. The array order must follow the button numbers.
			int arrayIndex = (int) keyBinding.GetKeyCode(bindingIndex) - (int) KeyCode.JoystickButton0;
			return GamepadNames[arrayIndex];
		}
		
		
		if(keyBinding.IsAxisBinding(bindingIndex)) {
			AxisInfo axisInfo = axisMap[keyBinding.GetAxis(bindingIndex)];
			string axisModifier = keyBinding.IsPositiveAxis(bindingIndex) ? axisInfo.Modifier.Positive : axisInfo.Modifier.Negative;
			// AxisName is a format string. Its {0} receives the Positive or Negative modifier
			// text.
			return string.Format(axisInfo.AxisName, axisModifier);
		}
		
		KeyCode keyCode = keyBinding.GetKeyCode(bindingIndex);
		if(keyCode >= KeyCode.A && keyCode <= KeyCode.Z) {
			// special handling for letters, because only the lowercase letters are in the enum
			char letter = (char) ('A' + ((int) keyCode - (int)KeyCode.A));
			return letter.ToString();
		}

		if(keyCode >= KeyCode.Alpha0 && keyCode <= KeyCode.Alpha9) {
			// for the same reason, we have to add special handling for numbers outside the key pad
			char number = (char) ('0' + ((int) keyCode - (int) KeyCode.Alpha0));
			return number.ToString();
		}

		// return the look-up
		return keyMap[keyCode];
	}
}
