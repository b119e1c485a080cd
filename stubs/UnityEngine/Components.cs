// Stand-in for the Unity engine: the built-in components and assets the scripts in src/ use.
// No physics engine, renderer or audio device runs here: these only hold what the scripts set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A box; bounds are its world box, leaving rotation out of the extents.
    public class Collider : Component
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 extents = Vector3.Scale(scale, size) / 2;
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(scale, center),
                    new Vector3(System.Math.Abs(extents.x), System.Math.Abs(extents.y), System.Math.Abs(extents.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => flags[name] = value;
        public bool GetBool(string name) => flags.TryGetValue(name, out bool value) && value;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Host.sounds.Add(clip?.name);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Host.sounds.Add(clip?.name);
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class GUISkin : Object { }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class MeshRenderer : Component { }

    public class TextMesh : Component
    {
        public string text;
    }

    // Projects along the camera's view: one unit is 50 pixels, the view's centre the screen's.
    public class Camera : Behaviour
    {
        public static Camera main =>
            GameObject.all.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c is not null);

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 d = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return new Vector3(Screen.width / 2 + d.x * 50, Screen.height / 2 + d.y * 50, d.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
