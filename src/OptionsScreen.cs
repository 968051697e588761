/*
 * Runs the options screen, where the player switches sound on or off and picks the male or female
 * character. Both choices are kept through IsolatedStorage under the keys "sound" and
 * "femaleplayerselected". Activate loads textures and voice clips, builds the tiled sprites and
 * sets their tiles from the stored values. HandleInput then hit-tests taps and new left clicks
 * against those sprites, flips the state, passes it to IsolatedStorage.Grabar and plays a voice
 * clip when sound is on. Layout positions are in unscaled coordinates and are multiplied by
 * RatioResize, which only Draw refreshes, so hit-testing relies on Draw having run at least once.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Geometry_Pang
{
    class OptionsScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Created once in Activate and unloaded in Unload, so it owns every asset this screen
        /// loads.
        /// </summary>
        ContentManager content;


        SpriteFont gameFont;
        /// <summary>
        /// Fade amount from 0 to 1 while another screen covers this one; Update steps it and Draw
        /// uses it.
        /// </summary>
        float pauseAlpha;


        /// <summary>
        /// Filled by ReadHelp with the lines of Content/Instrucciones.txt, each line indented.
        /// </summary>
        StringBuilder instructions = new StringBuilder();
        Texture2D background, textureGUI, textureMalePlayer, textureFemalePlayer, textureSelectPlayer,textureSound;        
        Texture2D textureSelectPlayerText;
        Texture2D backButton;
        ArcadeButton BackButton;
        Random random = new Random();
        TiledSprite malePlayer, femalePlayer;
        TiledSprite soundButton;
        SoundEffect maleSound,femaleSound;
        /// <summary>
        /// Sound setting restored in Activate; it gates the voice clips and chooses the sound
        /// button tile (0 when on, 1 when off).
        /// </summary>
        bool sound;
        /// <summary>
        /// True while the female character is chosen; the chosen sprite shows tile 0 and the other
        /// shows tile 3.
        /// </summary>
        bool femalePlayerSelected = true;
        Vector2 position;
        /// <summary>
        /// Size of the whole instructions text in gameFont, set once ReadHelp has appended every
        /// line.
        /// </summary>
        Vector2 sizeInstructions;
        /// <summary>
        /// Scale from layout coordinates to the current screen, set at the start of every Draw.
        /// Until the first Draw it is zero, so every hit-test rectangle has zero size and matches
        /// no tap.
        /// </summary>
        Vector2 RatioResize;

        #endregion

        #region Initialization

        /// <summary>
        /// Start or Back on a gamepad, or Escape on the keyboard; it is evaluated in HandleInput
        /// for the controlling player.
        /// </summary>
        InputAction pauseAction;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OptionsScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            pauseAction = new InputAction(new Buttons[] { Buttons.Start, Buttons.Back }, new Keys[] { Keys.Escape }, true);
            instructions = new StringBuilder();
          
            this.position = Vector2.Zero;
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            // Assets load only on a fresh activation; a preserved instance keeps the fields it
            // already has.
            if (!instancePreserved)
            {
                if (content == null)
                {
                    // A screen-local manager rooted at "Content", so Unload frees only what this
                    // screen loaded.
                    content = new ContentManager(ScreenManager.Game.Services, "Content");
                }
                
                gameFont = content.Load<SpriteFont>("Fonts/Motorwerk");
                textureGUI = content.Load<Texture2D>("Images/gui_template");
                background = content.Load<Texture2D>("Images/MainBackground");
                textureMalePlayer = content.Load<Texture2D>("Images/cowboy4_retocado");
                textureFemalePlayer = content.Load<Texture2D>("Images/girl1");
                textureSelectPlayer = content.Load<Texture2D>("Images/RectangleSelectPlayer");
                textureSelectPlayerText = content.Load<Texture2D>("Images/select_player");
                textureSound = content.Load<Texture2D>("Images/soundButton");
                backButton = content.Load<Texture2D>("Images/BackButton");
                BackButton = new ArcadeButton(backButton, Vector2.Zero);
                // Must come after gameFont is loaded, because ReadHelp measures the text with it.
                ReadHelp();
                // Keeps the time spent loading from being counted as one long frame by the game
                // loop.
                ScreenManager.Game.ResetElapsedTime();
                
                // Positions are layout coordinates; Draw and HandleInputSprites both scale them by
                // RatioResize.
                soundButton = new TiledSprite(textureSound, 1, 2, new Vector2(400, 150));
                malePlayer = new TiledSprite(textureMalePlayer, 4, 4, new Vector2(400, 280));
                femalePlayer = new TiledSprite(textureFemalePlayer, 4, 4, new Vector2(500, 280));
                maleSound = content.Load<SoundEffect>("Sound/Male Voice - Yeah");
                femaleSound= content.Load<SoundEffect>("Sound/Female Voice Yeah");
                // When the stored value is false, the sound button switches to tile 1; when it is
                // true, the button keeps its default tile.
                sound = IsolatedStorage.Leer<bool>("sound");
                if(sound)
                    sound = true;
                else
                    soundButton.SetCurrentTileIndex(1);
                // Restores the character choice and sets tile 0 on the chosen sprite and tile 3 on
                // the other.
                femalePlayerSelected = IsolatedStorage.Leer<bool>("femaleplayerselected");
                if (femalePlayerSelected)
                {
                    femalePlayerSelected = true;
                    femalePlayer.SetCurrentTileIndex(0);
                    malePlayer.SetCurrentTileIndex(3);
                }
                else
                {
                    malePlayer.SetCurrentTileIndex(0);
                    femalePlayer.SetCurrentTileIndex(3);
                }
            }
           
        }


        public override void Deactivate()
        {
            base.Deactivate();
        }


        /// <summary>
        /// Unload graphics content to free up the memory
        /// </summary>
        public override void Unload()
        {
            content.Unload();
        }


      
        #endregion

        #region Update and Draw

        /// <summary>
        /// Update game
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Passes false in place of coveredByOtherScreen, so coverage only affects pauseAlpha
            // below.
            base.Update(gameTime, otherScreenHasFocus, false);

            // Steps by 1/32 per update, so going from 0 to fully covered (1) takes 32 updates, and
            // fading back takes as many.
            if (coveredByOtherScreen)
                this.pauseAlpha = Math.Min(this.pauseAlpha + 1f / 32, 1);
            else
                this.pauseAlpha = Math.Max(this.pauseAlpha - 1f / 32, 0);
        }


        /// <summary>
        /// Handle input
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Each gesture position is tested in order against the male sprite, the female sprite
            // and the sound button.
            if (input.Gestures.Count > 0)
            {
                foreach (var gesture in input.Gestures)
                {
                    Vector2 tap = gesture.Position;
                    
                    // The selection guard means tapping the character already chosen changes
                    // nothing, stores nothing and plays no clip.
                    if(HandleInputSprites(tap,malePlayer) && femalePlayerSelected==true)
                    {
                        femalePlayerSelected = false;
                        IsolatedStorage.Grabar<bool>("femaleplayerselected", false);
                        femalePlayer.SetCurrentTileIndex(3);
                        malePlayer.SetCurrentTileIndex(0);
                        if(sound)
                            maleSound.Play();
                    }                    
                    
                    if(HandleInputSprites(tap,femalePlayer) && femalePlayerSelected==false)
                    {
                        
                        femalePlayerSelected = true;
                        IsolatedStorage.Grabar<bool>("femaleplayerselected", true);
                        femalePlayer.SetCurrentTileIndex(0);
                        malePlayer.SetCurrentTileIndex(3);
                        if(sound)
                            femaleSound.Play();
                
                    }
                    // Every hit flips the setting, stores it and shows tile 1 for off or tile 0
                    // for on.
                    if (HandleInputSprites(tap, soundButton))
                    {
                        if (sound)
                        {
                            sound = false;
                            IsolatedStorage.Grabar<bool>("sound", false);
                            soundButton.SetCurrentTileIndex(1);                            
                           

                        }
                        else
                        {
                            sound = true;
                            IsolatedStorage.Grabar<bool>("sound", true);
                            soundButton.SetCurrentTileIndex(0);
                            
                            
                        }
                    }
                   
                }
            }
            // Mouse input repeats the same three actions, but only on a new left click, and it
            // tests the sound button first, then female, then male.
            MouseState mouse = input.CurrentMouseState;
            Vector2 tap2 = new Vector2(mouse.X, mouse.Y);

            if (input.IsNewLeftMouseClick())
            {
                if (HandleInputSprites(tap2, soundButton))
                {
                    if (sound)
                    {
                        sound = false;
                        IsolatedStorage.Grabar<bool>("sound", false);
                        soundButton.SetCurrentTileIndex(1);                        
                    }
                    else
                    {
                        sound = true;
                        IsolatedStorage.Grabar<bool>("sound", true);
                        soundButton.SetCurrentTileIndex(0);
                        
                    }
                }
                if(HandleInputSprites(tap2,femalePlayer) && femalePlayerSelected==false)
                {
                    femalePlayerSelected = true;
                    IsolatedStorage.Grabar<bool>("femaleplayerselected", true);
                    femalePlayer.SetCurrentTileIndex(0);
                    malePlayer.SetCurrentTileIndex(3);
                    if(sound)
                        femaleSound.Play();
                }
                if(HandleInputSprites(tap2,malePlayer) && femalePlayerSelected==true)
                {
                    femalePlayerSelected = false;
                    IsolatedStorage.Grabar<bool>("femaleplayerselected", false);
                    femalePlayer.SetCurrentTileIndex(3);
                    malePlayer.SetCurrentTileIndex(0);
                    if(sound)
                        maleSound.Play();
                }
             
            }

            // Pushes the pause menu over this screen for the same controlling player.
            if (BackButton.HandleInput(input))
            {
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
            }
                
           


                // Otherwise move the player position.
                Vector2 movement = Vector2.Zero;
                // Requires ControllingPlayer to have a value; the main menu loads this screen with
                // PlayerIndex.One.
                int i = (int)ControllingPlayer.Value;

                KeyboardState keyboardState = input.CurrentKeyboardStates[i];
                GamePadState gamePadState = input.CurrentGamePadStates[i];

                // True only on the update where a pad that was connected before now reports itself
                // disconnected.
                bool gamePadDisconnected = !gamePadState.IsConnected &&
                                           input.GamePadWasConnected[i];

                PlayerIndex player;
                // While the pause action fires or the pad has just dropped out, no movement is
                // computed.
                if (pauseAction.Evaluate(input, ControllingPlayer, out player) || gamePadDisconnected)
                {
                    
                }
                else
                {
                    
                    if (keyboardState.IsKeyDown(Keys.Left))
                        movement.X--;
                    if (keyboardState.IsKeyDown(Keys.Right))
                        movement.X++;
                    if (keyboardState.IsKeyDown(Keys.Up))
                        movement.Y--;
                    if (keyboardState.IsKeyDown(Keys.Down))
                        movement.Y++;

                    Vector2 thumbstick = gamePadState.ThumbSticks.Left;

                    movement.X += thumbstick.X;
                    // Subtracted because thumbstick Y grows upward while screen Y grows downward.
                    movement.Y -= thumbstick.Y;
                    // Clamps diagonals, e.g. Left+Up gives (-1,-1) with length about 1.414, which
                    // becomes about (-0.707,-0.707).
                    if (movement.Length() > 1)
                        movement.Normalize();
                }
            
        }

        private bool HandleInputSprites(Vector2 tap,TiledSprite tiledSprite)
        {
            // Scales the sprite's first-frame box to screen pixels; e.g. Position (400,280) with a
            // ratio of (1.5,1.5) gives an origin of (600,420) and a size of frameWidth*1.5 by
            // frameHeight*1.5.
            Rectangle rectangleOrigin = new Rectangle((int)(tiledSprite.Position.X*RatioResize.X), (int)(tiledSprite.Position.Y*RatioResize.Y), (int)(tiledSprite.frameWidth*RatioResize.X), (int)(tiledSprite.frameHeight*RatioResize.Y));

            Point handCenter = new Point((int)tap.X, (int)tap.Y);
            // Contains counts the left and top edges as inside and the right and bottom edges as
            // outside.
            if (rectangleOrigin.Contains(handCenter))
            {
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draw
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target,Color.CornflowerBlue, 0,0);
            // HandleInputSprites uses whatever value was stored here on the most recent Draw.
            RatioResize = ScreenManager.GetRatio();
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport view = ScreenManager.GraphicsDevice.Viewport;
            // The background is stretched to the full viewport instead of being scaled by
            // RatioResize.
            Rectangle viewRect = new Rectangle(0,0, view.Width, view.Height);
            spriteBatch.Begin();
            spriteBatch.Draw(background, viewRect, Color.White);
            // Draws the 600x400 region of the GUI texture as the panel at (100,70), then a 370x170
            // region centered at the top as the title plate.
            spriteBatch.Draw(textureGUI, new Vector2(100, 70) * RatioResize, new Rectangle(0, 0, 600, 400), Color.White, 0f, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
            spriteBatch.Draw(textureGUI, new Vector2(Constants.SCREEN_SIZEX / 2 - 185, 0 ) * RatioResize, new Rectangle(335, 400, 370, 170), Color.White, 0f, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
            string title = "OPTIONS";
            // Centers the title horizontally: half the layout width minus half the measured text
            // width. The whole position is then scaled, and so is the text.
            spriteBatch.DrawString(gameFont, title, new Vector2(Constants.SCREEN_SIZEX / 2 - gameFont.MeasureString(title).X * 0.5f, 25) * RatioResize, Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
           soundButton.Draw(spriteBatch, RatioResize);

           // Places the highlight 10 units left of and 39 units above whichever sprite is
           // selected.
           spriteBatch.Draw(textureSelectPlayer, !femalePlayerSelected ? new Vector2(malePlayer.Position.X - 10, malePlayer.Position.Y - 39) * RatioResize : new Vector2(femalePlayer.Position.X - 10, femalePlayer.Position.Y - 39) * RatioResize,new Rectangle(0,0,textureSelectPlayer.Width,textureSelectPlayer.Height),Color.White,0,Vector2.Zero,RatioResize,SpriteEffects.None,0);
           spriteBatch.DrawString(gameFont, "SOUND", new Vector2(170, 160) *RatioResize, Color.Red, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
            spriteBatch.DrawString(gameFont,"SELECT PLAYER",new Vector2(170,290)*RatioResize,Color.Red,0,Vector2.Zero,RatioResize,SpriteEffects.None,0);
                        
            malePlayer.Draw(spriteBatch,RatioResize);
            femalePlayer.Draw(spriteBatch,RatioResize);
            BackButton.Draw(spriteBatch, RatioResize);
            spriteBatch.End();
        
            // If the game is transitioning on or off, fade it out to black.
            if (TransitionPosition > 0 || pauseAlpha > 0)
            {
                // Combines the transition and the cover fade; e.g. a fully transitioned-on screen
                // (TransitionAlpha 1) under full cover (pauseAlpha 1) gives Lerp(0, 1, 0.5) = 0.5.
                float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);

                ScreenManager.FadeBackBufferToBlack(alpha);
            }
        }
        /// <summary>
        /// Reads the help file line by line into instructions. Any exception is swallowed, which
        /// leaves whatever lines were already appended and leaves sizeInstructions unchanged.
        /// </summary>
        private void ReadHelp()
        {

            // Read the help text from the included text file (on phone)
            try
            {
                using (System.IO.Stream stream = TitleContainer.
                    OpenStream("Content/Instrucciones.txt"))
                {
                    using (System.IO.StreamReader readStream =
                        new System.IO.StreamReader(stream))
                    {
                        string line;
                        while ((line = readStream.ReadLine()) != null)
                        {
                            // Prefixes each line with seven spaces and ends it with a newline.
                            instructions.AppendLine("       " + line);
                        }
                        sizeInstructions = gameFont.MeasureString(instructions);
                    }
                }
                
            }
            catch (System.Exception)
            {
                // the help text file name was probably typed incorrectly
            }
        }
    }
    #endregion

}
