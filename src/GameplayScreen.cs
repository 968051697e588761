/*
 * Runs one level. On first activation it builds a GeometryPang for the level number, then forwards
 * input and updates to it and draws it at the screen manager's ratio. The pause action puts a
 * PhonePauseScreen on top. While another screen covers this one, pauseAlpha rises so the level is
 * drawn darker, and it falls back once the screen is uncovered. Unload frees the level's content
 * and stops the media player.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Geometry_Pang
{
    /// <summary>
    /// Plays one level through GeometryPang. The pause action puts the pause screen over it, and
    /// the game stands still while that screen has the focus.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        ContentManager content;
        GeometryPang geometryPang;
        int level;

        float pauseAlpha;
        InputAction pauseAction;

        public GameplayScreen(int level)
        {
            this.level = level;

            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            pauseAction = new InputAction(new Buttons[] { Buttons.Start, Buttons.Back }, new Keys[] { Keys.Escape }, true);
        }

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");

                geometryPang = new GeometryPang(level);
                geometryPang.LoadContent(content, ScreenManager);

                // The load took real time, and resetting here keeps the first update from seeing
                // it as one long frame.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void Unload()
        {
            content.Unload();
            MediaPlayer.Stop();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for covered, so the level stays drawn, darkened, under the pause screen.
            base.Update(gameTime, otherScreenHasFocus, false);

            // pauseAlpha moves by 1/32 per update and is clamped to 0..1, so a full fade in either
            // direction takes 32 updates.
            if (coveredByOtherScreen)
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            else
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);

            if (IsActive)
                geometryPang.Update(gameTime);
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            // The thumbstick tracker is fed before the pause check, so a held left-half touch
            // keeps its id even on the frame the pause action fires.
            VirtualThumbsticks.Update(input, ScreenManager.GraphicsDevice.Viewport.Width);

            PlayerIndex player;
            if (pauseAction.Evaluate(input, ControllingPlayer, out player))
                ScreenManager.AddScreen(new PhonePauseScreen(), ControllingPlayer);
            else
                geometryPang.HandleInput(input);
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            geometryPang.Draw(spriteBatch, ScreenManager.GetRatio());
            spriteBatch.End();

            if (TransitionPosition > 0 || pauseAlpha > 0)
            {
                // Example: fully transitioned on (TransitionAlpha 1) and fully paused (pauseAlpha
                // 1) gives Lerp(0, 1, 0.5) = 0.5, half black. Uncovered, with TransitionAlpha 0.4,
                // it gives 0.6.
                float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);

                ScreenManager.FadeBackBufferToBlack(alpha);
            }
        }
    }
}
