/*
 * The faces the tiles and dice show. There is no art: each face is a blank placeholder texture
 * named after what it shows (a tile's value, its back, a die's points), so the screen dump names it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LTClient
{
    public static class MjFace
    {
        public const string Back = "pai_back";
        private static Dictionary<string, Texture> faces = new Dictionary<string, Texture>();

        /// <summary>The face of a tile value, e.g. "pai_23".</summary>
        public static string Name(byte val)
        {
            return "pai_" + val;
        }

        /// <summary>The points of a die, e.g. "saizi_5".</summary>
        public static string Saizi(byte val)
        {
            return "saizi_" + val;
        }

        public static Texture Get(string name)
        {
            Texture tex;
            if (!faces.TryGetValue(name, out tex))
            {
                tex = new Texture2D(1, 1);
                tex.name = name;
                faces[name] = tex;
            }
            return tex;
        }
    }
}
