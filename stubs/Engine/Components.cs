// Stand-in for Unity's built-in components and assets (audio, colliders, renderers, particles,
// camera, textures, sprites): they keep their state; nothing is drawn, heard or simulated.
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Material : Object { }
    public class TextAsset : Object { public string text; }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        internal byte[] data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Keeps the bytes; a PNG's width and height are read from its header.</summary>
        internal void Load(byte[] bytes)
        {
            data = bytes;
            if (bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Only the clip is recorded in lastOneShot and volumeScale is ignored in this stub, unlike
        /// Unity, which plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { lastOneShot = clip; }
        /// <summary>
        /// The body is empty in this stub, unlike Unity, which creates a temporary audio source at
        /// position, plays the clip and destroys it afterwards.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider { }
    public class BoxCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, freezeRotation;
    }

    public class Animator : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop(bool withChildren = true) { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
}
