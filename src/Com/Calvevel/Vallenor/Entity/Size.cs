/*
 * Mutable pair of float width and height values, zero by default.
 */
namespace Com.Calvevel.Vallenor.Entity
{
    public class Size
    {
        public Size()
        {
            this.Width = 0;
            this.Height = 0;
        }
        
        public Size(float width, float height)
        {
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Copies both values from another Size; a null argument throws.
        /// </summary>
        public Size(Size size)
        {
            this.Width = size.Width;
            this.Height = size.Height;
        }

        public float Width { get;set; }

        public float Height { get;set; }
    }
}
