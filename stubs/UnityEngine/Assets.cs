// Stand-in for Unity's asset types. The game has no art: each asset is a blank named placeholder
// (parameterless ctor), except TextAsset which carries the text of its file. Partial so the renderer
// stand-ins can add the members they need.
namespace UnityEngine
{
    public partial class Sprite : Object { }
    public partial class Texture : Object { }
    public partial class Texture2D : Texture { }
    public partial class AudioClip : Object { }
    public partial class Material : Object { }

    public class TextAsset : Object
    {
        internal byte[] m_bytes = new byte[0];

        public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
    }
}
