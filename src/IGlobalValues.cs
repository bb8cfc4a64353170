/*
 * Read-only flags telling whether Steam is in use and whether this is a demo.
 */
using ManagedSteam;

public interface IGlobalValues
{
    bool UsingSteam { get;  }
    bool IsDemo { get;}
}
