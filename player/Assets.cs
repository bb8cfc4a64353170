using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>What Resources.Load asks for, registered in its plainest working form.</summary>
    public static class Assets
    {
        public static void Register()
        {
            Engine.RegisterResource("GlobalValues", DemoEdition);
            DialogAssets.Register();
            BuilderAssets.Register();
            ShipAssets.Register();
            AdventureAssets.Register();
            VRAssets.Register();
        }

        /// <summary>The GlobalValues asset: the Player ships the demo edition, without Steam.</summary>
        static Object DemoEdition()
        {
            GlobalValues values = new GlobalValues();
            SetSerialized(values, "isDemo", true);
            SetSerialized(values, "usingSteam", false);
            return values;
        }

        /// <summary>Sets a private serialized field, as the Unity inspector does.</summary>
        public static void SetSerialized(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
