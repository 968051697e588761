using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Geometry_Pang
{
    /// <summary>
    /// A title over a column of buttons, for touch screens: a tap or a click on a button raises
    /// its Tapped event, and pad Back cancels.
    /// </summary>
    class PhoneMenuScreen : GameScreen
    {
        List<Button> menuButtons = new List<Button>();
        string menuTitle;

        InputAction menuCancel;

        /// <summary>
        /// The menus' song, loaded when the screen activates; the main menu plays it.
        /// </summary>
        protected Song song;

        protected IList<Button> MenuButtons
        {
            get { return menuButtons; }
        }

        public PhoneMenuScreen(string title)
        {
            menuTitle = title;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            menuCancel = new InputAction(new Buttons[] { Buttons.Back }, null, true);
        }

        public override void Activate(bool instancePreserved)
        {
            song = ScreenManager.Game.Content.Load<Song>("Sound/menu");
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex player;
            if (menuCancel.Evaluate(input, ControllingPlayer, out player))
            {
                OnCancel();
                return;
            }

            // Only the first tap or click that lands on a button counts this frame.
            Vector2 ratio = ScreenManager.GetRatio();
            foreach (Vector2 tap in input.GetTaps())
            {
                for (int i = 0; i < menuButtons.Count; i++)
                {
                    if (GetButtonBounds(i).Contains(tap / ratio))
                    {
                        menuButtons[i].OnTapped();
                        return;
                    }
                }
            }
        }

        protected virtual void OnCancel()
        {
            ExitScreen();
        }

        /// <summary>
        /// Buttons of 250x75 are stacked and centred in the 800x480 layout, below the title.
        /// </summary>
        Rectangle GetButtonBounds(int index)
        {
            return new Rectangle(Constants.SCREEN_SIZEX / 2 - 125, 150 + index * 95, 250, 75);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Vector2 ratio = ScreenManager.GetRatio();
            Vector2 titlePosition = new Vector2(Constants.SCREEN_SIZEX / 2 - font.MeasureString(menuTitle).X / 2, 70);

            spriteBatch.Begin();

            spriteBatch.DrawString(font, menuTitle, titlePosition * ratio, Color.White * TransitionAlpha, 0, Vector2.Zero, ratio, SpriteEffects.None, 0);

            for (int i = 0; i < menuButtons.Count; i++)
            {
                Rectangle bounds = GetButtonBounds(i);
                Vector2 textPosition = bounds.Center.ToVector2() - font.MeasureString(menuButtons[i].Text) / 2;

                spriteBatch.Draw(ScreenManager.BlankTexture, new Rectangle((int)(bounds.X * ratio.X), (int)(bounds.Y * ratio.Y), (int)(bounds.Width * ratio.X), (int)(bounds.Height * ratio.Y)), Color.DimGray * 0.75f * TransitionAlpha);
                spriteBatch.DrawString(font, menuButtons[i].Text, textPosition * ratio, Color.White * TransitionAlpha, 0, Vector2.Zero, ratio, SpriteEffects.None, 0);
            }

            spriteBatch.End();
        }
    }
}
