using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The key binding of a ship module: a primary (index 0) and an alternative
/// (index 1) binding, each a keyboard key, a gamepad button or a direction of
/// a gamepad axis.
/// </summary>
[Serializable]
public class KeyBinding {
	/// <summary>
	/// One binding: a key or gamepad button, or an input manager axis and its direction.
	/// </summary>
	[Serializable]
	struct Binding {
		public KeyCode Key;
		public string Axis;
		public bool PositiveAxis;

		public Binding(KeyCode key, string axis, bool positiveAxis) {
			Key = key;
			Axis = axis;
			PositiveAxis = positiveAxis;
		}

		public bool IsAxis {
			get { return !string.IsNullOrEmpty(Axis); }
		}

		public bool Equals(Binding other) {
			return Key == other.Key && (Axis ?? string.Empty) == (other.Axis ?? string.Empty)
				&& PositiveAxis == other.PositiveAxis;
		}
	}

	/// <summary>
	/// How far an axis must be pushed to be captured or to count as down.
	/// </summary>
	const float AxisThreshold = 0.5f;

	/// <summary>
	/// The input manager axes of the gamepad that can be bound, in the order of
	/// KeyboardGamepadNames.AxisNames.
	/// </summary>
	public static string[] ValidAxes = new string[] {
		"GamepadLeftStickX", "GamepadLeftStickY", "GamepadTriggers",
		"GamepadRightStickX", "GamepadRightStickY", "GamepadDPadX", "GamepadDPadY"
	};

	/// <summary>
	/// The gamepad buttons that can be bound, in the order of KeyboardGamepadNames.GamepadNames.
	/// </summary>
	public static KeyCode[] GamepadKeys = new KeyCode[] {
		KeyCode.JoystickButton0, KeyCode.JoystickButton1, KeyCode.JoystickButton2, KeyCode.JoystickButton3,
		KeyCode.JoystickButton4, KeyCode.JoystickButton5, KeyCode.JoystickButton6, KeyCode.JoystickButton7,
		KeyCode.JoystickButton8, KeyCode.JoystickButton9
	};

	/// <summary>
	/// Every key and gamepad button that can be bound (the ones KeyboardGamepadNames can name).
	/// </summary>
	static readonly KeyCode[] bindableKeys = CreateBindableKeys();

	/// <summary>
	/// A key binding without any binding.
	/// </summary>
	public static readonly KeyBinding None = new KeyBinding();

	Binding[] bindings = new Binding[2];

	/// <summary>
	/// True if the primary or the alternative binding is set.
	/// </summary>
	public bool HaveBinding {
		get { return IsInitialized(0) || IsInitialized(1); }
	}

	static KeyCode[] CreateBindableKeys() {
		List<KeyCode> keys = new List<KeyCode>();
		for(KeyCode key = KeyCode.A; key <= KeyCode.Z; key++) {
			keys.Add(key);
		}
		for(KeyCode key = KeyCode.Alpha0; key <= KeyCode.Alpha9; key++) {
			keys.Add(key);
		}
		for(KeyCode key = KeyCode.Keypad0; key <= KeyCode.Keypad9; key++) {
			keys.Add(key);
		}
		keys.AddRange(new KeyCode[] {
			KeyCode.KeypadDivide, KeyCode.KeypadMultiply, KeyCode.KeypadMinus, KeyCode.KeypadPlus, KeyCode.KeypadPeriod,
			KeyCode.Space, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow
		});
		keys.AddRange(GamepadKeys);
		return keys.ToArray();
	}

