// A plain stand-in for the Unity engine, with no drawing: renderers, animators, the camera and the UI keep their values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public bool flipX;
        public Sprite sprite;
    }

    // No state machine: the parameters are kept so that they can be read back
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
        }

        public void SetFloat(string name, float value)
        {
            _parameters[name] = value;
        }

        public bool GetBool(string name) => _parameters.TryGetValue(name, out object value) && value is true;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    // Nothing to draw on
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }
}
