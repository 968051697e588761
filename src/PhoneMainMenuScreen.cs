/*
 * Shows the main menu with Play, Options and Help buttons; each one stops MediaPlayer and loads
 * its screen for PlayerIndex.One. The constructor treats a stored unlockedlevels of 0 as a first
 * run and seeds the level and sound keys. HandleInput starts the menu song when the stored sound
 * setting allows it, and it opens the credits screen for taps inside a 96x96 square in the
 * bottom-right corner, which Draw fills with the info button texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;


namespace Geometry_Pang
{
    class PhoneMainMenuScreen : PhoneMenuScreen
    {
        Texture2D textureHelp;
        Texture2D textureCredits;
        /// <summary>
        /// Compared with raw gesture positions, with no screen-ratio scaling.
        /// </summary>
        Rectangle helpRectangle = new Rectangle(Constants.SCREEN_SIZEX - 96, Constants.SCREEN_SIZEY - 96, 96, 96);
        Vector2 helpButtonPosition = new Vector2(Constants.SCREEN_SIZEX - 64, 0);
        /// <summary>
        /// Set once this screen has started the song, so Play runs only once per instance.
        /// </summary>
        bool sound;
        /// <summary>
        /// Stored "sound" setting, taken in the constructor.
        /// </summary>
        bool activeSound;

        public PhoneMainMenuScreen()
            : base("")
        {
            Button playButton = new Button("Play");
            playButton.Tapped += new System.EventHandler<System.EventArgs>(this.playButton_Tapped);
            this.MenuButtons.Add(playButton);

            Button optionsButton = new Button("Options");
            optionsButton.Tapped += new System.EventHandler<System.EventArgs>(this.optionsButton_Tapped);
            this.MenuButtons.Add(optionsButton);

            Button helpButton = new Button("Help");
            helpButton.Tapped += new System.EventHandler<System.EventArgs>(this.helpButton_Tapped);
            this.MenuButtons.Add(helpButton);





            int unlockedlevels = IsolatedStorage.Leer<int>("unlockedlevels");
            // A zero is taken as a first run: unlockedlevels becomes 1 and sound is stored as true
            // before activeSound reads that key.
            if (unlockedlevels == 0)
            {
                IsolatedStorage.Grabar<int>("unlockedlevels", 1);
                IsolatedStorage.Grabar<bool>("sound", true);
                unlockedlevels = 1;
            }
            activeSound = IsolatedStorage.Leer<bool>("sound");


        }

        void playButton_Tapped(object sender, System.EventArgs e)
        {
            MediaPlayer.Stop();
            LoadingScreen.Load(this.ScreenManager, true, PlayerIndex.One, new LevelSelectorScreen());
            
        }

        void helpButton_Tapped(object sender, System.EventArgs e)
        {
            MediaPlayer.Stop();
            LoadingScreen.Load(this.ScreenManager, true,PlayerIndex.One, new HelpScreen());
        }

        void optionsButton_Tapped(object sender, System.EventArgs e)
        {
            MediaPlayer.Stop();
            LoadingScreen.Load(this.ScreenManager, true, PlayerIndex.One, new OptionsScreen());
        }

        protected override void OnCancel()
        {
           
            base.OnCancel();
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            // Starts the song, at volume 0.7 and repeating, only when a song exists, this instance
            // has not started it yet and sound is enabled.
            if (song != null && sound == false && activeSound == true)
            {
                MediaPlayer.Play(song);
                MediaPlayer.Volume = 0.7f;
                MediaPlayer.IsRepeating = true;
                sound = true;
            }
            foreach (var gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap)
                {
                    // A 1x1 rectangle at the tap point, so Intersects acts as a point-in-rectangle
                    // test.
                    Rectangle rectangleOrigin = new Rectangle((int)gesture.Position.X, (int)gesture.Position.Y, 1, 1);
                    if (rectangleOrigin.Intersects(helpRectangle))
                    {
                        MediaPlayer.Stop();
                        // The base input handling still runs afterward for the same frame.
                        LoadingScreen.Load(this.ScreenManager, true, PlayerIndex.One, new CreditsScreen());
                    }
               }
            }
            base.HandleInput(gameTime, input);
        }

        public override void Draw(GameTime gameTime)
        {
            textureHelp = ScreenManager.Game.Content.Load<Texture2D>("Images/InfoButton");
            textureCredits = ScreenManager.Game.Content.Load<Texture2D>("Images/Help");
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            // Drawn in its own batch before base.Draw, so anything the base menu draws lands on
            // top.
            spriteBatch.Draw(textureHelp, helpRectangle, Color.White);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
