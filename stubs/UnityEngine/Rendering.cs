// Stand-in for UnityEngine's rendering components: data only, nothing is drawn. Sprite, Renderer, SpriteRenderer,
// LineRenderer, TrailRenderer, ParticleSystem, Gizmos and SortingLayer.NameToID.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An image asset; here only its name (the host makes placeholders with new Sprite { name = ... }).</summary>
    public sealed class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingLayerID;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public sealed class TrailRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public void Play() { }
        public void Stop() { }
        public void Emit(int count) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class SortingLayer
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int> { ["Default"] = 0 };
        public static int NameToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count;
            return id;
        }
    }
}
