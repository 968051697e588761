/*
 * Keeps the ordered list of screens and drives them each frame. Update reads input once, then
 * walks a copy of the list from the top down, telling each screen whether one above has taken the
 * focus or covers it. The first screen found in TransitionOn or Active gets HandleInput and takes
 * the focus, and any such screen that is not a popup covers those below it. Draw walks the live
 * list bottom first and skips hidden screens. The manager also provides shared drawing resources,
 * the layout ratio and a full-screen fade.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Geometry_Pang
{
    /// <summary>
    /// Holds the stack of screens: updates them top first, hands the input to the topmost active
    /// one only, and draws them bottom first.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        List<GameScreen> screens = new List<GameScreen>();
        /// <summary>
        /// This working copy lets screens add or remove screens during their own Update without
        /// disturbing the loop.
        /// </summary>
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputState input = new InputState();

        /// <summary>
        /// The flag stays false until base.Initialize returns; AddScreen and RemoveScreen call
        /// Activate and Unload only once it is true.
        /// </summary>
        bool isInitialized;

        public SpriteBatch SpriteBatch { get; private set; }

        public SpriteFont Font { get; private set; }

        /// <summary>
        /// One white pixel, stretched and tinted for fades and button boxes.
        /// </summary>
        public Texture2D BlankTexture { get; private set; }

        public ScreenManager(Game game) : base(game)
        {
            // Every screen reads its taps from InputState.Gestures.
            TouchPanel.EnabledGestures = GestureType.Tap;
        }

        public override void Initialize()
        {
            base.Initialize();

            isInitialized = true;
        }

        /// <summary>
        /// Screens added before the game initialized are activated here.
        /// </summary>
        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            Font = Game.Content.Load<SpriteFont>("gamefont");
            BlankTexture = new Texture2D(GraphicsDevice, 1, 1);
            BlankTexture.SetData(new[] { Color.White });

            foreach (GameScreen screen in screens)
                screen.Activate(false);
        }

        public override void Update(GameTime gameTime)
        {
            input.Update();

            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Each screen is still updated when a screen above holds the focus; the two flags
                // only tell it so.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(gameTime, input);
                        otherScreenHasFocus = true;
                    }

                    // A popup takes the focus but leaves coveredByOtherScreen false, so the
                    // screens under it are not marked covered.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            if (isInitialized)
                screen.Activate(false);

            // The screen is added at the end of the list, which makes it the top: it comes first
            // in Update's walk and is drawn last.
            screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
                screen.Unload();

            screens.Remove(screen);
            // The screen is also removed from the working copy, so a screen removed during an
            // update is not updated later in that same frame.
            screensToUpdate.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// The viewport's size over the 800x480 layout that every screen is drawn in.
        /// </summary>
        public Vector2 GetRatio()
        {
            Viewport viewport = GraphicsDevice.Viewport;
            // The two axes are computed separately. Example: a viewport twice the layout in both
            // directions gives (2, 2), while a different aspect ratio gives unequal scales.
            return new Vector2((float)viewport.Width / Constants.SCREEN_SIZEX, (float)viewport.Height / Constants.SCREEN_SIZEY);
        }

        public void FadeBackBufferToBlack(float alpha)
        {
            SpriteBatch.Begin();
            // The fade is drawn in its own batch, after the caller's batch has ended, so it covers
            // everything drawn before it. Alpha 0 leaves the frame unchanged and 1 turns it black.
            SpriteBatch.Draw(BlankTexture, GraphicsDevice.Viewport.Bounds, Color.Black * alpha);
            SpriteBatch.End();
        }
    }
}
