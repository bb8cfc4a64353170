/// <summary>
/// Named integer priorities: Cursor is the smallest int, TooltipRender the next one up.
/// </summary>
public enum GUIUpdateOrder
{
	Cursor = int.MinValue,
	TooltipRender = Cursor + 1,
	WidgetManager = 10,
}
