// Engine stand-in (not Unity): renderers, materials, text meshes, animators, audio, particles,
// GUI (state only, nothing is drawn), the orthographic Camera, colliders and Physics.Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates engine components as plain state: playback calls only set flags, and
    /// Physics.Raycast tries every enabled collider on active objects whose layer bit is in the
    /// mask, keeping the nearest hit within maxDistance. Only BoxCollider overrides Hit, so
    /// colliders of other kinds are never hit.
    /// </summary>
    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture
    {
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        /// <summary>
        /// Frees nothing in this stub, unlike Unity, which releases the texture's GPU memory.
        /// </summary>
        public void Release() { }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min { get { return center - size * 0.5f; } }
        public Vector3 max { get { return center + size * 0.5f; } }
    }
    public class Sprite : Object { }
    public class AudioClip : Object { public float length = 1f; }

    [Serializable]
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material sharedMat;
        [NonSerialized] Material ownMat;
        // Like Unity, reading .material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (ownMat == null) ownMat = sharedMat == null ? new Material() : new Material(sharedMat);
                return ownMat;
            }
            set { ownMat = value; sharedMat = value; }
        }
        public Material sharedMaterial { get { return ownMat ?? sharedMat; } set { sharedMat = value; ownMat = null; } }
        // A unit quad scaled by the transform; a text is 0.1 wide per character.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                TextMesh text = GetComponent<TextMesh>();
                Vector3 centre = transform.position;
                if (text != null) { s.x *= text.text.Length * 0.1f; centre.x += s.x * 0.5f; }
                return new Bounds(centre, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimatorCullingMode cullingMode;
        /// <summary>What it was last told to play (state only).</summary>
        public string playing;
        public void Play(string state) { playing = state; }
        /// <summary>
        /// The layer and start time are ignored in this stub, unlike Unity, which starts the state
        /// at the given normalized time on that layer.
        /// </summary>
        public void Play(string state, int layer, float normalizedTime) { playing = state; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float time;
        [NonSerialized] public bool isPlaying;
        [NonSerialized] public AudioClip lastOneShot;
        /// <summary>
        /// isPlaying stays true until Stop in this stub, unlike Unity, where it turns false when a
        /// clip that does not loop reaches its end.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Plays nothing in this stub and ignores volumeScale, unlike Unity; the clip is only
        /// recorded in lastOneShot.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
    }
    public class AudioListener : Behaviour { public static float volume = 1f; }

    public class ParticleSystem : Component
    {
        [NonSerialized] public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which removes the particles already alive.
        /// </summary>
        public void Clear() { }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
    }

    // An axis-aligned box in the object's space (rotation is not applied).
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (half[i] == 0) return false;
                float lo = c[i] - Math.Abs(half[i]), hi = c[i] + Math.Abs(half[i]);
                if (Math.Abs(ray.direction[i]) < 1e-8f)
                {
                    if (ray.origin[i] < lo || ray.origin[i] > hi) return false;
                    continue;
                }
                float t1 = (lo - ray.origin[i]) / ray.direction[i], t2 = (hi - ray.origin[i]) / ray.direction[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            // Like Unity, a ray that starts inside the box does not hit it.
            if (tmax < tmin || tmin < 0) return false;
            distance = tmin;
            return true;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    float d;
                    if (col == null || !col.enabled || col.destroyed || !col.Hit(ray, out d)) continue;
                    if (d <= maxDistance && d < hit.distance) hit = new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hit.collider != null;
        }
    }

    // Orthographic projection from the transform: the view is 2 * orthographicSize high.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;
        float Aspect { get { return (float)Screen.width / Screen.height; } }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographicSize * 2f, w = h * Aspect;
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * w, (v.y - 0.5f) * h, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = orthographicSize * 2f, w = h * Aspect;
            return new Vector3(local.x / w + 0.5f, local.y / h + 0.5f, local.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward); }
    }
}
