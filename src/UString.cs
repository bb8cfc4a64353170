using System;

/// <summary>
/// A string for the GUI data assets, convertible to and from string.
/// </summary>
[Serializable]
public class UString
{
    public string Value;

    public static implicit operator string(UString source)
    {
        return source == null ? null : source.Value;
    }

    public static implicit operator UString(string source)
    {
        return new UString { Value = source };
    }

    public override string ToString()
    {
        return Value;
    }
}
