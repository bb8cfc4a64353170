/// <summary>
/// Property change event
/// </summary>
/// <remarks>
/// The sender is the object, that has changed it's position
/// </remarks>
/// <typeparam name="T">The property type</typeparam>
public delegate void PropertyChangeEvent<T>(IEvtWidget sender, T property);
