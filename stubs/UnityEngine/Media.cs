// Stand-in for the Unity engine: cameras, renderers, sound and particles that keep their state
// but draw and play nothing; TextMeshPro's text component.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float fieldOfView = 60;

        // A perspective view on a 16:9 screen: (0, 0) is the bottom left of the camera's rect,
        // (1, 1) the top right, z the distance in front.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = p.z * Mathf.Tan(fieldOfView / 2 * Mathf.Deg2Rad), aspect = 16f / 9 * rect.width / rect.height;
            return new Vector3(0.5f + p.x / (2 * h * aspect), 0.5f + p.y / (2 * h), p.z);
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public Bounds bounds => Bounds.Around(transform, Vector3.zero, Vector3.one);
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float end = -1;

        public bool isPlaying => loop && end >= 0 || Time.unscaledTime < end;

        public void Play()
        {
            if (clip != null) end = Time.unscaledTime + clip.length;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) end = System.Math.Max(end, Time.unscaledTime + oneShot.length);
        }

        public void Stop() => end = -1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Stop() => isPlaying = false;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}
