/*
 * Shows a titled panel over the menu background, with a back button that stacks a PauseMenuScreen
 * on top. On first activation it loads the font, frame and button textures into its own
 * ContentManager and then calls LoadPanel, which subclasses override to load their own panel
 * content. Draw lays out the frame in the layout scaled by GetRatio and calls DrawPanel for the
 * inside. Like the gameplay screen, it darkens through pauseAlpha while another screen covers it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    /// <summary>
    /// The help text from Content/Instrucciones.txt in the same frame as the options screen. The
    /// back button opens the pause menu over it.
    /// </summary>
    class HelpScreen : GameScreen
    {
        /// <summary>
        /// This is protected so that a subclass's LoadPanel loads into the same manager, which
        /// Unload then frees along with everything else.
        /// </summary>
        protected ContentManager content;

        SpriteFont gameFont;
        Texture2D background, textureGUI, backButton;
        ArcadeButton BackButton;
        string title;
        /// <summary>
        /// The list is filled only by the base LoadPanel. A subclass that overrides LoadPanel
        /// leaves it empty, so the base DrawPanel would draw no rows for that subclass.
        /// </summary>
        List<string> lines = new List<string>();
        float pauseAlpha;

        public HelpScreen() : this("HELP")
        {
        }

        protected HelpScreen(string title)
        {
            this.title = title;

            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");

                gameFont = content.Load<SpriteFont>("Fonts/Motorwerk");
                textureGUI = content.Load<Texture2D>("Images/gui_template");
                background = content.Load<Texture2D>("Images/MainBackground");
                backButton = content.Load<Texture2D>("Images/BackButton");
                BackButton = new ArcadeButton(backButton, Vector2.Zero);
                // This runs after the shared textures and the content manager exist, so an
                // override can load from content straight away.
                LoadPanel();
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        /// <summary>
        /// Reads the help text the way OptionsScreen.ReadHelp does, one line at a time.
        /// </summary>
        protected virtual void LoadPanel()
        {
            using (Stream stream = TitleContainer.OpenStream("Content/Instrucciones.txt"))
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                // ReadLine returns null at the end of the stream. Blank lines come back as empty
                // strings and are kept, so each still takes up a row.
                while ((line = reader.ReadLine()) != null)
                    lines.Add(line);
            }
        }

        public override void Unload()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // As in OptionsScreen, the covered state only darkens the screen under the pause menu.
            base.Update(gameTime, otherScreenHasFocus, false);

            if (coveredByOtherScreen)
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            else
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            if (BackButton.HandleInput(input))
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
        }

        /// <summary>
        /// Draws the panel's content inside the 600x400 panel at (100, 70) of the layout.
        /// </summary>
        protected virtual void DrawPanel(SpriteBatch spriteBatch, Vector2 ratio)
        {
            // Rows are 0.8 of the font's line spacing apart and are drawn at 0.8 scale. Example:
            // with a line spacing of 40, row 2 sits at y = 95 + 2 * 40 * 0.8 = 159 in the layout,
            // and that point is then multiplied by the ratio.
            for (int i = 0; i < lines.Count; i++)
                spriteBatch.DrawString(gameFont, lines[i], new Vector2(125, 95 + i * gameFont.LineSpacing * 0.8f) * ratio, Color.White, 0, Vector2.Zero, ratio * 0.8f, SpriteEffects.None, 0);
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);
            Vector2 RatioResize = ScreenManager.GetRatio();
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();
            spriteBatch.Draw(background, ScreenManager.GraphicsDevice.Viewport.Bounds, Color.White);
            spriteBatch.Draw(textureGUI, new Vector2(100, 70) * RatioResize, new Rectangle(0, 0, 600, 400), Color.White, 0f, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
            // The header strip is a 370x170 piece of the GUI sheet. Starting 185 (half of 370)
            // left of the layout's middle centres it.
            spriteBatch.Draw(textureGUI, new Vector2(Constants.SCREEN_SIZEX / 2 - 185, 0) * RatioResize, new Rectangle(335, 400, 370, 170), Color.White, 0f, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
            // The title is centred by subtracting half its measured width. The measurement is
            // unscaled, matching the layout, which is only multiplied by the ratio afterwards.
            spriteBatch.DrawString(gameFont, title, new Vector2(Constants.SCREEN_SIZEX / 2 - gameFont.MeasureString(title).X * 0.5f, 25) * RatioResize, Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
            // Panel content is drawn after the frame so that it sits on top of it, and before the
            // back button.
            DrawPanel(spriteBatch, RatioResize);
            BackButton.Draw(spriteBatch, RatioResize);
            spriteBatch.End();

            // A screen that is fully transitioned on and not covered skips this extra full-screen
            // pass.
            if (TransitionPosition > 0 || pauseAlpha > 0)
            {
                float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);

                ScreenManager.FadeBackBufferToBlack(alpha);
            }
        }
    }
}
