/*
 * Game root that sets up a fullscreen device at a fixed 60 Hz step. It registers ScreenFactory as
 * the IScreenFactory service and adds ScreenManager and FrameRateCounter as components, so the
 * base Update and Draw drive them. The background screen is queued first, then the main menu.
 */
namespace Geometry_Pang
{
	using System;

	#region Using Statements
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Audio;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework.Input;
	using Microsoft.Xna.Framework.Input.Touch;
	using Microsoft.Xna.Framework.Media;

using PerpetualEngine.Storage;
#endregion

	public class Game1 : Game
	{
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		
		ScreenManager screenManager;
		ScreenFactory screenFactory;

		Texture2D logo;

		public Game1()
		{
			graphics = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";
			
			// 166667 ticks of 100 ns is about 16.67 ms, 60 updates a second.
			this.TargetElapsedTime = TimeSpan.FromTicks(166667);
			graphics.IsFullScreen = true;					
			graphics.ApplyChanges();

			screenFactory = new ScreenFactory();
            Services.AddService(typeof(IScreenFactory), screenFactory);

			screenManager = new ScreenManager(this);
			Components.Add(screenManager);			
			Components.Add(new FrameRateCounter(this));
		
			AddInitialScreens();
		}

		private void AddInitialScreens()
		{
			// Added before the menu so it is the first screen in the manager.
			screenManager.AddScreen(new BackgroundScreen(), null);
			screenManager.AddScreen(new PhoneMainMenuScreen(), null);
		}

		protected override void Initialize()
		{
			base.Initialize();
		}

		protected override void LoadContent()
		{
			spriteBatch = new SpriteBatch(GraphicsDevice);
		}

		protected override void UnloadContent()
		{
		}

		protected override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			// Cleared before base.Draw lets components draw.
			GraphicsDevice.Clear(Color.Black);
		
			base.Draw(gameTime);
		}		
	}
}
