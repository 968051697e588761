using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    /// <summary>
    /// The credits picture in the help screen's frame, with the same back button.
    /// </summary>
    class CreditsScreen : HelpScreen
    {
        Texture2D textureCredits;

        public CreditsScreen() : base("CREDITS")
        {
        }

        protected override void LoadPanel()
        {
            textureCredits = content.Load<Texture2D>("Images/Help");
        }

        /// <summary>
        /// The picture is centred on the panel, whose centre is (400, 270) in the layout.
        /// </summary>
        protected override void DrawPanel(SpriteBatch spriteBatch, Vector2 ratio)
        {
            Vector2 position = new Vector2(400 - textureCredits.Width / 2f, 270 - textureCredits.Height / 2f);

            spriteBatch.Draw(textureCredits, position * ratio, null, Color.White, 0, Vector2.Zero, ratio, SpriteEffects.None, 0);
        }
    }
}
