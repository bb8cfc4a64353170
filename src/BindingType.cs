/// <summary>
/// Input binding kinds: none, keyboard or gamepad, stored as 0, 1 and 2.
/// </summary>
public enum BindingType
{
	None = 0,
	Keyboard = 1,
	Gamepad = 2,
}
