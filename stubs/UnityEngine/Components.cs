// Stand-in for Unity's SpriteRenderer, Camera, AudioSource and UI Text: there is no renderer,
// screen or audio device here, so they keep their values and AudioSource writes what played.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f);
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
                return camera == null ? null : camera.GetComponent<Camera>();
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
            Debug.Log("Sound: " + gameObject.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public int fontSize;
    }
}
