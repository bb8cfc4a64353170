/// <summary>
/// A module got selected
/// </summary>
public delegate void ModuleSelected(string moduleName);
