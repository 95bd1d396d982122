// Stand-in for the Unity engine, which can't be had here: what stands for the renderer, the sound
// device, the particles and the screen's text. It holds what is drawn and logs what is heard or seen.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public ShadowCastingMode shadowCastingMode;
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object { }

    public static class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("Sound " + clip.name + " at " + position);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Particles play at " + transform.position);
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("Particles stop at " + transform.position);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
