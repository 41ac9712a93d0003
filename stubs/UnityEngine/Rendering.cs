// Stand-in for Unity's rendering types, plain: textures know their size, materials hold textures and
// offsets, renderers hold materials, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        static int nextId = 1;
        readonly int id = nextId++;
        public int width { get; protected set; }
        public int height { get; protected set; }
        public int GetNativeTextureID() { return id; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// The format and mipmap arguments are ignored here and the texture exposes neither;
        /// Unity's Texture2D keeps both.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }
        internal void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Vector2 mainTextureOffset = Vector2.zero;
        public Vector2 mainTextureScale = Vector2.one;

        /// <summary>
        /// The string only becomes the name here; Unity's Material(string) builds the material from
        /// it as shader source.
        /// </summary>
        public Material(string contents) { name = contents; }
        public Material(Material source)
        {
            name = source.name;
            foreach (var pair in source.textures) textures[pair.Key] = pair.Value;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return textures.TryGetValue(propertyName, out t) ? t : null;
        }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
    }

    public class Renderer : Component
    {
        Material shared;
        bool ownsMaterial;
        public Material sharedMaterial { get { return shared; } set { shared = value; ownsMaterial = false; } }
        // The first read of material gives this renderer its own copy, as Unity does.
        public Material material
        {
            get
            {
                if (!ownsMaterial && shared != null)
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return shared;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public float GetBlendShapeWeight(int index)
        {
            float w;
            return weights.TryGetValue(index, out w) ? w : 0;
        }
        public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
    }

    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public sealed class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public bool orthographic = true;
        public float orthographicSize = 5;

        // Orthographic: the view spans 2 x orthographicSize high and that times the aspect wide.
        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            // Camera rotation and perspective cameras are ignored here; Unity's
            // ViewportToWorldPoint takes both into account.
            float aspect = Screen.width * rect.width / (Screen.height * rect.height);
            Vector3 p = transform.position;
            return new Vector3(p.x + (viewport.x - 0.5f) * 2 * orthographicSize * aspect,
                               p.y + (viewport.y - 0.5f) * 2 * orthographicSize,
                               p.z + viewport.z);
        }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }
}
