// Stand-in for the ManagedSteam wrapper of the Steam client (SteamAPI): the Steam client is not
// running here, so initializing fails the way a missing client does; nothing is faked as success. See README.
using System;

namespace ManagedSteam
{
    /// <summary>Entry point of the Steam client library.</summary>
    public static class SteamAPI
    {
        static SteamCloud cloud;

        /// <summary>Connects to the running Steam client; there is none.</summary>
        public static void Initialize()
        {
            cloud = null;
            throw new InvalidOperationException("SteamAPI could not be initialized: the Steam client is not running.");
        }

        public static SteamCloud GetCloud()
        {
            if (cloud == null)
            {
                throw new InvalidOperationException("SteamAPI is not initialized.");
            }
            return cloud;
        }
    }
}
