// Stand-in for Unity's renderers and the legacy particle struct: Renderer (enabled, sharedMaterial),
// SkinnedMeshRenderer, SpriteRenderer (sprite, colour), LineRenderer (its points and width), TextMesh
// (text, colour), ParticleSystem (start rotation, emitted count), Particle, and Material's float
// properties. Nothing is drawn; each keeps the state the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> m_positions = new List<Vector3>();
        internal float m_startWidth, m_endWidth;

        public void SetVertexCount(int count)
        {
            while (m_positions.Count > count) m_positions.RemoveAt(m_positions.Count - 1);
            while (m_positions.Count < count) m_positions.Add(Vector3.zero);
        }

        public void SetWidth(float start, float end)
        {
            m_startWidth = start;
            m_endWidth = end;
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_positions[index];
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        internal int m_emitted;

        public float startRotation { get; set; }

        public void Emit(int count)
        {
            m_emitted += count;
        }
    }

    // The legacy particle, named only as a field type.
    public struct Particle { }

    public partial class Material
    {
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public float GetFloat(string name)
        {
            float v;
            return m_floats.TryGetValue(name, out v) ? v : 0f;
        }

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }
    }
}
