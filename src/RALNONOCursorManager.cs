/*
 * Keeps one persistent cursor owner: the first instance survives scene loads and later copies
 * destroy themselves. Static methods swap the hardware cursor between two textures, with the
 * hotspot at the texture's top-left corner.
 */
using UnityEngine;

public class RALNONOCursorManager : MonoBehaviour
{
    public static RALNONOCursorManager instance;

    public Texture2D normalTex;
    public Texture2D highlightTex;

    private void Awake() 
    {
        if (!instance) 
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
            Destroy(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        SetNormalSprite();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Needs instance to have been assigned in Awake.
    /// </summary>
    public static void SetNormalSprite()
    {
        Cursor.SetCursor(instance.normalTex, Vector2.zero, CursorMode.Auto);
    }

    public static void SetHighlightSprite()
    {
        Cursor.SetCursor(instance.highlightTex, Vector2.zero, CursorMode.Auto);
    }
}
