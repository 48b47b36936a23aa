// Stand-in for the Unity engine's cameras, lights, materials, animator and gizmos: they keep the
// values the game sets and draw nothing.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => EngineLoop.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
    }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public LightShadows shadows;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        /// <summary>What Play was last asked to play.</summary>
        public string stateName;
        public int layer;
        public float normalizedTime;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.stateName = stateName;
            this.layer = layer;
            this.normalizedTime = normalizedTime;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
