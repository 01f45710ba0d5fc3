// Stand-in for the engine (see README.md): the camera (screen = world in x and y) and the cursor.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The camera of the active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x, position.y, transform.position.z + position.z);
        }
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }

        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode)
        {
            texture = tex;
        }
    }
}
