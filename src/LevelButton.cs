/*
 * Level-select button that draws the base button, then its score centred along the bottom edge and
 * its level number near the top-left, all scaled by the ratio. Update keeps its own rectangle at
 * the current position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
	class LevelButton : ArcadeButton
	{
		public bool locked;
		public int NumLevel { get; set; }

		public int Score {get; set;}

		Texture2D texture;
		SpriteFont font;

		/// <summary>
		/// This field hides ArcadeButton.rectangle, so the base Draw still uses its own
		/// full-texture source rectangle.
		/// </summary>
		public Rectangle rectangle;

		public LevelButton (Texture2D texture, Vector2 position, int numLevel, SpriteFont _font) : base (texture, position)
		{
			Score = 0;
			NumLevel = numLevel;
			this.texture = texture;
			font = _font;
			rectangle = new Rectangle(0,0,texture.Width,texture.Height);
		}

		public void Draw(SpriteBatch spriteBatch, Vector2 RatioResize)
		{
			base.Draw(spriteBatch,RatioResize);
			string sText = ""+Score;

			// Centring: with a 100-pixel texture at x 50 and 20-pixel text, x = 50 + 50 - 10 = 90;
			// y puts the text's bottom on the texture's bottom.
			spriteBatch.DrawString(font,sText,new Vector2(position.X+texture.Width*.5f-font.MeasureString(sText).X*.5f,position.Y+texture.Height-font.MeasureString(sText).Y ) *RatioResize, Color.Orange,0,Vector2.Zero,RatioResize,SpriteEffects.None,0);
			spriteBatch.DrawString(font,""+NumLevel,new Vector2(position.X+25,position.Y ) *RatioResize, Color.Yellow,0,Vector2.Zero,RatioResize,SpriteEffects.None,0);

		}

		public void Update(GameTime gameTime)
		{
			rectangle.X = (int)position.X;
			rectangle.Y = (int)position.Y;
		}
	}
}
