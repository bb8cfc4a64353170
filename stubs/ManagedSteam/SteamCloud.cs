// Stand-in for the ManagedSteam wrapper of the Steam client (SteamCloud): without a running Steam
// client there is no cloud storage, so every call fails. See README.
using System;

namespace ManagedSteam
{
    /// <summary>Steam's per-user file storage.</summary>
    public sealed class SteamCloud
    {
        SteamCloud()
        {
        }

        static Exception NotRunning()
        {
            return new InvalidOperationException("Steam Cloud is not available: the Steam client is not running.");
        }

        public bool FileExists(string fileName)
        {
            throw NotRunning();
        }

        public byte[] ReadAllBytes(string fileName)
        {
            throw NotRunning();
        }

        public void WriteAllBytes(string fileName, byte[] data)
        {
            throw NotRunning();
        }
    }
}
