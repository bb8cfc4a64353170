/*
 * Stores, as a Unity asset, an array of ten entries, each pairing a texture with its texture size
 * and GUI size.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class DigitGui : ScriptableObject
{
    /// <summary>
    /// Marked serializable so Unity saves the entries inside the asset and shows them in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class DigitData
    {
        public Texture2D Texture;
        public float TextureWidth;
        public float TextureHeight;
        public float GuiWidth;
        public float GuiHeight;
    }

    public DigitData[] Data = new DigitData[10];
}
