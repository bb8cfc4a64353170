/// <summary>
/// Toggle event
/// </summary>
public delegate void ToggleEvent(IEvtWidget sender, bool value);
