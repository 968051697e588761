/*
 * Drawable component that shows frames per second. Draw counts every call, and once a second
 * Update moves the count into frameRate and resets it. The text is drawn black, then white one
 * pixel up-left, giving a shadow.
 */
namespace Geometry_Pang
{
	using System;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;
	
	public class FrameRateCounter : DrawableGameComponent
	{
		#region Members
		private ContentManager content;
		private SpriteBatch spriteBatch;
		private SpriteFont spriteFont;

		int frameRate = 0;
		int frameCounter = 0;
		
		TimeSpan elapsedTime = TimeSpan.Zero;
		#endregion

		#region Constructor
		public FrameRateCounter(Game game) : base(game)
		{
			// Uses its own content manager, so UnloadContent releases only this font.
			content = new ContentManager(game.Services, "Content");
		}
		#endregion

		#region Load/Unload content
		protected override void LoadContent()
		{
			spriteBatch = new SpriteBatch(GraphicsDevice);
			spriteFont = content.Load<SpriteFont>("gamefont");
		}
		
		protected override void UnloadContent()
		{
			content.Unload();
		}
		#endregion
		
		#region Update
        public override void Update(GameTime gameTime)
		{
			elapsedTime += gameTime.ElapsedGameTime;
      
			if (elapsedTime > TimeSpan.FromSeconds(1))
			{
        		// Subtracts rather than resets, keeping the overrun: 1.02 s leaves 0.02 s.
        		elapsedTime -= TimeSpan.FromSeconds(1);
        		frameRate = frameCounter;
        		frameCounter = 0;
      		}
    	}
		#endregion

		#region Draw
        public override void Draw(GameTime gameTime)
		{
			// Counted here, not in Update, because fixed-step Update and Draw call counts can
			// differ.
			frameCounter++;
		
			string fps = string.Format("fps: {0}", frameRate);

			spriteBatch.Begin();
			
			spriteBatch.DrawString(spriteFont, fps, new Vector2(33, 33), Color.Black);
      		spriteBatch.DrawString(spriteFont, fps, new Vector2(32, 32), Color.White);

      		spriteBatch.End();
    	}
		#endregion
	}
}
