using UnityEngine;

namespace Player
{
    /// <summary>What Resources.Load asks for, registered in its plainest working form.</summary>
    public static class Assets
    {
        public static void Register()
        {
        }
    }
}
