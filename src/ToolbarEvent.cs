/// <summary>
/// A toolbar event
/// </summary>
public delegate void ToolbarEvent(EvtToolbar sender, int selected);
