// Part of the Unity engine stand-in: GL immediate-mode drawing (records the vertices) and Material.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GL
    {
        public const int TRIANGLES = 4;
        public const int LINES = 1;
        public const int QUADS = 7;

        /// <summary>Every vertex given between Begin and End in the last frame drawn, with the colour current at the time.</summary>
        public static readonly List<(Color color, Vector3 vertex)> Recorded = new List<(Color, Vector3)>();

        static bool drawing;
        static Color current = UnityEngine.Color.white;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { drawing = true; }
        public static void End() { drawing = false; }
        public static void Color(Color c) { current = c; }

        public static void Vertex3(float x, float y, float z)
        {
            if (drawing) Recorded.Add((current, new Vector3(x, y, z)));
        }
    }

    public class Material : Object
    {
        public Material(string contents) { }

        public bool SetPass(int pass) { return true; }
    }
}
