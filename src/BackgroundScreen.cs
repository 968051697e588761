/*
 * Fills the viewport with one background picture and fades it by scaling its colour with
 * TransitionAlpha. The picture is loaded into the screen's own ContentManager on first activation,
 * and Unload frees it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    /// <summary>
    /// The menus' background over the whole viewport. It is never covered, so it stays drawn
    /// under whatever menu is on top.
    /// </summary>
    class BackgroundScreen : GameScreen
    {
        ContentManager content;
        Texture2D backgroundTexture;

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                // The manager is created only once, so a later activation reuses it instead of
                // making a second one.
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");

                backgroundTexture = content.Load<Texture2D>("Images/MainBackground");
            }
        }

        public override void Unload()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();
            // Every colour channel is set to TransitionAlpha, so at 0.5 the picture is drawn at
            // half brightness, not half transparent. The rectangle stretches the picture to the
            // viewport, whatever size the viewport is.
            spriteBatch.Draw(backgroundTexture, ScreenManager.GraphicsDevice.Viewport.Bounds,
                new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));
            spriteBatch.End();
        }
    }
}
