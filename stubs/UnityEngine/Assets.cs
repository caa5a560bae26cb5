// Stand-in for the Unity engine (UnityEngine): assets, audio, animation, rendering, physics and
// asset bundles as plain state holders. Nothing is drawn or heard; missing art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object { }
    public class TextAsset : Object
    {
        public string text = "";
    }
    public class AudioClip : Object
    {
        public float length = 1f;
    }
    public class Texture : Object
    {
        public int width = 1, height = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        Texture2D() { }
    }
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public void SetTexture(string name, Texture texture) { if (name == "_MainTex") mainTexture = texture; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }
    public class SpriteRenderer : Renderer { }
    public class Canvas : Behaviour { }

    /// <summary>Plays nothing; keeps what Unity's source would show.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool playing;
        float endTime;
        /// <summary>Clips started with PlayOneShot, newest last.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public bool isPlaying { get { return playing && (loop || Time.time < endTime); } }
        public void Play() { if (clip == null) return; playing = true; endTime = Time.time + clip.length; }
        /// <summary>
        /// volumeScale is ignored here, while Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { if (oneShot != null) oneShots.Add(oneShot); }
        public void Stop() { playing = false; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name || (state != null && state.EndsWith("." + name)); }
    }
    public class Animator : Behaviour
    {
        string state = "";
        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// Layer and fixedTime are ignored here, while Unity starts the state on that layer at that
        /// time.
        /// </summary>
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
        /// <summary>
        /// In this stub a trigger becomes the current state, while in Unity it only sets a
        /// parameter that transitions may act on.
        /// </summary>
        public void SetTrigger(string name) { state = name; }
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one, center = Vector3.zero; }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one, offset = Vector2.zero;
    }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }
    public class PlatformEffector2D : Behaviour { public int colliderMask = -1; }
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
    }
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name)
        {
            int i = names.IndexOf(name);
            // An unknown name is added as a new layer in this stub, while Unity returns -1 for it.
            if (i < 0) { names.Add(name); i = names.Count - 1; }
            return i;
        }
        public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) m |= 1 << NameToLayer(n); return m; }
    }
    /// <summary>
    /// No physics runs here: a test delivers a contact as the engine would. A box cast sweeps the box
    /// (unrotated) over the active BoxCollider2Ds whose layer is in the mask, nearest first.
    /// </summary>
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>
        /// Angle is ignored, and each hit's point is the collider's centre, while Unity rotates the
        /// box and reports the contact point.
        /// </summary>
        public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results,
            float distance = float.PositiveInfinity, int layerMask = -5, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Vector2 dir = direction.normalized;
            Vector2 end = origin + dir * Math.Min(distance, 1e6f);
            var hits = new List<RaycastHit2D>();
            foreach (GameObject g in EngineLoop.AllObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
                foreach (BoxCollider2D box in g.GetComponents<BoxCollider2D>().Where(b => b.enabled))
                {
                    Vector3 p = g.transform.position;
                    Vector2 center = (Vector2)p + box.offset, reach = (size + box.size) / 2;
                    if (p.z < minDepth || p.z > maxDepth || center.x + reach.x < Math.Min(origin.x, end.x) || center.x - reach.x > Math.Max(origin.x, end.x)
                        || center.y + reach.y < Math.Min(origin.y, end.y) || center.y - reach.y > Math.Max(origin.y, end.y)) continue;
                    float along = (center.x - origin.x) * dir.x + (center.y - origin.y) * dir.y - Math.Abs(dir.x) * reach.x - Math.Abs(dir.y) * reach.y;
                    hits.Add(new RaycastHit2D { collider = box, point = center, distance = Math.Max(0, along) });
                }
            hits = hits.OrderBy(h => h.distance).Take(results.Length).ToList();
            hits.CopyTo(results);
            return hits.Count;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets { get; internal set; }
    }

    /// <summary>A bundle holds blank placeholder assets named after its asset names.</summary>
    public class AssetBundle : Object
    {
        public readonly List<string> assetNames = new List<string>();
        /// <summary>A texture's sprites by the texture's name; a texture with none is one sprite named after it.</summary>
        public readonly Dictionary<string, string[]> sprites = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();

        public AssetBundle() { }
        public AssetBundle(string name, params string[] assets) { this.name = name; assetNames.AddRange(assets); loaded.Add(this); }
        public string[] GetAllAssetNames() { return assetNames.ToArray(); }
        public bool Contains(string assetName) { return assetNames.Any(n => Same(n, assetName)); }
        static bool Same(string stored, string asked) { return string.Equals(System.IO.Path.GetFileNameWithoutExtension(stored), System.IO.Path.GetFileNameWithoutExtension(asked), StringComparison.OrdinalIgnoreCase); }

        public T LoadAsset<T>(string assetName) where T : Object { return (T)LoadAsset(assetName, typeof(T)); }
        public Object LoadAsset(string assetName, Type type)
        {
            if (!Contains(assetName)) return null;
            if (type == typeof(Object)) type = assetName.EndsWith(".png") ? typeof(Texture2D) : assetName.EndsWith(".mp3") || assetName.EndsWith(".ogg") ? typeof(AudioClip) : typeof(TextAsset);
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = System.IO.Path.GetFileNameWithoutExtension(assetName);
            return asset;
        }
        public AssetBundleRequest LoadAssetAsync<T>(string assetName) where T : Object { return new AssetBundleRequest { asset = LoadAsset(assetName, typeof(T)) }; }
        public AssetBundleRequest LoadAssetWithSubAssetsAsync<T>(string assetName) where T : Object
        {
            Object a = LoadAsset(assetName, typeof(T));
            string[] names;
            if (a == null || !sprites.TryGetValue(a.name, out names) || names.Length == 0) return new AssetBundleRequest { asset = a, allAssets = a == null ? new Object[0] : new[] { a } };
            Object[] all = names.Select(n => { Object s = LoadAsset(assetName, typeof(T)); s.name = n; return s; }).ToArray();
            return new AssetBundleRequest { asset = all[0], allAssets = all };
        }
        /// <summary>Unity 4's names.</summary>
        public Object Load(string assetName, Type type) { return LoadAsset(assetName, type); }
        public Object[] LoadAll() { return assetNames.Select(n => LoadAsset(n, typeof(Object))).ToArray(); }
        public Object mainAsset { get { return assetNames.Count == 0 ? null : LoadAsset(assetNames[0], typeof(Object)); } }
        /// <summary>
        /// unloadAllLoadedObjects is ignored here, while Unity with true also destroys the assets
        /// loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(this); destroyed = true; }
    }

    public static class Caching
    {
        /// <summary>
        /// This stub always reports success without clearing anything, while Unity returns false
        /// when a cached bundle is in use.
        /// </summary>
        public static bool ClearCache() { return true; }
    }
}
