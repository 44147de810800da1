// Stand-in for UnityEngine.UI.Image: a sprite with a colour and a fill amount.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        float m_fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = Mathf.Clamp01(value); }
        }

        // The size would become the sprite's pixel size; the placeholder sprites have none, so the
        // size stays as it is.
        public void SetNativeSize() { }
    }
}
