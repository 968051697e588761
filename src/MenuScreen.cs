/*
 * Base class for text menus: subclasses add MenuEntry objects to MenuEntries, and this class lays
 * them out, routes input to them and draws them. HandleInput checks up, down, select and cancel in
 * that order, then taps. Select and cancel return at once, so that frame's taps are skipped.
 * GetEntryBounds gives bounds in layout units for both hit testing and drawing, so taps are
 * divided by the ratio while drawing multiplies by it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Geometry_Pang
{
    /// <summary>
    /// A title over a column of entries. Up and Down move the selection, Enter, Space or pad A
    /// picks the selected entry, a tap or a click picks the entry under it, and Escape or pad Back
    /// cancels.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry = 0;
        string menuTitle;

        InputAction menuUp;
        InputAction menuDown;
        InputAction menuSelect;
        InputAction menuCancel;

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            menuUp = new InputAction(new Buttons[] { Buttons.DPadUp }, new Keys[] { Keys.Up }, true);
            menuDown = new InputAction(new Buttons[] { Buttons.DPadDown }, new Keys[] { Keys.Down }, true);
            menuSelect = new InputAction(new Buttons[] { Buttons.A }, new Keys[] { Keys.Enter, Keys.Space }, true);
            menuCancel = new InputAction(new Buttons[] { Buttons.Back }, new Keys[] { Keys.Escape }, true);
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;

            if (menuUp.Evaluate(input, ControllingPlayer, out playerIndex))
                selectedEntry = (selectedEntry + menuEntries.Count - 1) % menuEntries.Count;

            if (menuDown.Evaluate(input, ControllingPlayer, out playerIndex))
                selectedEntry = (selectedEntry + 1) % menuEntries.Count;

            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                // playerIndex is the player whose input fired select. When ControllingPlayer is
                // null, that can be any of the four players.
                menuEntries[selectedEntry].OnSelectEntry(playerIndex);
                return;
            }

            if (menuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
                return;
            }

            // Only the first tap or click that lands on an entry counts this frame.
            Vector2 ratio = ScreenManager.GetRatio();
            foreach (Vector2 tap in input.GetTaps())
            {
                for (int i = 0; i < menuEntries.Count; i++)
                {
                    // Taps are in screen pixels and bounds are in layout units, so the tap is
                    // divided by the ratio. Example: with a ratio of (2, 2), a tap at (800, 360)
                    // is tested at (400, 180).
                    if (GetEntryBounds(i).Contains(tap / ratio))
                    {
                        selectedEntry = i;
                        // A tap carries no player, so the controlling player is passed, or One
                        // when there is none.
                        menuEntries[i].OnSelectEntry(ControllingPlayer ?? PlayerIndex.One);
                        return;
                    }
                }
            }
        }

        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        /// <summary>
        /// This overload matches the Selected event's handler signature, so a subclass can hook an
        /// entry's Selected event straight to cancel.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        /// <summary>
        /// Entries are centred in the 800x480 layout, one under the other below the title.
        /// </summary>
        Rectangle GetEntryBounds(int index)
        {
            Vector2 size = ScreenManager.Font.MeasureString(menuEntries[index].Text);
            // Entry i's top edge is at 175 + 60 * i, so the entry at index 2 starts at y 295. The
            // size is the unscaled font measurement, which matches the unscaled layout.
            return new Rectangle((int)(Constants.SCREEN_SIZEX / 2 - size.X / 2), 175 + index * 60, (int)size.X, (int)size.Y);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Vector2 ratio = ScreenManager.GetRatio();
            Vector2 titlePosition = new Vector2(Constants.SCREEN_SIZEX / 2 - font.MeasureString(menuTitle).X / 2, 80);

            spriteBatch.Begin();

            spriteBatch.DrawString(font, menuTitle, titlePosition * ratio, Color.White * TransitionAlpha, 0, Vector2.Zero, ratio, SpriteEffects.None, 0);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                Color color = (i == selectedEntry && IsActive) ? Color.Yellow : Color.White;
                Rectangle bounds = GetEntryBounds(i);

                spriteBatch.DrawString(font, menuEntries[i].Text, new Vector2(bounds.X, bounds.Y) * ratio, color * TransitionAlpha, 0, Vector2.Zero, ratio, SpriteEffects.None, 0);
            }

            spriteBatch.End();
        }
    }
}