	/// <summary>
	/// Captures the key, gamepad button or axis direction pressed this frame as
	/// the primary binding of a new key binding.
	/// </summary>
	/// <returns><c>true</c> if something bindable was pressed.</returns>
	public static bool FromCurrentKey(out KeyBinding key) {
		key = null;
		foreach(KeyCode keyCode in bindableKeys) {
			if(Input.GetKeyDown(keyCode)) {
				key = new KeyBinding();
				key.bindings[0] = new Binding(keyCode, string.Empty, false);
				return true;
			}
		}
		foreach(string axis in ValidAxes) {
			float value = Input.GetAxis(axis);
			if(Mathf.Abs(value) >= AxisThreshold) {
				key = new KeyBinding();
				key.bindings[0] = new Binding(KeyCode.None, axis, value > 0f);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Converts the string binding of the V1 ship file (a Unity input key name
	/// like "a", "1", "[1]", "[+]", "space", "up" or "joystick button 0") to a key binding.
	/// An empty or unknown name gives a key binding without binding.
	/// </summary>
	public static KeyBinding ConvertFromOldBinding(string oldBinding) {
		KeyBinding binding = new KeyBinding();
		foreach(KeyCode key in bindableKeys) {
			if(string.Equals(OldKeyName(key), oldBinding, StringComparison.OrdinalIgnoreCase)) {
				binding.bindings[0] = new Binding(key, string.Empty, false);
				break;
			}
		}
		return binding;
	}

	/// <summary>
	/// The Unity input key name of a bindable key, as the old string bindings stored it.
	/// </summary>
	static string OldKeyName(KeyCode key) {
		switch(key) {
			case KeyCode.Space: return "space";
			case KeyCode.UpArrow: return "up";
			case KeyCode.DownArrow: return "down";
			case KeyCode.LeftArrow: return "left";
			case KeyCode.RightArrow: return "right";
			case KeyCode.KeypadDivide: return "[/]";
			case KeyCode.KeypadMultiply: return "[*]";
			case KeyCode.KeypadMinus: return "[-]";
			case KeyCode.KeypadPlus: return "[+]";
			case KeyCode.KeypadPeriod: return "[.]";
		}
		if(key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9) {
			return "[" + (key - KeyCode.Keypad0) + "]";
		}
		if(key >= KeyCode.JoystickButton0 && key <= KeyCode.JoystickButton19) {
			return "joystick button " + (key - KeyCode.JoystickButton0);
		}
		// letters and digits: the key code is the lowercase character
		return ((char) key).ToString();
	}

	/// <summary>
	/// Reads a key binding written by <see cref="Save"/>.
	/// </summary>
	public static KeyBinding Load(BinaryReader reader) {
		KeyBinding binding = new KeyBinding();
		for(int i = 0; i < binding.bindings.Length; i++) {
			binding.bindings[i] = new Binding((KeyCode) reader.ReadInt32(), reader.ReadString(), reader.ReadBoolean());
		}
		return binding;
	}

	/// <summary>
	/// Writes both bindings: per binding the key code (int), the axis name (string, empty
	/// if none) and whether it is the positive axis direction (bool).
	/// </summary>
	public void Save(BinaryWriter writer) {
		foreach(Binding binding in bindings) {
			writer.Write((int) binding.Key);
			writer.Write(binding.Axis ?? string.Empty);
			writer.Write(binding.PositiveAxis);
		}
	}

	/// <summary>
	/// True if both key bindings have the same bindings.
	/// </summary>
	public static bool BindingEquals(KeyBinding a, KeyBinding b) {
		if(a == null || b == null) {
			return a == b;
		}
		return a.bindings[0].Equals(b.bindings[0]) && a.bindings[1].Equals(b.bindings[1]);
	}

	public KeyBinding Clone() {
		KeyBinding clone = new KeyBinding();
		clone.bindings = (Binding[]) bindings.Clone();
		return clone;
	}

	/// <summary>
	/// True while the primary or the alternative binding is held down.
	/// </summary>
	public bool IsDown() {
		return GetValue(0) >= AxisThreshold || GetValue(1) >= AxisThreshold;
	}

	/// <summary>
	/// How far the binding is pressed, from 0 to 1: 1 for a held key or button, the
	/// axis value in the binding's direction for an axis.
	/// </summary>
	public float GetValue(int bindingIndex) {
		Binding binding = bindings[bindingIndex];
		if(binding.IsAxis) {
			float value = Input.GetAxis(binding.Axis);
			return Mathf.Max(0f, binding.PositiveAxis ? value : -value);
		}
		if(binding.Key != KeyCode.None && Input.GetKey(binding.Key)) {
			return 1f;
		}
		return 0f;
	}

	/// <summary>
	/// Sets the binding to the key, gamepad button or axis pressed this frame, if any.
	/// </summary>
	public void ChangeBinding(int bindingIndex) {
		KeyBinding current;
		if(FromCurrentKey(out current)) {
			bindings[bindingIndex] = current.bindings[0];
		}
	}

	/// <summary>
	/// Swaps the primary and the alternative binding.
	/// </summary>
	public void SwapBindings() {
		Binding primary = bindings[0];
		bindings[0] = bindings[1];
		bindings[1] = primary;
	}

	public void ClearBinding(int bindingIndex) {
		bindings[bindingIndex] = new Binding();
	}

	public bool IsInitialized(int bindingIndex) {
		return bindings[bindingIndex].Key != KeyCode.None || bindings[bindingIndex].IsAxis;
	}

	public bool IsKeyboardBinding(int bindingIndex) {
		return bindings[bindingIndex].Key != KeyCode.None && !IsGamepadButtonBinding(bindingIndex);
	}

	public bool IsGamepadButtonBinding(int bindingIndex) {
		return Array.IndexOf(GamepadKeys, bindings[bindingIndex].Key) >= 0;
	}

	public bool IsAxisBinding(int bindingIndex) {
		return bindings[bindingIndex].IsAxis;
	}

	public bool IsPositiveAxis(int bindingIndex) {
		return bindings[bindingIndex].PositiveAxis;
	}

	public BindingType GetBindingType(int bindingIndex) {
		if(IsKeyboardBinding(bindingIndex)) {
			return BindingType.Keyboard;
		}
		if(IsGamepadButtonBinding(bindingIndex) || IsAxisBinding(bindingIndex)) {
			return BindingType.Gamepad;
		}
		return BindingType.None;
	}

	public KeyCode GetKeyCode(int bindingIndex) {
		return bindings[bindingIndex].Key;
	}

	public string GetAxis(int bindingIndex) {
		return bindings[bindingIndex].Axis;
	}
}
