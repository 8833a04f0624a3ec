// Plain stand-in for the engine's built-in components and assets: renderers, text, camera, sound,
// animation. What a device would show or play is printed instead.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RuntimeAnimatorController : Object { }

    public class TextAsset : Object
    {
        public string text = "";
    }

    /// <summary>A sprite's size in world units at scale 1.</summary>
    public class Sprite : Object
    {
        public Vector2 size = Vector2.one;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> m_scale = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> m_offset = new Dictionary<string, Vector2>();

        public void SetTextureScale(string name, Vector2 scale) { m_scale[name] = scale; }
        public void SetTextureOffset(string name, Vector2 offset) { m_offset[name] = offset; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return m_scale.TryGetValue(name, out v) ? v : Vector2.one; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return m_offset.TryGetValue(name, out v) ? v : Vector2.zero; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial = new Material();

        /// <summary>A unit square at the object's position, scaled with it.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                Vector2 size = sprite != null ? sprite.size : Vector2.one;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y, 0));
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    /// <summary>
    /// Orthographic: orthographicSize is half the height in world units that fills the screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 10f;

        /// <summary>
        /// Always true in this stub, whereas Unity's camera reports whether it is actually set to
        /// orthographic projection.
        /// </summary>
        public bool isOrthoGraphic { get { return true; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                        return cam;
                }
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * HalfWidth,
                               c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1f) * 0.5f * Screen.width,
                               ((p.y - c.y) / orthographicSize + 1f) * 0.5f * Screen.height, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds of game time that one pass of the clip lasts.</summary>
        public float length = 0.5f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        float m_playEnd = -1f;

        public bool isPlaying { get { return m_playEnd >= 0f && (loop || Time.time < m_playEnd); } }

        public void Play()
        {
            if (!enabled || clip == null)
                return;
            Engine.Print("sound: " + clip.name);
            m_playEnd = Time.time + clip.length;
        }

        public void Stop() { m_playEnd = -1f; }

        public void PlayOneShot(AudioClip one)
        {
            if (enabled && one != null)
                Engine.Print("sound: " + one.name);
        }

        public static void PlayClipAtPoint(AudioClip one, Vector3 position)
        {
            if (one != null)
                Engine.Print("sound: " + one.name);
        }
    }

    /// <summary>Every clip lasts clipLength seconds of game time.</summary>
    public class Animation : Behaviour
    {
        public float clipLength = 0.3f;
        float m_playEnd = -1f;

        public bool isPlaying { get { return Time.time < m_playEnd; } }

        public bool Play() { return Play("default"); }

        /// <summary>
        /// The clip name is ignored and the result is always true in this stub; Unity returns false
        /// when the object has no clip that can be played.
        /// </summary>
        public bool Play(string clipName)
        {
            m_playEnd = Time.time + clipLength;
            return true;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Keeps the state it was told to play.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        string m_state = "";

        public void Play(string stateName) { m_state = stateName; }

        /// <summary>
        /// The layer index is ignored in this stub, and the state reported is simply the last name
        /// given to Play; Unity reports the state of the given layer as the animator runs it.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = m_state }; }
    }
}
