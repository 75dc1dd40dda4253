// Stand-in for the engine's renderer, audio, animation and UI: they keep what is set; nothing is drawn or heard.
namespace UnityEngine
{
    public abstract class PlayableComponent : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : PlayableComponent
    {
    }

    public class Animation : PlayableComponent
    {
    }

    public class Texture : Object
    {
    }

    // The scripts set only the main texture's offset ("_MainTex") and the main colour ("_Color").
    public class Material
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Color color;

        public void SetTextureOffset(string name, Vector2 value) => mainTextureOffset = value;
        public void SetColor(string name, Color value) => color = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class HideInInspector : System.Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // Nothing here is called; the type lets the scripts' using compile.
    public static class SceneManager
    {
    }
}
