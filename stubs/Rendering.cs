// Stand-in for the Unity engine, not the engine: nothing is drawn. Assets are named placeholders,
// a LineRenderer keeps what it is given, and the Animator and Gizmos do nothing.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) => name = shader.name;
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] positions = new Vector3[0];

        public float startWidth, endWidth;
        public Color startColor, endColor;
        public Material material;
        public bool useWorldSpace;

        public int positionCount
        {
            get => positions.Length;
            set => positions = new Vector3[value];
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
