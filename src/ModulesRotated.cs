using System.Collections.Generic;

/// <summary>
/// Called when modules got rotated
/// </summary>
/// <param name="modules"></param>
public delegate void ModulesRotated(List<ShipModuleSB> modules);
