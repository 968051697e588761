/*
 * Draws the top-left Width by Height part of a texture, scaled by ratio in both position and size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    public class Sprite
    {
        public Vector2 Position;

        public Color color = Color.White;


        public int Width { get; set; }

        public int Height { get; set; }

        public int Alpha { get; set; }

        public Texture2D Texture { get; set; }

        public Sprite(Vector2 _position, Texture2D _texture)
        {
            Position = _position;
            Texture = _texture;

            // Width and Height start at the texture size; lowering them later crops the source
            // rectangle that Draw uses.
            Width = Texture.Width;
            Height = Texture.Height;
        }

        public void Draw(SpriteBatch batch, Vector2 ratio)
        {
            batch.Draw(Texture, Position * ratio, new Rectangle(0, 0, Width, Height), color,
                0.0f, Vector2.Zero, ratio, SpriteEffects.None, 0.0f);

        }
    }
}
