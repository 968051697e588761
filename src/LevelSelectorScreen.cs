/*
 * Shows a paged grid of 50 level buttons, lets the player pick an unlocked level with touch,
 * mouse, keyboard or gamepad, and opens gameplay for it through the loading screen. The unlocked
 * count is read from isolated storage, both in the constructor and again when the buttons are
 * built in Activate. That count decides which buttons use the locked texture and which page is
 * shown first. Pages sit side by side one screen width apart, and paging moves every button's X by
 * one screen width. Draw stores the screen scale ratio in RatioResize, and the next HandleInput
 * uses it to scale mouse hit tests.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input.Touch;
using System.Linq;

namespace Geometry_Pang
{
    internal class LevelSelectorScreen : GameScreen
    {
        /// <summary>
        /// Left margin in unscaled pixels for the first column. The paging checks also use it as
        /// the left edge of the visible page.
        /// </summary>
        const int padding = 175;
        const int numLevels = 50;
        /// <summary>
        /// Highest level the player may start, counted from 1.
        /// </summary>
        int unlockedLevels = 1;
        #region Fields
        ContentManager content;
        SpriteFont gameFont;

        /// <summary>
        /// Fade amount from 0 to 1 while another screen covers this one. Update moves it by 1/32
        /// per call, so a full fade takes 32 updates.
        /// </summary>
        float pauseAlpha;
        Texture2D background;
        InputAction pauseAction;
        Vector2 position;
        /// <summary>
        /// Index i holds level i + 1, because CreateButtonLevels adds the buttons in ascending
        /// order.
        /// </summary>
        List<LevelButton> levels;
        #region GUI
        Texture2D textureGUI;
        Texture2D textureLevelSelected;
        Texture2D textureLevelUnlocked;
        Texture2D textureLevelLocked;
        /// <summary>
        /// Stays (0,0) until the first Draw. Until then every scaled mouse rectangle is empty and
        /// no hover is detected.
        /// </summary>
        Vector2 RatioResize;
        Vector2 levelSelectedBoxPosition;
        Texture2D backButton;
        ArcadeButton BackButton;
        Texture2D textureLeftButton;
        Texture2D textureRightButton;
        ArcadeButton leftGuiButton;
        ArcadeButton rightGuiButton;
        #endregion
        #endregion

        KeyboardState lastKeyboardState;
        KeyboardState currentKeyboardState;
        GamePadState lastGamePadState;
        GamePadState currentGamePadState;

        /// <summary>
        /// Zero-based index into levels of the highlighted button. Keyboard and gamepad moves keep
        /// it between 0 and numLevels - 1.
        /// </summary>
        int selectedEntry = 0;

        public LevelSelectorScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // Start or Back on a gamepad, or Escape on a keyboard.
            pauseAction = new InputAction(new Buttons[] { Buttons.Start, Buttons.Back }, new Keys[] { Keys.Escape }, true);

            position = Vector2.Zero;

            levels = new List<LevelButton>();

            // A stored value of 0 is taken as a first run: it saves 1 unlocked level and turns
            // sound on.
            unlockedLevels = IsolatedStorage.Leer<int>("unlockedlevels");
            if (unlockedLevels == 0)
            {
                IsolatedStorage.Grabar<int>("unlockedlevels", 1);
                IsolatedStorage.Grabar<bool>("sound", true);
                unlockedLevels = 1;
            }

            levelSelectedBoxPosition = new Vector2(0, 0);
        }

        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                if (content == null)
                    content = new ContentManager(ScreenManager.Game.Services, "Content");

                gameFont = content.Load<SpriteFont>("gamefont");
                background = content.Load<Texture2D>("Images/MainBackground");
                textureLevelUnlocked = content.Load<Texture2D>("Images/MenuImageUnlocked");
                textureLevelLocked = content.Load<Texture2D>("Images/MenuImagelocked");
                textureGUI = content.Load<Texture2D>("Images/gui_template");
                textureLeftButton = content.Load<Texture2D>("Images/menu_left");
                textureRightButton = content.Load<Texture2D>("Images/menu_right");
                // Must run after gameFont and textureLevelUnlocked are loaded, because the button
                // layout uses the texture's width and every button gets the font.
                CreateButtonLevels(1, numLevels);
                backButton = content.Load<Texture2D>("Images/BackButton");
                BackButton = new ArcadeButton(backButton, Vector2.Zero);
                // Both arrows take their vertical centring from the left texture's height, so the
                // two stay level only if the textures are the same height.
                leftGuiButton = new ArcadeButton(textureLeftButton, new Vector2(30, Constants.SCREEN_SIZEY / 2 - textureLeftButton.Height / 2));
                rightGuiButton = new ArcadeButton(textureRightButton, new Vector2(700, Constants.SCREEN_SIZEY / 2 - textureLeftButton.Height / 2));
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        private void CreateFirstLevelMenu()
        {
            for (int i = 0; i < 5; i++)
            {
            }
        }

        /// <summary>
        /// Builds buttons first to last in a 3 by 3 grid per page. It then highlights the last
        /// unlocked level and shifts all buttons so that this level's page starts at screen X 0.
        /// </summary>
        private void CreateButtonLevels(int first, int last)
        {
            // This local hides the field and re-reads storage, so layout and selection follow the
            // stored value.
            int unlockedLevels = IsolatedStorage.Leer<int>("unlockedlevels");
            int scaleY = 0;
            int scaleX = 0;
            int scaleScreens = 0;
            for (int i = first; i <= last; i++)
            {
                // Columns are two texture widths apart and each page is offset by one screen
                // width. For example, level 5 is page 0, column 1, row 1, which gives X = 175 + 2
                // × width and Y = 205.
                float posX = scaleScreens * Constants.SCREEN_SIZEX + padding + textureLevelUnlocked.Width * 2 * scaleX;
                float posY = 100 + 105 * scaleY;
                LevelButton level;
                if (i <= unlockedLevels)
                {
                    level = new LevelButton(textureLevelUnlocked, new Vector2(posX, posY), i, gameFont);
                }
                else
                {
                    level = new LevelButton(textureLevelLocked, new Vector2(posX, posY), i, gameFont);
                    // Every start path requires locked to be false.
                    level.locked = true;
                }
                level.Score = IsolatedStorage.Leer<int>("level" + i);
                levels.Add(level);
                scaleX++;
                // After the third column of the third row, counting restarts on the next page. So
                // levels 1 to 9 fill page 0, levels 10 to 18 fill page 1, and so on, with levels
                // 46 to 50 on page 5.
                if (scaleX == 3 && scaleY == 2)
                {
                    scaleY = 0;
                    scaleX = 0;
                    scaleScreens++;
                }
                else if (scaleX == 3)
                {
                    scaleX = 0;
                    scaleY++;
                }
            }
            // ElementAt throws unless unlockedLevels is between 1 and the number of buttons built.
            LevelButton levelButton = levels.ElementAt(unlockedLevels - 1);
            selectedEntry = unlockedLevels - 1;
            levelSelectedBoxPosition = new Vector2(levelButton.position.X - 8, levelButton.position.Y - 8);

            // Page index of the last unlocked level. For example, 20 unlocked gives page 2,
            // because level 20 is index 19 and 19 / 9 = 2. Counts from 1 to 9 leave it at 0.
            int screenScale = 0;
            if (unlockedLevels > 45 && unlockedLevels <= 50)
            {
                screenScale = 5;
            }
            if (unlockedLevels > 36 && unlockedLevels <= 45)
            {
                screenScale = 4;
            }
            if (unlockedLevels > 27 && unlockedLevels <= 36)
            {
                screenScale = 3;
            }
            if (unlockedLevels > 18 && unlockedLevels <= 27)
            {
                screenScale = 2;
            }
            if (unlockedLevels > 9 && unlockedLevels <= 18)
            {
                screenScale = 1;
            }
            // Moves every button left by whole screens, so the chosen page lands at the origin
            // while the pages keep their spacing.
            foreach (var level in levels)
            {
                level.position.X = level.position.X - Constants.SCREEN_SIZEX * screenScale;

            }
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        public override void Unload()
        {
            // Releases every asset loaded through this screen's content manager. The textures
            // referenced by the buttons are released with them.
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen so the base class does not transition this
            // screen off while a pause menu sits on top of it.
            base.Update(gameTime, otherScreenHasFocus, false);

            if (coveredByOtherScreen)
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            else
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);

            // Buttons animate only while this screen is active.
            if (IsActive)
            {
                foreach (LevelButton level in levels)
                {
                    level.Update(gameTime);
                }
            }

        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            if (input.Gestures.Count > 0)
            {
                // Every tap gesture this frame tests every button. Only buttons with locked ==
                // false start a game.
                foreach (GestureSample gestura in input.Gestures)
                {
                    if (gestura.GestureType == GestureType.Tap)
                    {
                        foreach (LevelButton level in levels)
                        {
                            if (level.HandleInput(input))
                            {
                                if (!level.locked)
                                {
                                    LoadingScreen.Load(ScreenManager, true, PlayerIndex.One, new GameplayScreen(level.NumLevel));
                                }
                            }
                        }
                    }
                }
            }

            MouseState mouseState = input.CurrentMouseState;
            Point mousePos = new Point(mouseState.X, mouseState.Y);
            // Hover selection: the last button whose scaled rectangle contains the mouse becomes
            // selectedEntry. The mouse only changes the highlight and never pages.
            for (int i = 0; i < levels.Count(); i++)
            {
                LevelButton lv = levels.ElementAt(i);
                // The stored rectangle is in unscaled coordinates. Multiplying by last frame's
                // RatioResize matches what Draw put on screen.
                Rectangle destinationRect = new Rectangle((int)(lv.rectangle.X * RatioResize.X), (int)(lv.rectangle.Y * RatioResize.Y),
                                                             (int)(lv.rectangle.Width * RatioResize.X), (int)(lv.rectangle.Height * RatioResize.Y));
                if (destinationRect.Contains(mousePos))
                {
                    selectedEntry = i;
                }
            }
            // Each button tests the click itself, and only an unlocked hit starts its level.
            if (input.IsNewLeftMouseClick())
                foreach (LevelButton level in levels)
                {
                    if (level.HandleInput(input))
                    {
                        if (!level.locked)
                        {
                            LoadingScreen.Load(ScreenManager, true, PlayerIndex.One, new GameplayScreen(level.NumLevel));
                        }
                    }

                }



            // Only one of back, left or right is handled per frame, in that order of priority.
            if (BackButton.HandleInput(input))
            {
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
            }
            else if (leftGuiButton.HandleInput(input))
            {
                // Pages back only while the first button is left of the margin, which means an
                // earlier page is still off screen.
                if (levels.ElementAt(0).position.X < padding)
                {
                    foreach (var level in levels)
                    {
                        level.position.X = level.position.X + Constants.SCREEN_SIZEX;
                    }
                }

            }
            else if (rightGuiButton.HandleInput(input))
            {
                // Pages forward only while the button at index numLevels - 6 (level 45) is right
                // of the margin. One press from the page of levels 37 to 45 reaches the last page
                // and stops there.
                if (levels.ElementAt(numLevels - 6).position.X > padding)
                {
                    foreach (var level in levels)
                    {
                        level.position.X = level.position.X - Constants.SCREEN_SIZEX;
                    }
                }

            }


            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            // Keeps the previous frame's states so the checks below act on the press edge and not
            // on a held button.
            lastKeyboardState = currentKeyboardState;
            lastGamePadState = currentGamePadState;

            currentKeyboardState = input.CurrentKeyboardStates[playerIndex];
            currentGamePadState = input.CurrentGamePadStates[playerIndex];

            // True on the frame a previously connected pad is found disconnected.
            bool gamePadDisconnected = !currentGamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            PlayerIndex player;
            if (pauseAction.Evaluate(input, ControllingPlayer, out player) || gamePadDisconnected)
            {

            }

            else
            {
                // Otherwise move the selection.
                if (lastGamePadState.DPad.Left == ButtonState.Released &&
                    currentGamePadState.DPad.Left == ButtonState.Pressed)
                {
                    // Clamped at the first level. If the new selection lies left of the screen,
                    // every button moves one page right to bring it into view.
                    if (selectedEntry > 0)
                        selectedEntry--;
                    if (levels.ElementAt(selectedEntry).position.X < 0)
                    {
                        foreach (var level in levels)
                        {
                            level.position.X = level.position.X + Constants.SCREEN_SIZEX;
                        }
                    }
                }

                if (lastGamePadState.DPad.Right == ButtonState.Released &&
                         currentGamePadState.DPad.Right == ButtonState.Pressed)
                {
                    if (selectedEntry < numLevels - 1)
                        selectedEntry++;
                    // A button with X beyond the screen width is on the next page, so every button
                    // shifts one screen left.
                    if (levels.ElementAt(selectedEntry).position.X > Constants.SCREEN_SIZEX)
                    {
                        foreach (var level in levels)
                        {
                            level.position.X = level.position.X - Constants.SCREEN_SIZEX;
                        }
                    }
                }

                // Gamepad A starts the highlighted level only when it is unlocked.
                if (lastGamePadState.Buttons.A == ButtonState.Released &&
                         currentGamePadState.Buttons.A == ButtonState.Pressed && !levels.ElementAt(selectedEntry).locked)
                {
                    LoadingScreen.Load(ScreenManager, true, PlayerIndex.One, new GameplayScreen(levels.ElementAt(selectedEntry).NumLevel));
                }

                Vector2 lastThumbStick = lastGamePadState.ThumbSticks.Left;
                Vector2 currentThumbStick = currentGamePadState.ThumbSticks.Left;
                // Needs the stick's X to have been exactly 0 last frame, so holding the stick
                // moves the selection once until it returns to rest. The 0.4 threshold ignores
                // small tilts.
                if (lastThumbStick.X == 0 && currentThumbStick.X > 0.4)
                {
                    if (selectedEntry < numLevels - 1)
                        selectedEntry++;
                    if (levels.ElementAt(selectedEntry).position.X > Constants.SCREEN_SIZEX)
                    {
                        foreach (var level in levels)
                        {
                            level.position.X = level.position.X - Constants.SCREEN_SIZEX;
                        }
                    }
                }
                if (lastThumbStick.X == 0 && currentThumbStick.X < -0.4)
                {
                    if (selectedEntry > 0)
                        selectedEntry--;
                    if (levels.ElementAt(selectedEntry).position.X < 0)
                    {
                        foreach (var level in levels)
                        {
                            level.position.X = level.position.X + Constants.SCREEN_SIZEX;
                        }
                    }
                }

                // Because of the else, when Left and Right are both newly pressed in one frame,
                // only Left is handled.
                if (lastKeyboardState.IsKeyUp(Keys.Left) && currentKeyboardState.IsKeyDown(Keys.Left))
                {
                    if (selectedEntry > 0)
                        selectedEntry--;
                    if (levels.ElementAt(selectedEntry).position.X < 0)
                    {
                        foreach (var level in levels)
                        {
                            level.position.X = level.position.X + Constants.SCREEN_SIZEX;
                        }
                    }
                }
                else if (lastKeyboardState.IsKeyUp(Keys.Right) && currentKeyboardState.IsKeyDown(Keys.Right))
                {
                    if (selectedEntry < numLevels - 1)
                        selectedEntry++;
                    if (levels.ElementAt(selectedEntry).position.X > Constants.SCREEN_SIZEX)
                    {
                        foreach (var level in levels)
                        {
                            level.position.X = level.position.X - Constants.SCREEN_SIZEX;
                        }
                    }
                }

                if (lastKeyboardState.IsKeyUp(Keys.Enter) && currentKeyboardState.IsKeyDown(Keys.Enter)
                    && !levels.ElementAt(selectedEntry).locked)
                {
                    LoadingScreen.Load(ScreenManager, true, PlayerIndex.One, new GameplayScreen(levels.ElementAt(selectedEntry).NumLevel));
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // Stored for the next HandleInput, so the mouse hit tests match this frame's scaling.
            RatioResize = ScreenManager.GetRatio();
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            // Placed 8 pixels above and to the left of the highlighted button's top-left corner.
            levelSelectedBoxPosition = new Vector2(levels.ElementAt(selectedEntry).position.X - 8,
                levels.ElementAt(selectedEntry).position.Y - 8);

            spriteBatch.Begin();

            // Draw the background rectangle.
            spriteBatch.Draw(background, fullscreen, Color.White);
            // Draws the 600 by 400 panel region of the GUI sheet at (100, 70). The position and
            // the scale both use RatioResize, so it moves and grows with the screen.
            spriteBatch.Draw(textureGUI, new Vector2(100, 70) * RatioResize, new Rectangle(0, 0, 600, 400), Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
            // Takes the 370-wide title strip from the sheet at (335, 400). Subtracting 185, half
            // of 370, centres it horizontally.
            spriteBatch.Draw(textureGUI, new Vector2((Constants.SCREEN_SIZEX / 2) - 185, 0) * RatioResize, new Rectangle(335, 400, 370, 170), Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);

            string title = "LEVEL SELECT";
            // Centred by subtracting half the measured text width from the screen middle, then
            // scaled with the rest of the GUI.
            spriteBatch.DrawString(gameFont, title, new Vector2(Constants.SCREEN_SIZEX / 2 - gameFont.MeasureString(title).X * 0.5f, 25) * RatioResize, Color.White
                                    , 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);

            foreach (var level in levels)
            {
                level.Draw(spriteBatch, RatioResize);
            }

            BackButton.Draw(spriteBatch, RatioResize);
            leftGuiButton.Draw(spriteBatch, RatioResize);
            rightGuiButton.Draw(spriteBatch, RatioResize);
            spriteBatch.End();

            // Fades during transitions or while covered by another screen.
            if (TransitionPosition > 0 || pauseAlpha > 0)
            {
                // Lerps from 1 - TransitionAlpha toward 1 by pauseAlpha / 2. For example, a fully
                // covered and fully shown screen gives halfway from 0 to 1, which is 0.5.
                float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);

                ScreenManager.FadeBackBufferToBlack(alpha);
            }
        }
    }
}
