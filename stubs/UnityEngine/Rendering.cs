// Stand-in for UnityEngine rendering types (Unity engine): camera, renderers, meshes, materials, textures, Gizmos, GUI, Screen; values only, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode { Depth = 1 }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public DepthTextureMode depthTextureMode;
        float? aspectSet;
        /// <summary>Screen width over height unless set.</summary>
        public float aspect { get => aspectSet ?? (float)Screen.width / Screen.height; set => aspectSet = value; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>
    /// GUI.Label records what it draws: Labels holds the texts drawn in the current frame
    /// (Time.frameCount), in drawing order, and is empty in a frame that drew none.
    /// </summary>
    public static class GUI
    {
        public static int depth;
        static readonly List<string> drawn = new List<string>();
        static int drawnFrame = -1;

        public static List<string> Labels
        {
            get
            {
                if (drawnFrame != Time.frameCount) { drawn.Clear(); drawnFrame = Time.frameCount; }
                return drawn;
            }
        }

        public static void Label(Rect position, string text, GUIStyle style) => Labels.Add(text);

        internal static void ResetForNewWorld() { drawn.Clear(); drawnFrame = -1; depth = 0; }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }
}
