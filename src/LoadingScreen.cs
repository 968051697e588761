using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    /// <summary>
    /// Goes between one set of screens and the next: every current screen exits, and once they are
    /// all gone the new screens are added and this one removes itself.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        bool loadingIsSlow;
        bool otherScreensAreGone;

        GameScreen[] screensToLoad;

        private LoadingScreen(bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        public static void Load(ScreenManager screenManager, bool loadingIsSlow, PlayerIndex? controllingPlayer, params GameScreen[] screensToLoad)
        {
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            screenManager.AddScreen(new LoadingScreen(loadingIsSlow, screensToLoad), controllingPlayer);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (otherScreensAreGone)
            {
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                    ScreenManager.AddScreen(screen, ControllingPlayer);

                // The load took real time, which the new screens should not see as a long frame.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        /// <summary>
        /// The others count as gone only once this screen has been drawn alone, so "Loading..." is
        /// on screen before a slow load starts.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (ScreenState == ScreenState.Active && ScreenManager.GetScreens().Length == 1)
                otherScreensAreGone = true;

            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;
                Vector2 ratio = ScreenManager.GetRatio();
                const string message = "Loading...";
                Vector2 position = new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY) / 2 - font.MeasureString(message) / 2;

                spriteBatch.Begin();
                spriteBatch.DrawString(font, message, position * ratio, Color.White * TransitionAlpha, 0, Vector2.Zero, ratio, SpriteEffects.None, 0);
                spriteBatch.End();
            }
        }
    }
}
