using System;

/// <summary>
/// The name and description of a VR mission in one language.
/// </summary>
[Serializable]
public class VRLevelNameDescription
{
    public UString DisplayName;
    public UString Description;
}
