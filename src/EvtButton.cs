/// <summary>
/// A button event
/// </summary>
public delegate void ButtonEvent(IEvtWidget sender);
