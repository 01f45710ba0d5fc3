// Stand-in for the engine (see README.md): sprites, textures, materials, renderers and lights kept as
// plain state. Nothing is drawn.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        /// <summary>A blank placeholder sprite (stand-in only): a name and a size in world units.</summary>
        public static Sprite Placeholder(string name, float width = 1f, float height = 1f)
        {
            Sprite s = Create(new Texture2D(Mathf.RoundToInt(width * 100f), Mathf.RoundToInt(height * 100f)), new Rect(0, 0, width * 100f, height * 100f), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }

        public Bounds bounds
        {
            // Centered on the origin whatever the pivot; in Unity a sprite's bounds are offset by
            // its pivot, so a bottom pivot puts the center half a height up.
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        Vector2? sizeValue;

        /// <summary>The drawn size; the sprite's own size until set.</summary>
        public Vector2 size
        {
            get { return sizeValue ?? (sprite != null ? (Vector2)sprite.bounds.size : Vector2.one); }
            set { sizeValue = value; }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, new Vector3(size.x, size.y, 0f));
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f));
            }
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Draw-order grouping; the scripts only import its namespace.</summary>
    public class SortingGroup : Behaviour
    {
    }
}
