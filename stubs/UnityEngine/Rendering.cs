// Stand-in for the Unity engine: renderers, textures, cameras, animators and the immediate-mode GUI,
// kept as plain records with no drawing. No part of the game.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; name = ""; }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        /// <summary>
        /// Apply does nothing here, whereas in Unity it uploads the set pixels to the graphics
        /// card.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class GUIElement : Behaviour { }

    public class GUIText : GUIElement
    {
        public string text = "";
        public int fontSize;
        public Material material = new Material();
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class Camera : Behaviour
    {
        // Orthographic, one world unit a pixel, centred on the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, c.z + p.z);
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public struct AnimationInfo
    {
        public AnimationClip clip;
    }

    /// <summary>Plays its clips in order while enabled and holds the last one.</summary>
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        internal float playTime;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }

        /// <summary>
        /// layerIndex is ignored, so every layer reads the same single sequence of clips.
        /// </summary>
        public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
        {
            float t = playTime;
            foreach (AnimationClip c in clips)
            {
                if (t < c.length || c == clips.Last()) return new[] { new AnimationInfo { clip = c } };
                t -= c.length;
            }
            return new AnimationInfo[0];
        }
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(),
            active = new GUIStyleState(), focused = new GUIStyleState();
        public GUIStyle() { }
        /// <summary>
        /// Only the name and the four background textures are copied, whereas Unity's copy
        /// constructor copies every property of the style.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            normal.background = other.normal.background;
            hover.background = other.hover.background;
            active.background = other.active.background;
            focused.background = other.focused.background;
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle { name = "button" };
        public GUIStyle box = new GUIStyle { name = "box" };
        public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
    }

    /// <summary>One call of the frame's GUI, kept for the host to list.</summary>
    public class GUICall
    {
        public string kind, text;
        public Rect rect;
        public float value;
        public override string ToString()
        {
            return kind + " " + rect + (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\"") + (kind == "Slider" ? " " + value.ToString("0.00") : "");
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static GUISkin skin = new GUISkin();
        internal static readonly List<GUICall> calls = new List<GUICall>();

        static void Record(string kind, Rect r, string text, float value = 0)
        {
            calls.Add(new GUICall { kind = kind, rect = r, text = text, value = value });
        }

        static bool ClickedIn(Rect r)
        {
            Vector3 m = Input.mousePosition;
            return Input.mouseDown && r.Contains(new Vector2(m.x, Screen.height - m.y));
        }

        public static void Label(Rect position, string text) { Record("Label", position, text); }
        public static void Box(Rect position, string text) { Record("Box", position, text); }
        /// <summary>
        /// The style is dropped and the call is recorded as a plain box, whereas Unity draws it
        /// with that style, and the Button and DrawTexture overloads below drop their extra
        /// arguments the same way.
        /// </summary>
        public static void Box(Rect position, string text, GUIStyle style) { Box(position, text); }
        public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, image == null ? "" : image.name); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            DrawTexture(position, image);
        }

        public static bool Button(Rect position, string text) { Record("Button", position, text); return ClickedIn(position); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (ClickedIn(position))
                value = leftValue + (Input.mousePosition.x - position.x) / position.width * (rightValue - leftValue);
            Record("Slider", position, "", value);
            return value;
        }
    }
}
