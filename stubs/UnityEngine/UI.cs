// Stand-in for Unity's UI (UnityEngine.UI): the fields of Text, Image, Button and Slider that src/
// reads and writes. Nothing is drawn; the host taps buttons by calling their handlers.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

// Unity's social platforms: src/ only names the namespace.
namespace UnityEngine.SocialPlatforms { }
