/*
 * Runs one level of a ball-splitting shooter. It loads the textures, sounds and level file, then
 * drives a state machine that goes from loading to countdown, then to playing or boss, and ends in
 * gameover or end. The host calls HandleInput, Update and Draw each frame. HandleInput turns
 * keyboard, gamepad and touch input into moves, elevator rides and shots; Update advances the
 * level, resolves collisions and applies items; Draw paints everything scaled by the given ratio.
 * Enemies, items, rectangles and elevators live in the shared Level object, and hits only queue
 * removals, which run after the loops finish. LoadContent must run first, since it builds the
 * objects every other method uses.
 */
using Android.OS;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Geometry_Pang
{
    class GeometryPang
    {
        /// <summary>
        /// The starting value written into level.TimeLevel each time the game enters the countdown
        /// state. The stage-clear bonus and the end panel both read whatever is left of it.
        /// </summary>
        const int TIME_LEVEL = 120;

        /// <summary>
        /// Created in InitComponents at the constant spawn point and then moved to playerPosition.
        /// The same instance is reset and reused when a level is reloaded or the next level is
        /// loaded.
        /// </summary>
        Player player;

        Texture2D screenUI;

        Texture2D backgroundLevel;

        Texture2D texturePlayer;

        Texture2D textureZombie;
        /// <summary>
        /// These are the circle sprite sheets that GetTextureEnemy chooses by color string. Several
        /// of them load the same asset path, so those colors share one image.
        /// </summary>
        Texture2D textureCircle;
        Texture2D textureMummy;
        Texture2D textureDracula;
        Texture2D textureDemon;
        Texture2D textureRadioactive;
        Texture2D textureGhost;
        Texture2D texturePumpkin;
        Texture2D textureSkull;
        Texture2D textureFrankenstein;
        Texture2D textureCircleYellow;
        /// <summary>
        /// Every explosion field loads the same asset. The explode methods tell the explosions
        /// apart only by the ColorSprite tint they set.
        /// </summary>
        Texture2D textureCircleExplosion;
        Texture2D textureCircleExplosionYellow;

        Texture2D textureBox;
        Texture2D textureBoxPink;
        Texture2D textureBoxExplosion;
        Texture2D textureBoxExplosionPink;

        Texture2D textureHexagon;
        Texture2D textureHexagonBlue;

        Texture2D textureHexagonExplosion;
        Texture2D textureHexagonExplosionBlue;

        Texture2D textureLevelRectangleHorizontal;
        Texture2D textureLevelRectangleVertical;

        Texture2D textureGameMsg;

        Texture2D textureTileHook;
        Texture2D thumbstick;
        Texture2D textureFireButton;
        Texture2D textureTileFixedHook;
        Texture2D textureLaserShot;
        Texture2D textureIconWeapon;

        Texture2D textureItems;
        Texture2D textureFlamethrower;
        Texture2D textureBonusRectangle;

        Texture2D textureMenuButton;
        Texture2D textureReloadButton;
        Texture2D textureNextButton;
        
        Texture2D textureElevator;
        Texture2D textureElevatorButton;

        Texture2D textureShield;

        Texture2D textureRedBossLifeBar;
        Texture2D textureYellowBossLifeBar;

        Texture2D textureAlphaBar;

        Texture2D textureButtonDirection;
        Texture2D textureButtonDirectionExpanded;

        /// <summary>
        /// These effects are loaded only when the stored sound flag is on, and otherwise stay null.
        /// That is why every Play call is guarded by isSoundActive, by a null check or by both.
        /// </summary>
        SoundEffect mExplosionSound;
        SoundEffect playerVoiceYeah;
        SoundEffect playerGrunt;
        SoundEffect laserSound;
        SoundEffect shotSound;
        SoundEffect flameSound;
        SoundEffect rectangleSound;

        SoundEffectInstance mExplosionSoundInstance;
        SoundEffectInstance SoundShotInstance;

        /// <summary>
        /// Shared world state: the enemy, item, rectangle, elevator and enemy-shot collections, the
        /// removal queues and the level timers. LoadLevel fills it, and the update, collision and
        /// draw methods read and change it.
        /// </summary>
        Level level;
        /// <summary>
        /// Spawn point. It starts as the constant player position and is replaced by the last
        /// player element in the level file, if there is one. ReloadLevel and NextLevel place the
        /// player here again after loading.
        /// </summary>
        Vector2 playerPosition;

        /// <summary>
        /// Set only when the level file contains a boss element of type "circleboss". Update and
        /// Draw use it whenever levelSelected is 50, so that level's file must define one.
        /// </summary>
        CircleBoss circleBoss;

        /// <summary>
        /// Number of the level file that is loaded. NextLevel increments it. The value 50 sends the
        /// countdown into the boss state and hides every next-level option.
        /// </summary>
        public int levelSelected;

        bool femalePlayerSelected;

        public enum GameState
        {
            loading,
            countdown,
            playing,
            boss,
            gameover,
            end
        }
        /// <summary>
        /// The field is never initialised, so it starts at loading, the first enum member. The
        /// first Update call therefore runs the loading setup.
        /// </summary>
        GameState gameState;

        MsgGame msgGame;

        ShotManager shotManager;

        ArcadeButton fireButton;
        ArcadeButton MenuButton;
        ArcadeButton ReloadLevelButton;
        ArcadeButton NextLevelButton;
        ArcadeButton leftButton;
        ArcadeButton rightButton;
        ArcadeButton upButton;
        ArcadeButton downButton;

        /// <summary>
        /// While set, enemies stay paused, player contact with enemies is ignored, and new split
        /// enemies are created paused. UpdateStopwatch clears it when stopwatchCountdown runs out.
        /// </summary>
        bool isStopwatchPauseActive;

        /// <summary>
        /// Starts just under 3, so the drawn value (int)stopwatchCountdown + 1 reads 3, then 2,
        /// then 1 before the pause ends.
        /// </summary>
        private float stopwatchCountdown = 2.99f;

        bool isSoundActive;
        /// <summary>
        /// Set to zero on every entry to countdown and changed only through UpdateScore.
        /// ClearLevelDB compares it with the stored record for the level.
        /// </summary>
        int score;

        SpriteFont font;

        //collisions rectangles
        Rectangle left;
        /// <summary>
        /// Together with left, these are reused one-pixel edge strips. EnemyLevelRectangleCollision
        /// rewrites all four for each level rectangle before testing enemies against them.
        /// </summary>
        Rectangle right;
        Rectangle top;
        Rectangle bottom;

        /// <summary>
        /// Floating point-value texts for collected items. CreateMsgText adds them and
        /// UpdateMsgText drops each one once it becomes inactive.
        /// </summary>
        List<MsgText> msgTexts;
        /// <summary>
        /// Banner showing the level's background name. The loading state restarts it with the
        /// current name, and Draw shows it only while it is active.
        /// </summary>
        MsgText bgLevelName;

        System.Random random;

        public bool ContentLoaded;

        /// <summary>
        /// Latch that lets a held touch in the fire zone fire a non-flamethrower shot only once. It
        /// is cleared on the first frame with no touch inside that zone.
        /// </summary>
        bool touchFire;
        /// <summary>
        /// While true, ElevatorUp and ElevatorDown find the elevator but do not move the player.
        /// HandleInput sets it false at the end of every playing or boss frame.
        /// </summary>
        bool elevatorButtonTouch;
        bool sound;

        bool firePressed;
        bool elevatorButtonPressed;

        /// <summary>
        /// Cleared at the start of HandleInput and set by any move from pad, keyboard or touch. If
        /// it is still false after touch handling, the player switches to the idle pose.
        /// </summary>
        bool playerIsMoving;

        ScreenManager screenManager;
        ContentManager content;

        /// <summary>
        /// The scale passed to the last Draw call. HandleInput multiplies button positions by it
        /// before comparing them with touch positions, so the touch zones line up with the drawn
        /// buttons.
        /// </summary>
        Vector2 RatioResize;

        /// <summary>
        /// The previous and current states allow press-edge detection. An action fires only on the
        /// frame where a key was up last time and is down now, so holding the key does not repeat
        /// it.
        /// </summary>
        KeyboardState lastKeyboardState;
        KeyboardState currentKeyboardState;

        GamePadState lastGamePadState;
        GamePadState currentGamePadState;

        /// <summary>
        /// Stores the level number, creates the Level and the random source, and keeps the value
        /// IsolatedStorage.Leer returns for "femaleplayerselected". LoadContent later uses that
        /// flag to pick the player texture and voice sounds.
        /// </summary>
        public GeometryPang(int _level)
        {
            level = new Level();
            levelSelected = _level;
            random = new Random();

            femalePlayerSelected = IsolatedStorage.Leer<bool>("femaleplayerselected");
        }

        /// <summary>
        /// Loads every asset, parses the level file and builds the components. The order matters
        /// because later steps use what earlier steps create, so call this once before Update,
        /// HandleInput or Draw.
        /// </summary>
        public void LoadContent(ContentManager content, ScreenManager _screenManager)
        {
            this.content = content;

            screenUI = content.Load<Texture2D>("Images/MarkUI");

            textureCircle = content.Load<Texture2D>("Images/marbles-1");
            textureMummy = content.Load<Texture2D>("Images/marbles-4");
            textureDracula = content.Load<Texture2D>("Images/marbles-9");
            textureDemon = content.Load<Texture2D>("Images/marbles-6");
            textureRadioactive = content.Load<Texture2D>("Images/marbles-9");
            textureGhost = content.Load<Texture2D>("Images/marbles-9");
            texturePumpkin = content.Load<Texture2D>("Images/marbles-4");
            textureSkull = content.Load<Texture2D>("Images/marbles-6");
            textureFrankenstein = content.Load<Texture2D>("Images/marbles-14");
            textureCircleYellow = content.Load<Texture2D>("Images/marbles-12");
            textureBox = content.Load<Texture2D>("Images/marbles-15");
            textureBoxPink = content.Load<Texture2D>("Images/marbles-7");
            textureHexagon = content.Load<Texture2D>("Images/marbles-5");
            textureHexagonBlue = content.Load<Texture2D>("Images/marbles-8");
            textureLevelRectangleHorizontal = content.Load<Texture2D>("Images/LevelRectangleHorizontal");
            textureLevelRectangleVertical = content.Load<Texture2D>("Images/LevelRectangleVertical");
            textureGameMsg = content.Load<Texture2D>("Images/MsgGames");

            thumbstick = content.Load<Texture2D>("Images/thumbstick");
            textureTileHook = content.Load<Texture2D>("Images/TileHook");
            textureTileFixedHook = content.Load<Texture2D>("Images/TiledFixedHook");
            textureFireButton = content.Load<Texture2D>("Images/fire_button");
            textureLaserShot = content.Load<Texture2D>("Images/TiledLaser");
            textureIconWeapon = content.Load<Texture2D>("Images/TileIconWeapon");
            textureFlamethrower = content.Load<Texture2D>("Images/flamethrower");

            textureCircleExplosion = content.Load<Texture2D>("Images/circle_explosion");
            textureCircleExplosionYellow = content.Load<Texture2D>("Images/circle_explosion");
            textureBoxExplosion = content.Load<Texture2D>("Images/circle_explosion");
            textureBoxExplosionPink = content.Load<Texture2D>("Images/circle_explosion");
            textureHexagonExplosion = content.Load<Texture2D>("Images/circle_explosion");
            textureHexagonExplosionBlue = content.Load<Texture2D>("Images/circle_explosion");
            textureItems = content.Load<Texture2D>("Images/items");

            font = content.Load<SpriteFont>("Fonts/Motorwerk");
            textureBonusRectangle = content.Load<Texture2D>("Images/bonus_points");
            textureMenuButton = content.Load<Texture2D>("Images/MenuButton");
            textureNextButton = content.Load<Texture2D>("Images/NextLevelButton");
            textureReloadButton = content.Load<Texture2D>("Images/ReloadButton");

            textureElevator = content.Load<Texture2D>("Images/elevator");
            textureElevatorButton = content.Load<Texture2D>("Images/ElevatorButton");

            textureShield = content.Load<Texture2D>("Images/shield");

            textureRedBossLifeBar = content.Load<Texture2D>("Images/RedBossLifeBar");
            textureYellowBossLifeBar = content.Load<Texture2D>("Images/YellowBossLifeBar");

            textureAlphaBar = content.Load<Texture2D>("Images/alphaBar");

            textureButtonDirection = content.Load<Texture2D>("Images/left_button");
            textureButtonDirectionExpanded = content.Load<Texture2D>("Images/left_button2");

            // The sound flag must be read before LoadLevel, which loads the level's song only when
            // the flag is set.
            sound = IsolatedStorage.Leer<bool>("sound");
            isSoundActive = sound;

            if (sound)
            {
                mExplosionSound = content.Load<SoundEffect>("Sound/explosion4");
                mExplosionSoundInstance = mExplosionSound.CreateInstance();
                mExplosionSoundInstance.Volume = 0.2f;

                laserSound = content.Load<SoundEffect>("Sound/shot-03-laser_gun");
                shotSound = content.Load<SoundEffect>("Sound/Shoot1");
                SoundShotInstance = shotSound.CreateInstance();
                SoundShotInstance.Volume = 0.3f;

                flameSound = content.Load<SoundEffect>("Sound/Gas Flamer 006 Loop");

                rectangleSound = content.Load<SoundEffect>("Sound/RifleFX");

                // Picks between the two voice sets using the flag read in the constructor. This
                // runs only inside the sound block, so with sound off both voice fields stay null.
                if (!femalePlayerSelected)
                {
                    playerVoiceYeah = content.Load<SoundEffect>("Sound/Male Voice - Yeah");
                    playerGrunt = content.Load<SoundEffect>("Sound/Male Grunts-03");
                }
                else
                {
                    playerVoiceYeah = content.Load<SoundEffect>("Sound/Female Voice Yeah");
                    playerGrunt = content.Load<SoundEffect>("Sound/Female Grunts-05");
                }
            }

            if (!femalePlayerSelected)
            {
                texturePlayer = content.Load<Texture2D>("Images/cowboy4_retocado");
            }
            else
            {
                texturePlayer = content.Load<Texture2D>("Images/girl1");
            }

            playerPosition = new Vector2(Constants.PLAYER_POS_X, Constants.PLAYER_POS_Y);

            // Runs after every texture it hands to enemies, rectangles and the boss is loaded. It
            // runs before InitComponents, which reads level.backgroundName and the playerPosition
            // this call may replace.
            LoadLevel(levelSelected, content);

            // These textures are stored on level for enemy shots. LoadLevel does not read them, so
            // setting them after it is enough.
            level.textureZombiePuke = content.Load<Texture2D>("Images/zombie_puke");
            level.textureMummyToxic = content.Load<Texture2D>("Images/mummy_toxic");
            level.textureAtom = content.Load<Texture2D>("Images/radioactive_ball");
            level.textureDraculaLaser = content.Load<Texture2D>("Images/Dracula_Laser");
            level.texturePumpkinBall = content.Load<Texture2D>("Images/pumpkin_ball");
            level.textureDemonBall = content.Load<Texture2D>("Images/demon_ball");
            level.textureSkullBall = content.Load<Texture2D>("Images/skull_ball");

            screenManager = _screenManager;

            InitComponents();

            // Set last, so it is true only once every asset and component exists.
            ContentLoaded = true;
        }

        /// <summary>
        /// Builds the player, messages, shot manager, on-screen buttons, scratch rectangles and the
        /// text list. Only LoadContent calls it, so these objects persist and are reused across
        /// reloads and level changes.
        /// </summary>
        private void InitComponents()
        {
            level.Font = font;

            // The player is built at the constant spawn point and then moved to the position the
            // level file may have set.
            player = new Player(texturePlayer, textureShield, new Vector2(Constants.PLAYER_POS_X, Constants.PLAYER_POS_Y), 4, 4, 0, 0, 10, false);

            player.SetPosition(playerPosition);

            // Centres the message on x = 400 minus half the texture width. For example, a
            // 300-pixel-wide texture starts at x 250.
            msgGame = new MsgGame(textureGameMsg, 3, 1, new Vector2(400 - textureGameMsg.Width * 0.5f, 75));

            shotManager = new ShotManager(textureTileHook, textureTileFixedHook, textureLaserShot, textureFlamethrower, textureIconWeapon);

            // The fire button sits 25 units in from the right edge and 10 up from the bottom, in
            // unscaled virtual coordinates.
            fireButton = new ArcadeButton(textureFireButton, new Vector2(Constants.SCREEN_SIZEX - textureFireButton.Width - 25, Constants.SCREEN_SIZEY - textureFireButton.Height - 10));
            MenuButton = new ArcadeButton(textureMenuButton, new Vector2(200, 275));
            ReloadLevelButton = new ArcadeButton(textureReloadButton, new Vector2(350, 390));
            NextLevelButton = new ArcadeButton(textureNextButton, new Vector2(500, 275));

            // Only the reload and next buttons get pressed handlers. HandleInput feeds them input
            // in the end and gameover states, and their handlers call ReloadLevel and NextLevel.
            ReloadLevelButton.pressed += new EventHandler<EventArgs>(ReloadLevelButtonPressed);
            NextLevelButton.pressed += new EventHandler<EventArgs>(NextLevelButtonPressed);

            // Both direction buttons use the expanded texture. The right one is placed at that
            // texture's width plus 50 and is flipped horizontally to point the other way.
            leftButton = new ArcadeButton(textureButtonDirectionExpanded, new Vector2(20, Constants.SCREEN_SIZEY - textureButtonDirectionExpanded.Height));
            rightButton = new ArcadeButton(textureButtonDirectionExpanded, new Vector2(textureButtonDirectionExpanded.Width + 50, Constants.SCREEN_SIZEY - textureButtonDirectionExpanded.Height));
            rightButton.flip_horizontal = true;
            // The two elevator buttons sit just right of screen centre. The down button is the
            // same texture flipped vertically.
            downButton = new ArcadeButton(textureElevatorButton, new Vector2(Constants.SCREEN_SIZEX / 2 + textureElevatorButton.Width, Constants.SCREEN_SIZEY - textureElevatorButton.Height - 10));
            upButton = new ArcadeButton(textureElevatorButton, new Vector2(Constants.SCREEN_SIZEX / 2 + textureElevatorButton.Width * 2 + 10, Constants.SCREEN_SIZEY - textureElevatorButton.Height - 10));
            downButton.flip_vertical = true;

            left = new Rectangle(0, 0, 0, 0);
            right = new Rectangle(0, 0, 0, 0);
            top = new Rectangle(0, 0, 0, 0);
            bottom = new Rectangle(0, 0, 0, 0);

            msgTexts = new List<MsgText>();

            // Created with the name LoadLevel just set. Later levels reuse this object because the
            // loading state calls StartMsg with the current name.
            bgLevelName = new MsgText(200, 320, font, level.backgroundName);
            bgLevelName.ColorText = Color.Yellow;

            // Shot sounds reach the shot manager only when sound is on. Otherwise it never
            // receives them.
            if (sound)
                shotManager.GetSounds(shotSound, laserSound, flameSound);
        }

        /// <summary>
        /// Advances the game by one frame according to gameState. Collision and item methods called
        /// here can change gameState partway through a frame, which is why some later checks look
        /// at it again.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            switch(gameState)
            {
                case GameState.loading:
                    // Entered at startup and after every reload or next level. It restarts the
                    // timer and score, then centres the banner: with an 800-wide screen and a
                    // 200-wide name, x = 400 − 100 = 300.
                    gameState = GameState.countdown;
                    level.TimeLevel = TIME_LEVEL;
                    score = 0;
                    bgLevelName.StartMsg(Constants.SCREEN_SIZEX * 0.5f - font.MeasureString(level.backgroundName).X * 0.5f, 340, level.backgroundName);
                    msgGame.StartMsg("ready");
                break;
                case GameState.countdown:
                bgLevelName.Update(gameTime);
                msgGame.Update(gameTime);
                // Only the countdown timer and the two messages advance here. Enemies and the
                // player do not update until play starts.
                level.levelCountDown -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (level.levelCountDown <= 0)
                    {
                        level.stopTimeLevel = false;

                        // Refilled now so the next reload or level starts a full countdown.
                        level.levelCountDown = 2.99f;

                        if (level.song != null)
                        {
                            MediaPlayer.Play(level.song);
                        }

                        // Level 50 takes the boss path and unpauses circleBoss, so that level's
                        // file must supply one.
                        if (levelSelected == 50)
                        {
                            //Boss
                            gameState = GameState.boss;
                            circleBoss.pause = false;
                        }
                        else
                        {
                            gameState = GameState.playing;
                        }
                        // Enemies receive SetPause(false) only here, when play begins.
                        InitEnemyMovement();
                    }
                    break;
                case GameState.playing:
                    // The order is significant. CheckCollisions only queues hit enemies, so
                    // RemoveEnemies must follow it. Gravity runs after the player's own update so
                    // landing and falling use this frame's position.
                    level.Update(gameTime);
                    UpdateItems();
                    player.Update(gameTime);
                    GravityPlayer();
                    shotManager.Update(gameTime);
                    EnemyShotsCollisions();
                    CheckCollisions();
                    RemoveEnemies();
                    UpdateMsgText(gameTime);
                    UpdateStopwatch(gameTime);

                    // When the timer reaches zero or below, the game ends and the time-over
                    // message starts.
                    if (level.TimeLevel <= 0.0f)
                    {
                        GameOver();

                        msgGame.StartMsg("time_over");
                    }

                    // The state check stops a frame that already ended in game over, from a hit or
                    // a timeout, from also counting as a stage clear.
                    if (gameState == GameState.playing && AllEnemiesAreDead())
                    {
                        StageClear();
                    }
                    break;

                case GameState.boss:

                    // The boss moves first, then the same step as in playing, plus the boss
                    // checks. The stage ends only when circleBoss reports it is destroyed, never
                    // when the other enemy lists empty.
                    circleBoss.Update(gameTime);
                    level.Update(gameTime);
                    UpdateItems();
                    player.Update(gameTime);
                    shotManager.Update(gameTime);
                    CheckCollisions();
                    CheckBossCollision();
                    UpdateStopwatch(gameTime);
                    UpdateMsgText(gameTime);
                    GravityPlayer();

                    // A destroyed boss wins over a game over. If a collision earlier in this frame
                    // moved the game to gameover, the boss is paused and the side the player was
                    // hit from is worked out.
                    if (circleBoss.IsDestroyed())
                    {
                        StageClear();
                    }
                    else if (gameState == GameState.gameover)
                    {
                        GameOver();
                        PlayerHitZone(circleBoss);
                        circleBoss.pause = true;
                    }

                    // This time check runs after the boss checks, just as in the playing state.
                    if (level.TimeLevel <= 0.0f)
                    {
                        GameOver();

                        msgGame.StartMsg("time_over");
                    }

                    break;
                // After a game over only the player keeps animating. GameOver has already paused
                // the enemies and stopped the timer.
                case GameState.gameover:
                    player.Update(gameTime);
                    break;
                // The player and the level keep updating behind the end panel, while input only
                // looks for reload or next level.
                case GameState.end:
                    player.Update(gameTime);
                    level.Update(gameTime);
                    break;

            }
        }
        private void UpdateParticles(GameTime gameTime)
        {
            Vector3 cameraPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 cameraTarget = new Vector3(0, 0, -2);

            float aspectRatio;

            Viewport viewport = screenManager.Game.GraphicsDevice.Viewport;
            aspectRatio = (float)viewport.Width / (float)screenManager.Game.GraphicsDevice.Viewport.Height;

            Matrix viewMatrix = Matrix.CreateLookAt(cameraPosition, cameraTarget, Vector3.Up);
            Matrix projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspectRatio, 1.0f, 10000.0f);
        }

        /// <summary>
        /// Reads the current input and routes it by state: gamepad and keyboard first, then touch
        /// zones in playing or boss. In end or gameover only reload and next-level input is
        /// accepted.
        /// </summary>
        public void HandleInput(InputState input)
        {
            // The current state becomes the previous one before the new state is read. The pad and
            // keyboard handlers depend on this pair for press edges.
            lastKeyboardState = currentKeyboardState;
            currentKeyboardState = input.CurrentKeyboardStates[0];

            lastGamePadState = currentGamePadState;
            currentGamePadState = input.CurrentGamePadStates[0];

            // Reset every frame, so the idle pose applies unless some handler moved the player
            // this frame.
            playerIsMoving = false;

            HandleInputPad();
            HandleInputKeyboard();

            if (gameState == GameState.playing || gameState == GameState.boss)
            {
                // Each touch point is tested against every zone independently, so two fingers can
                // move and fire in the same frame.
                TouchCollection touchCollection = TouchPanel.GetState();
                bool touchFirePressed = false;
                bool touchWidePressed = false;

                foreach (TouchLocation tl in touchCollection)
                {
                    if (tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                    {
                        // The zone spans from 30 units left of the button to 25 past its right
                        // edge, and covers everything from 15 units above its top downward. With
                        // ratio 1, a button at x 600 that is 100 wide accepts x 570 to 725.
                        if (tl.Position.X >= (fireButton.position.X - 30) * RatioResize.X && tl.Position.X <= (fireButton.position.X + textureFireButton.Width + 25) * RatioResize.X && tl.Position.Y >= (fireButton.position.Y - 15) * RatioResize.Y)
                        {
                            // The flamethrower fires on every frame the zone is touched. Other
                            // shots fire once per press through the touchFire latch.
                            if (shotManager.shot is FlamethrowerShot)
                            {
                                shotManager.shot.Fire(player.spritePos.X, player.spritePos.Y);
                            }
                            else
                            {
                                touchFirePressed = true;

                                if (!touchFire)
                                {
                                    // Shots start at the player's horizontal centre and at
                                    // spritePos.Y plus the player's height. The flamethrower
                                    // instead starts at spritePos itself.
                                    shotManager.shot.Fire(player.spritePos.X + player.frameWidth / 2, player.spritePos.Y + player.rectangle.Height);
                                    touchFire = true;
                                }
                            }
                            
                        }
                    }

                    if(tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                    {
                        // The up-button zone is the button's width, starting 15 units above it,
                        // scaled by RatioResize like the fire zone.
                        if (tl.Position.X >= upButton.position.X * RatioResize.X && tl.Position.X <= (upButton.position.X + textureElevatorButton.Width) * RatioResize.X && tl.Position.Y >= (upButton.position.Y - 15) * RatioResize.Y)
                        {
                            ElevatorUp();
                        }
                    }

                    if (tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                    {
                        if (tl.Position.X >= downButton.position.X * RatioResize.X && tl.Position.X <= (downButton.position.X + textureElevatorButton.Width) * RatioResize.X && tl.Position.Y >= (downButton.position.Y - 15) * RatioResize.Y)
                        {
                            ElevatorDown();
                        }
                    }

                    if (gameState == GameState.playing || gameState == GameState.boss)
                    {
                        if (tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                        {
                            //Move left
                            if (tl.Position.X >= (leftButton.position.X - 25) * RatioResize.X && tl.Position.X <= (leftButton.position.X + textureButtonDirectionExpanded.Width + 10) * RatioResize.X && tl.Position.Y >= (leftButton.position.Y - 15) * RatioResize.Y)
                            {
                                // Touch moves use a step of 0.5, half the 1 used by pad and
                                // keyboard.
                                player.Move(level.levelRectangles, -0.5f);
                                playerIsMoving = true;

                                // Moving while the flamethrower is selected cancels the flame, so
                                // it burns only while the player stands still.
                                if (shotManager.shot is FlamethrowerShot)
                                {
                                    shotManager.shot.Reset();
                                }

                                // Skips the right-button test for this same touch point, so a
                                // touch lying in both zones moves left only.
                                continue;
                            }
                        }

                        if (tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                        {
                            //Move right
                            if (tl.Position.X >= rightButton.position.X * RatioResize.X && tl.Position.X <= (rightButton.position.X + textureButtonDirectionExpanded.Width + 30) * RatioResize.X && tl.Position.Y >= (rightButton.position.Y - 35) * RatioResize.Y)
                            {
                                // The right zone reaches 30 units past the button and starts 35
                                // units above it, wider than the left zone's margins.
                                player.Move(level.levelRectangles, 0.5f);
                                playerIsMoving = true;

                                if (shotManager.shot is FlamethrowerShot)
                                {
                                    shotManager.shot.Reset();
                                }
                            }
                        }
                    }
                }
                // The latch clears only when no touch is inside the fire zone this frame, so
                // lifting the finger re-arms a single shot.
                if (!touchFirePressed)
                {
                    touchFire = false;
                }

                if (!touchWidePressed)
                {
                    elevatorButtonTouch = false;
                }

                // Applied after all touch points, so any earlier pad, keyboard or touch move this
                // frame keeps the walking pose.
                if (!playerIsMoving)
                {
                    player.SetIdlePosition();
                }
            }
            else if (gameState == GameState.end)
            {
                if (gameState == GameState.end || gameState == GameState.gameover)
                {
                    // Buttons handle their own input and raise pressed, which runs ReloadLevel or
                    // NextLevel. The next-level button is never fed input on level 50.
                    ReloadLevelButton.HandleInput(input);
                }

                if (levelSelected != 50)
                {
                    NextLevelButton.HandleInput(input);
                }
            }
            else if (gameState == GameState.gameover)
            {
                ReloadLevelButton.HandleInput(input);
            }
        }

        private void HandleInputMouse(InputState input)
        {

        }

        /// <summary>
        /// Gamepad control. The left stick moves and rides elevators, and A fires. In end and
        /// gameover, edges of Y and A reload or advance.
        /// </summary>
        public void HandleInputPad()
        {
            if (gameState == GameState.playing || gameState == GameState.boss)
            {
                Vector2 position = currentGamePadState.ThumbSticks.Left;

                if (shotManager.shot is FlamethrowerShot)
                {
                    // The ±0.7 threshold keeps a slight diagonal tilt from triggering an elevator
                    // while walking.
                    if (position.Y < -0.7)
                    {
                        ElevatorDown();
                        shotManager.shot.Reset();
                    }
                    else if (position.Y > 0.7)
                    {
                        ElevatorUp();
                        shotManager.shot.Reset();
                    }

                    // Any nonzero horizontal stick value moves the player at full step. There is
                    // no dead zone.
                    if (position.X < 0)
                    {
                        player.Move(level.levelRectangles, -1f);
                        playerIsMoving = true;
                        shotManager.shot.Reset();
                    }
                    else if (position.X > 0)
                    {
                        player.Move(level.levelRectangles, 1f);
                        playerIsMoving = true;
                        shotManager.shot.Reset();
                    }
                    else if (currentGamePadState.Buttons.A == ButtonState.Pressed)
                    {
                        // In this chain A is considered only when the stick's X is exactly 0, and
                        // the flame starts only if it is not already firing. With no movement and
                        // no A the flame is reset, so it burns only while A is held and the stick
                        // is still.
                        if (!shotManager.shot.fire)
                        {
                            shotManager.shot.Fire(player.spritePos.X, player.spritePos.Y);
                        }
                    }
                    else
                    {
                        shotManager.shot.Reset();
                    }
                }
                else
                {
                    //Elevators
                    if (position.Y < -0.7)
                    {
                        ElevatorDown();
                    }
                    else if (position.Y > 0.7)
                    {
                        ElevatorUp();
                    }

                    if (position.X < 0)
                    {
                        player.Move(level.levelRectangles, -1f);
                        playerIsMoving = true;
                    }
                    else if (position.X > 0)
                    {
                        player.Move(level.levelRectangles, 1f);
                        playerIsMoving = true;
                    }

                    // A normal shot fires only on the frame A goes from released to pressed.
                    // Holding A does not repeat it.
                    if (lastGamePadState.Buttons.A == ButtonState.Released && currentGamePadState.Buttons.A == ButtonState.Pressed)
                    {
                        shotManager.shot.Fire(player.spritePos.X + player.frameWidth / 2, player.spritePos.Y + player.rectangle.Height);
                    }
                }
            }
            else if (gameState == GameState.end)
            {
                // On the end screen Y reloads the same level. A advances to the next level unless
                // this is level 50.
                if (lastGamePadState.Buttons.Y == ButtonState.Released && currentGamePadState.Buttons.Y == ButtonState.Pressed)
                {
                    ReloadLevel();
                }

                if (levelSelected != 50)
                {
                    if (lastGamePadState.Buttons.A == ButtonState.Released && currentGamePadState.Buttons.A == ButtonState.Pressed)
                    {
                        NextLevel();
                    }
                }
            }
            else if (gameState == GameState.gameover)
            {
               if (lastGamePadState.Buttons.Y == ButtonState.Released && currentGamePadState.Buttons.Y == ButtonState.Pressed)
               {
                   ReloadLevel();
               }
            }
        }

        /// <summary>
        /// Keyboard control, mirroring the pad. Left, Right, Up and Down are checked in that order,
        /// and only the first held key acts.
        /// </summary>
        public void HandleInputKeyboard()
        {
            if (gameState == GameState.playing || gameState == GameState.boss)
            {
                if (shotManager.shot is FlamethrowerShot)
                {
                    // In the flamethrower branch Space is reached only when no arrow key is held,
                    // and any arrow resets the flame.
                    if (currentKeyboardState.IsKeyDown(Keys.Left))
                    {
                        player.Move(level.levelRectangles, -1f);
                        playerIsMoving = true;
                        shotManager.shot.Reset();
                    }
                    else if (currentKeyboardState.IsKeyDown(Keys.Right))
                    {
                        player.Move(level.levelRectangles, 1f);
                        playerIsMoving = true;
                        shotManager.shot.Reset();
                    }
                    else if (currentKeyboardState.IsKeyDown(Keys.Up))
                    {
                        ElevatorUp();
                        shotManager.shot.Reset();
                    }
                    else if (currentKeyboardState.IsKeyDown(Keys.Down))
                    {
                        ElevatorDown();
                        shotManager.shot.Reset();
                    }
                    else if (currentKeyboardState.IsKeyDown(Keys.Space))
                    {
                        // Space starts the flame when shot.fire is false and calls Reset when it
                        // is true.
                        if (!shotManager.shot.fire)
                        {
                            shotManager.shot.Fire(player.spritePos.X, player.spritePos.Y);
                        }
                        else
                        {
                            shotManager.shot.Reset();
                        }
                    }

                }
                else
                {
                    if (currentKeyboardState.IsKeyDown(Keys.Left))
                    {
                        player.Move(level.levelRectangles, -1f);
                        playerIsMoving = true;
                    }else if (currentKeyboardState.IsKeyDown(Keys.Right))
                    {
                        player.Move(level.levelRectangles, 1f);
                        playerIsMoving = true;
                    }
                    else if (currentKeyboardState.IsKeyDown(Keys.Up))
                    {
                        ElevatorUp();
                    }
                    else if (currentKeyboardState.IsKeyDown(Keys.Down))
                    {
                        ElevatorDown();
                    }

                    // Other shots fire only on the frame Space goes from up to down.
                    if (lastKeyboardState.IsKeyUp(Keys.Space) && currentKeyboardState.IsKeyDown(Keys.Space))
                    {
                        shotManager.shot.Fire(player.spritePos.X + player.frameWidth / 2, player.spritePos.Y + player.rectangle.Height);
                    }
                }
            }
            else if(gameState == GameState.end)
            {
                // R reloads on press. Space advances only when levelSelected is not 50.
                if (lastKeyboardState.IsKeyUp(Keys.R) && currentKeyboardState.IsKeyDown(Keys.R))
                {
                    ReloadLevel();
                }

                if (levelSelected != 50)
                {
                    if (lastKeyboardState.IsKeyUp(Keys.Space) && currentKeyboardState.IsKeyDown(Keys.Space))
                    {
                        NextLevel();
                    }
                }
            }
            else if(gameState == GameState.gameover)
            {
                if (lastKeyboardState.IsKeyUp(Keys.R) && currentKeyboardState.IsKeyDown(Keys.R))
                {
                    ReloadLevel();
                }
            }
        }

        /// <summary>
        /// Paints the frame in a fixed order, each call over the previous ones: background, UI
        /// overlay, shots, shield, player, level, buttons, boss, banner, messages, HUD, then
        /// state-specific overlays. Every position is scaled by ratio, which is also saved for
        /// touch handling.
        /// </summary>
        public void Draw(SpriteBatch batch, Vector2 ratio)
        {
            // Saved for HandleInput, which scales its touch zones with the ratio from the most
            // recent draw.
            RatioResize = ratio;

            batch.Draw(backgroundLevel, Vector2.Zero, new Rectangle(0, 0, backgroundLevel.Width, backgroundLevel.Height), Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);

            // The overlay is skipped once its texture has been disposed, while the rest of the
            // frame still draws.
            if (!screenUI.IsDisposed)
            {
                batch.Draw(screenUI, Vector2.Zero, new Rectangle(0, 0, screenUI.Width, screenUI.Height), Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
            }

            shotManager.Draw(batch, RatioResize);

            // The shield goes down before the player, so the player sprite appears in front of it.
            if (player.shieldActive)
            {
                batch.Draw(player.shield, player.spritePos * RatioResize, new Rectangle(0, 0, player.shield.Width, player.shield.Height), Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
            }

            player.Draw(batch, RatioResize);

            level.Draw(batch, RatioResize);

            leftButton.Draw(batch, RatioResize);
            rightButton.Draw(batch, RatioResize);
            fireButton.Draw(batch, RatioResize);
            upButton.Draw(batch, RatioResize);
            downButton.Draw(batch, RatioResize);

            // The boss and its bars draw only on level 50 while the boss is alive. The red bar is
            // drawn at full size first, with the yellow bar over it.
            if (levelSelected == 50 && !circleBoss.IsDestroyed())
            {
                circleBoss.Draw(batch, RatioResize);
                batch.Draw(circleBoss.textureRedBossLifeBar, new Vector2(circleBoss.spritePos.X, circleBoss.spritePos.Y - 20) * RatioResize, new Rectangle(0, 0, textureRedBossLifeBar.Width, textureRedBossLifeBar.Height), Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
                // The yellow source rectangle is livePoints wide. With livePoints at 60 the bar
                // shows 60 texture pixels of yellow over the red, before scaling.
                batch.Draw(circleBoss.textureYellowBossLifeBar, new Vector2(circleBoss.spritePos.X, circleBoss.spritePos.Y - 20) * RatioResize, new Rectangle(0, 0, circleBoss.livePoints, circleBoss.BarHeight), Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
            }

            // A translucent strip is drawn under the level name only while the banner is active.
            if (bgLevelName.isActive)
            {
                batch.Draw(textureAlphaBar, new Vector2(50, 340) * RatioResize, new Rectangle(0, 0, textureAlphaBar.Width, textureAlphaBar.Height), Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
                bgLevelName.Draw(batch, RatioResize);
            }

            msgGame.Draw(batch, RatioResize);

            foreach (MsgText t in msgTexts)
            {
                t.Draw(batch, RatioResize);
            }

            // Level number and score are drawn at fixed virtual positions, scaled like everything
            // else.
            batch.DrawString(font, "LEVEL " + levelSelected, new Vector2(330, 410) * RatioResize, Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
            batch.DrawString(font, "SCORE " + score, new Vector2(330, 440) * RatioResize, Color.Yellow, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);

            {
                Vector2? thumbstickCenter = VirtualThumbsticks.LeftThumbstickCenter;
                if(thumbstickCenter != null)
                {
                    // The thumbstick is drawn at its reported screen position, centred on it,
                    // without RatioResize scaling.
                    batch.Draw(thumbstick, VirtualThumbsticks.LeftThumbstickCenter.Value - new Vector2(thumbstick.Width / 2f, thumbstick.Height / 2f), Color.Green);
                }


                if (isStopwatchPauseActive)
                {
                    // Shows the whole seconds left plus one: 2.99 shows 3 and 0.2 shows 1.
                    batch.DrawString(font, "" + ((int)stopwatchCountdown + 1), new Vector2(390, 180) * RatioResize, Color.Blue, 0, Vector2.Zero, 2 * RatioResize, SpriteEffects.None, 0);
                }

                if (gameState == GameState.countdown)
                {
                    // Uses the same rounding as the stopwatch, so a countdown value of 0.4 shows
                    // 1.
                    batch.DrawString(font, "" + ((int)level.levelCountDown + 1), new Vector2(390, 180) * RatioResize, Color.DarkMagenta, 0, Vector2.Zero, 2 * RatioResize, SpriteEffects.None, 0);
                }

                if (gameState == GameState.end)
                {
                    // The end panel appears only in the end state. The next button is drawn only
                    // when levelSelected is not 50, matching the input checks.
                    batch.Draw(textureBonusRectangle, new Vector2(Constants.SCREEN_SIZEX / 2 - textureBonusRectangle.Width * 0.5f, 140) * RatioResize, new Rectangle(0, 0, textureBonusRectangle.Width, textureBonusRectangle.Height), Color.White, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);
                    // Shows the time bonus that StageClear added, whole seconds plus one × 50.
                    // Example: 37.6 s left shows "38 X 50 = 1900".
                    batch.DrawString(font, (int)(level.TimeLevel + 1) + " X 50 = " + (int)(level.TimeLevel + 1) * 50, new Vector2(300, 190) * RatioResize, Color.LightYellow, 0, Vector2.Zero, RatioResize, SpriteEffects.None, 0);

                    ReloadLevelButton.Draw(batch, RatioResize);

                    if (levelSelected != 50)
                    {
                        NextLevelButton.Draw(batch, RatioResize);
                    }
                }

                if (gameState == GameState.gameover)
                {
                    ReloadLevelButton.Draw(batch, RatioResize);
                }
            }
        }

        /// <summary>
        /// Moves the player to the paired level if they stand on the roof of an "up" elevator. The
        /// Y target comes from destiny_y, which FindDestinyElevators set when the level loaded.
        /// </summary>
        private void ElevatorUp()
        {
            foreach(Elevator e in level.elevators)
            {
                if (e.direction.Equals("up") && player.rectangle.Intersects(e.roof))
                {
                    elevatorButtonPressed = true;
                    if (!elevatorButtonTouch)
                    {
                        // Puts the player's feet at destiny_y. With destiny_y 150 and a player 48
                        // high, spritePos.Y becomes 102.
                        player.spritePos.Y = e.destiny_y - player.rectangle.Height;
                    }
                }
            }
        }

        /// <summary>
        /// The "down" counterpart of ElevatorUp, also matched by the player standing on the
        /// elevator's roof.
        /// </summary>
        private void ElevatorDown()
        {
            foreach (Elevator e in level.elevators)
            {
                if (e.direction.Equals("down") && player.rectangle.Intersects(e.roof))
                {
                    elevatorButtonPressed = true;
                    if (!elevatorButtonTouch)
                    {
                        // Places the feet at destiny_y plus the elevator's height. With destiny_y
                        // 100, Height 20 and a player 48 high, Y becomes 72.
                        player.spritePos.Y = e.destiny_y + e.Height - player.rectangle.Height;
                    }

                }
            }
        }

        /// <summary>
        /// Reads the level's XML file and adds its background, boss, enemies, rectangles,
        /// elevators, spawn point and song to the game. It only adds to level's collections, so
        /// callers run level.Reset first when reloading.
        /// </summary>
        private void LoadLevel(int numLevel, ContentManager content)
        {
            XDocument doc;

            // The path is built from the number, so level 7 opens "Content/levels/level7.lvl".
            // TitleContainer.OpenStream throws if that file is not present.
            using (Stream stream = TitleContainer.OpenStream("Content/levels/level" + numLevel + ".lvl"))
            {
                doc = XDocument.Load(stream);
            }

            // Every later query searches below all level elements of the document.
            IEnumerable<XElement> levels = doc.Document.Descendants("level");

            string path = "";

            // If several background elements exist, the last one wins.
            foreach(XElement back in levels.Descendants("background"))
            {
                path = back.Attribute("type").Value;
            }

            // The name keeps the characters of the type attribute from index 11 up to its last
            // four. Both Substring calls need at least 15 characters, or they throw
            // ArgumentOutOfRangeException.
            this.level.backgroundName = path.Substring(11);
            this.level.backgroundName = this.level.backgroundName.Substring(0, this.level.backgroundName.Length - 4);

            // The texture asset name is the whole attribute minus its last four characters, under
            // "Images/".
            backgroundLevel = content.Load<Texture2D>("Images/" + path.Substring(0, path.Length - 4));

            foreach(XElement boss in levels.Descendants("boss"))
            {
                // Convert.ToInt16 throws FormatException on non-numeric text and OverflowException
                // outside −32768 to 32767. The same holds for every numeric attribute read in this
                // method.
                int x = Convert.ToInt16(boss.Attribute("x").Value);
                int y = Convert.ToInt16(boss.Attribute("y").Value);
                int width = Convert.ToInt16(boss.Attribute("width").Value);
                int height = Convert.ToInt16(boss.Attribute("height").Value);
                string type = boss.Attribute("type").Value;

                if (type.Equals("circleboss"))
                {
                    // The boss uses the frankenstein sheet and both life-bar textures. Boss types
                    // other than "circleboss" are skipped and leave circleBoss unset.
                    circleBoss = new CircleBoss(textureFrankenstein, textureRedBossLifeBar, textureYellowBossLifeBar, new Vector2(x, y), 1 , 1, 0, 1, 100, true);
                    circleBoss.SetScale();
                }
            }

            foreach (XElement entity in levels.Descendants("entity"))
            {
                int x = Convert.ToInt16(entity.Attribute("x").Value);
                int y = Convert.ToInt16(entity.Attribute("y").Value);
                int width = Convert.ToInt16(entity.Attribute("width").Value);
                int height = Convert.ToInt16(entity.Attribute("height").Value);
                string size = entity.Attribute("size").Value;
                string color = entity.Attribute("color").Value;
                string type = entity.Attribute("type").Value;

                // Type and color strings are compared exactly, including case. An entity with an
                // unknown type is skipped without error.
                if (type.Equals("circle"))
                {
                    // The circle's texture comes from its color string through GetTextureEnemy,
                    // and SetColor receives the same string.
                    Circle myCircle = new Circle(GetTextureEnemy(color), new Vector2(x, y), 1, 1, 0, 0, 10, true);
                    myCircle.SetColor(color);
                    myCircle.ApplySize(size);
                    myCircle.Play();
                    this.level.circles.Add(myCircle);

                }
                else if (type.Equals("box"))
                {
                    Box myBox;

                    // Only "pink" gets its own texture and a SetColor call. Every other color uses
                    // the plain box texture without SetColor.
                    if (color.Equals("pink"))
                    {
                        myBox = new Box(textureBoxPink, new Vector2(x, y), 1, 1, 0, 0, 10, false);
                        myBox.SetColor(color);
                    }
                    else
                    {
                        myBox = new Box(textureBox, new Vector2(x, y), 1, 1, 0, 0, 10, false);
                    }

                    myBox.ApplySize(size);
                    // SetRectangle runs after ApplySize, so the box's collision rectangle reflects
                    // its final size.
                    myBox.SetRectangle();
                    myBox.Play();
                    this.level.boxes.Add(myBox);
                }
                else if (type.Equals("hexagon"))
                {
                    Hexagon myHexagon;

                    // Only "blue" gets a different texture and a SetColor call. All other colors
                    // use the default hexagon.
                    if (color.Equals("blue"))
                    {
                        myHexagon = new Hexagon(textureHexagonBlue, new Vector2(x, y), 1, 1, 0, 0, 10, false);
                        myHexagon.SetColor(color);
                    }
                    else
                    {
                        myHexagon = new Hexagon(textureHexagon, new Vector2(x, y), 1, 1, 0, 0, 10, false);
                    }

                    myHexagon.ApplySize(size);
                    myHexagon.Play();
                    this.level.hexagons.Add(myHexagon);
                }
            }

            foreach (XElement levelrectangle in levels.Descendants("levelrectangle"))
            {
                int x = Convert.ToInt16(levelrectangle.Attribute("x").Value);
                int y = Convert.ToInt16(levelrectangle.Attribute("y").Value);
                int width = Convert.ToInt16(levelrectangle.Attribute("width").Value);
                int height = Convert.ToInt16(levelrectangle.Attribute("height").Value);
                int rotation = Convert.ToInt16(levelrectangle.Attribute("rotation").Value);
                // Every levelrectangle element must carry all eight attributes, since each
                // Attribute call is dereferenced without a null check.
                string item = levelrectangle.Attribute("item").Value;
                string color = levelrectangle.Attribute("color").Value;
                string type = levelrectangle.Attribute("type").Value;

                LevelRectangle levelRectangle;

                // A rotation of 0 selects the horizontal texture. Any other value selects the
                // vertical one.
                if (rotation == 0)
                {
                    levelRectangle = new LevelRectangle(textureLevelRectangleHorizontal, new Vector2(x, y), width, height, 3, 1, 0, 2, 100, false);
                }
                else
                {
                    levelRectangle = new LevelRectangle(textureLevelRectangleVertical, new Vector2(x, y), width, height, 1, 3, 0, 2, 100, false);
                }

                levelRectangle.Rotation = rotation;
                levelRectangle.Size(width, height);
                levelRectangle.SetColor(color);
                // An empty item string means nothing drops when this rectangle breaks. Otherwise
                // CreateItem spawns that item beneath it.
                levelRectangle.item = item;
                this.level.levelRectangles.Add(levelRectangle);
            }
            foreach (XElement elevator in levels.Descendants("elevator"))
            {
                int x = Convert.ToInt16(elevator.Attribute("x").Value);
                int y = Convert.ToInt16(elevator.Attribute("y").Value);
                int width = Convert.ToInt16(elevator.Attribute("width").Value);
                int height = Convert.ToInt16(elevator.Attribute("height").Value);
                string direction = elevator.Attribute("direction").Value;

                Elevator cityElevator = new Elevator(new Vector2(x, y), textureElevator, direction);

                this.level.elevators.Add(cityElevator);
            }

            // Called after the loop because it pairs elevators with each other and needs all of
            // them present.
            FindDestinyElevators();

            // The last player element wins. Without one, playerPosition keeps its previous value.
            foreach (XElement player in levels.Descendants("player"))
            {
                int x = Convert.ToInt16(player.Attribute("x").Value);
                int y = Convert.ToInt16(player.Attribute("y").Value);

                playerPosition = new Vector2(x, y);
            }

            string songPath = "";

            foreach (XElement s in levels.Descendants("song"))
            {
                songPath = s.Attribute("name").Value;
            }

            // The song loads only with sound on. Its name must then have at least four characters,
            // since the last four are cut off.
            if (sound)
            {
                this.level.song = content.Load<Song>("Sound/" + songPath.Substring(0, songPath.Length - 4));
            }
        }

        /// <summary>
        /// Maps a circle's color string to its sprite sheet. Any unmatched string, such as "zombie"
        /// or "yellow", gets the default circle sheet.
        /// </summary>
        private Texture2D GetTextureEnemy(string color)
        {
            if(color.Equals("mummy"))
            {
                return textureMummy;
            }
            else if(color.Equals("dracula"))
            {
                return textureDracula;
            }
            else if (color.Equals("radioactive"))
            {
                return textureRadioactive;
            }
            else if (color.Equals("pumpkin"))
            {
                return texturePumpkin;
            }
            else if (color.Equals("ghost"))
            {
                return textureGhost;
            }
            else if (color.Equals("demon"))
            {
                return textureDemon;
            }
            else if (color.Equals("skull"))
            {
                return textureSkull;
            }
            else if (color.Equals("frankenstein"))
            {
                return textureFrankenstein;
            }
            else
            {
                return textureCircle;
            }

        }

        /// <summary>
        /// Unpauses every circle, box, hexagon and enemy shot. It is called when play starts and
        /// when the stopwatch pause runs out.
        /// </summary>
        private void InitEnemyMovement()
        {
            foreach (Circle c in level.circles)
            {
                c.SetPause(false);
            }

            foreach (Box b in level.boxes)
            {
                b.SetPause(false);
            }

            foreach (Hexagon h in level.hexagons)
            {
                h.SetPause(false);
            }

            foreach (EnemyShot e in level.enemyShots)
            {
                e.SetPause(false);
            }
        }

        /// <summary>
        /// Pauses the same four groups. A stopwatch pickup and GameOver both use it.
        /// </summary>
        private void PauseEnemyMovement()
        {
            foreach (Circle c in level.circles)
            {
                c.SetPause(true);
            }

            foreach (Box b in level.boxes)
            {
                b.SetPause(true);
            }

            foreach (Hexagon h in level.hexagons)
            {
                h.SetPause(true);
            }

            foreach (EnemyShot e in level.enemyShots)
            {
                e.SetPause(true);
            }
        }

        /// <summary>
        /// Keeps the player standing on the floor, on a level rectangle roof or on an elevator
        /// roof, and otherwise lets them fall. Constants.PLAYER_POS_Y acts as the floor line.
        /// </summary>
        private void GravityPlayer()
        {
            bool inRoof = false;

            // A player below the floor while not falling is pushed back up to it.
            if (player.spritePos.Y > Constants.PLAYER_POS_Y)
            {
                if (!player.isFalling)
                {
                    player.SetPosition(new Vector2(player.spritePos.X, Constants.PLAYER_POS_Y));
                }
            }

            // A standing player more than 5 units above the floor checks for support. Anything
            // within 5 units of the floor is treated as standing on it.
            if (!player.isFalling && player.spritePos.Y < Constants.PLAYER_POS_Y - 5)
            {

                if (player.spritePos.Y < Constants.PLAYER_POS_Y - 5)
                {
                    foreach (LevelRectangle l in level.levelRectangles)
                    {
                        if (player.rectangle.Intersects(l.roof))
                        {
                            inRoof = true;
                        }
                    }

                    foreach (Elevator elevator in level.elevators)
                    {
                        if (player.rectangle.Intersects(elevator.roof))
                        {
                            inRoof = true;
                        }
                    }

                }
                // Standing on no rectangle roof and no elevator roof starts the fall.
                if (!inRoof)
                {
                    player.isFalling = true;
                }
            }
            else if (player.isFalling)
            {
                // A falling player reaching or passing the floor is snapped onto it and stops
                // falling.
                if (player.spritePos.Y >= Constants.PLAYER_POS_Y)
                {
                    player.SetPosition(new Vector2(player.spritePos.X, Constants.PLAYER_POS_Y));
                    player.isFalling = false;
                }
                else if (player.spritePos.Y < Constants.PLAYER_POS_Y)
                {
                    // A falling player lands on any rectangle roof they overlap, with feet at the
                    // roof's Y. The loop does not stop early, so the last overlapping rectangle
                    // decides. Elevator roofs are not landing spots in this branch.
                    foreach (LevelRectangle l in level.levelRectangles)
                    {
                        if (player.rectangle.Intersects(l.roof))
                        {
                            player.SetPosition(new Vector2(player.spritePos.X, l.roof.Y - player.rectangle.Height));
                            player.isFalling = false;
                        }
                    }
                }
            }
        }

        private void ButtonFirePressed(object sender, EventArgs e)
        {
            shotManager.shot.Fire(player.spritePos.X, player.spritePos.Y);
        }

        void MenuButtonPressed(object sender, EventArgs e)
        {

        }

        private void ReloadLevelButtonPressed(object sender, EventArgs e)
        {
            ReloadLevel();
        }

        /// <summary>
        /// Restarts the current level: it resets the level, player, stopwatch and shots, puts the
        /// normal shot back, re-reads the same file and returns to loading.
        /// </summary>
        void ReloadLevel()
        {
            level.Reset();
            player.Reset();
            Reset();
            shotManager.ShotsReset();
            shotManager.ChangeShot("normal");
            shotManager.ShotsReset();
            // LoadLevel adds to level's collections, so it runs after level.Reset. The player is
            // then placed at the spawn point this load may have changed.
            LoadLevel(levelSelected, content);
            player.SetPosition(playerPosition);
            // Back to loading, so the next Update restarts the timer, score and countdown
            // messages.
            gameState = GameState.loading;
        }

        private void NextLevelButtonPressed(object sender, EventArgs e)
        {
            NextLevel();
        }

        /// <summary>
        /// Same sequence as ReloadLevel, but for levelSelected + 1. Input never offers it on level
        /// 50.
        /// </summary>
        void NextLevel()
        {
            level.Reset();
            player.Reset();
            shotManager.ShotsReset();
            shotManager.ChangeShot("normal");
            shotManager.ShotsReset();
            Reset();
            levelSelected++;
            LoadLevel(levelSelected, content);
            player.SetPosition(playerPosition);
            gameState = GameState.loading;
        }

        /// <summary>
        /// Clears only the stopwatch pause and refills its countdown.
        /// </summary>
        private void Reset()
        {
            stopwatchCountdown = 2.99f;
            isStopwatchPauseActive = false;
        }

        /// <summary>
        /// Tests a circle against a rectangle by clamping the circle's centre into the rectangle to
        /// find its nearest point, then comparing the squared distance with the squared radius.
        /// spritePos is taken as the top-left corner of the circle's bounding square.
        /// </summary>
        private bool IntersectsCircleRectangle(Circle circle, Rectangle rectangle)
        {
            float radius = circle.GetRadius();

            float circleX = circle.spritePos.X + radius;
            float circleY = circle.spritePos.Y + radius;

            if (circleX < rectangle.X)
            {
                circleX = rectangle.X;
            }

            if (circleX > rectangle.X + rectangle.Width)
            {
                circleX = rectangle.X + rectangle.Width;
            }

            if (circleY < rectangle.Y)
            {
                circleY = rectangle.Y;
            }

            if (circleY > rectangle.Y + rectangle.Height)
            {
                circleY = rectangle.Y + rectangle.Height;
            }

            // The comparison is strict, so a circle exactly touching the edge does not count.
            // Example: radius 10 at (0,0) gives centre (10,10), and a rectangle at x 15 clamps the
            // point to (15,10). The distance squared is 25, which is under 100, so the shapes
            // intersect.
            if ((circle.spritePos.X + radius - circleX) * (circle.spritePos.X + radius - circleX) + (circle.spritePos.Y + radius - circleY) * (circle.spritePos.Y + radius - circleY) < radius * radius)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The same clamp test as IntersectsCircleRectangle, using the boss's radius and position.
        /// </summary>
        private bool IntersectsCircleBossRectangle(CircleBoss circle, Rectangle rectangle)
        {
            float radius = circle.GetRadius();

            float circleX = circle.spritePos.X + radius;
            float circleY = circle.spritePos.Y + radius;

            if (circleX < rectangle.X)
            {
                circleX = rectangle.X;
            }

            if (circleX > rectangle.X + rectangle.Width)
            {
                circleX = rectangle.X + rectangle.Width;
            }

            if (circleY < rectangle.Y)
            {
                circleY = rectangle.Y;
            }

            if (circleY > rectangle.Y + rectangle.Height)
            {
                circleY = rectangle.Y + rectangle.Height;
            }

            if ((circle.spritePos.X + radius - circleX) * (circle.spritePos.X + radius - circleX) + (circle.spritePos.Y + radius - circleY) * (circle.spritePos.Y + radius - circleY) < radius * radius)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The hexagon is tested as a circle of GetRadius(), with the same clamp-and-distance
        /// method.
        /// </summary>
        private bool IntersectsHexagonRectangle(Hexagon hexagon, Rectangle rectangle)
        {
            float radius = hexagon.GetRadius();

            float circleX = hexagon.spritePos.X + radius;
            float circleY = hexagon.spritePos.Y + radius;

            if (circleX < rectangle.X)
            {
                circleX = rectangle.X;
            }

            if (circleX > rectangle.X + rectangle.Width)
            {
                circleX = rectangle.X + rectangle.Width;
            }

            if (circleY < rectangle.Y)
            {
                circleY = rectangle.Y;
            }

            if (circleY > rectangle.Y + rectangle.Height)
            {
                circleY = rectangle.Y + rectangle.Height;
            }

            if ((hexagon.spritePos.X + radius - circleX) * (hexagon.spritePos.X + radius - circleX) + (hexagon.spritePos.Y + radius - circleY) * (hexagon.spritePos.Y + radius - circleY) < radius * radius)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves contact between the boss and the player's shield or body, and hits from each
        /// part of the shot. The boss takes one Hit per part that touches it this frame. No score
        /// is added here.
        /// </summary>
        private void CheckBossCollision()
        {
            bool isShieldCollision = false;
            bool isSecondShotCollision = false;
            bool isThirdShotCollision = false;
            bool isShotCollision = false;

            // Body contact is ignored during a stopwatch pause and while the player is in an
            // elevator. Shot hits are checked regardless.
            if (!isStopwatchPauseActive)
            {
                if (!player.inElevator)
                {
                    //Player-Enemy collision
                    if (IntersectsCircleBossRectangle(circleBoss, player.rectangle))
                    {
                        // An active shield absorbs the contact: it is used up, the boss takes a
                        // hit, and the primary shot is reset as if it had hit.
                        if (player.shieldActive)
                        {
                            player.ActivateShield(false);

                            circleBoss.Hit();
                            isShieldCollision = true;
                            isShotCollision = true;
                        }
                        else
                        {
                            if (!player.isDying)
                            {
                                GameOver();
                                PlayerHitZone(circleBoss);
                            }
                        }
                    }
                }
            }

            //Primary shot collision
            if (!isShieldCollision)
            {
                // The primary shot is checked only if the shield did not already count a hit this
                // frame.
                if (IntersectsCircleBossRectangle(circleBoss, shotManager.shot.rectangle))
                {
                    circleBoss.Hit();
                    isShieldCollision = true;
                    isShotCollision = true;
                }
            }

            //Double or Lazer shot collision
            if (shotManager.shotType == ShotManager.ShotType.DOUBLE || shotManager.shotType == ShotManager.ShotType.LASER)
            {
                // The second part is tested only when it is in flight and the primary part did not
                // hit.
                if (shotManager.shot.secondFire)
                {
                    if (!isShotCollision)
                    {
                        if (!isSecondShotCollision)
                        {
                            if (IntersectsCircleBossRectangle(circleBoss, shotManager.shot.secondRectangle))
                            {
                                circleBoss.Hit();
                                isSecondShotCollision = true;
                            }
                        }
                    }
                }
            }

            if (shotManager.shotType == ShotManager.ShotType.LASER)
            {
                // The third part exists only for the laser, and counts only if neither earlier
                // part hit this frame.
                if (shotManager.shot.thirdFire)
                {
                    if (!isShotCollision)
                    {
                        if (!isSecondShotCollision)
                        {
                            if (!isThirdShotCollision)
                            {
                                if (IntersectsCircleBossRectangle(circleBoss, shotManager.shot.thirdRectangle))
                                {
                                    circleBoss.Hit();
                                    isThirdShotCollision = true;
                                }
                            }
                        }
                    }
                }
            }

            // A destroyed boss gets an orange explosion at 2.5× scale. StageClear leaves the boss
            // state on the same frame, so this is added once.
            if (circleBoss.IsDestroyed())
            {
                AnimatedSprite myAnimation = new AnimatedSprite(textureCircleExplosion, new Vector2(circleBoss.spritePos.X, circleBoss.spritePos.Y), 1, 4, 0, 3, 100, false);
                myAnimation.ColorSprite = Color.Orange;
                myAnimation.Play();
                myAnimation.Scale = new Vector2(2.5f, 2.5f);
                level.enemyExplosions.Add(myAnimation);
            }

            // The drop chance is rolled on every call, but an item appears only on a primary or
            // shield hit, 10 units left of the shot's rectangle.
            bool randomItem = RandomItem();

            if (isShieldCollision)
            {
                if (randomItem)
                {
                    CreateRandomItem(shotManager.shot.rectangle.X - 10, shotManager.shot.rectangle.Y);
                }
                shotManager.shot.Reset();
                if (isSoundActive)
                {
                    mExplosionSoundInstance.Play();
                }
            }

            if (isSecondShotCollision)
            {
                shotManager.shot.SecondReset();
                if (isSoundActive)
                {
                    mExplosionSoundInstance.Play();
                }
            }

            if (isThirdShotCollision)
            {
                shotManager.shot.ThirdReset();
                if (isSoundActive)
                {
                    mExplosionSoundInstance.Play();
                }
            }
        }

        /// <summary>
        /// Handles rectangle and item pickups, then player and shot contact with every circle, box
        /// and hexagon. Finally it drops an item, resets the shot parts that hit, plays explosion
        /// sounds and adds score.
        /// </summary>
        private void CheckCollisions()
        {
            // Runs before the enemy checks, so enemies are tested against the shot as it stands
            // after any rectangle hit reset it.
            LevelRectangleCollisions();
            ItemCollision();

            // These flags are shared by all three enemy loops. Once the shield or primary shot
            // hits one enemy, no other enemy of any kind can take a primary hit this frame; the
            // same applies to the second and third parts.
            bool isShieldCollision = false;
            bool isSecondShotCollision = false;
            bool isThirdShotCollision = false;

            // Holds where the last enemy destroyed by a shot or the shield stood, so a random item
            // can be dropped there after all loops finish.
            Vector2 shotPosition = new Vector2();

            //check collisions between Circle and Player
            for (int i = 0; i < level.circles.Count; i++)
            {
                // Per-circle flags stop the same circle from being counted by more than one shot
                // part.
                bool isShotIntersects = false;
                bool isSecondShotIntersects = false;

                // Count is read again on every pass, so children that CircleExplode appends during
                // this loop are visited too.
                Circle circle = level.circles.ElementAt(i);

                if (!isStopwatchPauseActive)
                {
                    // As in the boss check, contact with the body is skipped while paused by the
                    // stopwatch or riding an elevator.
                    if (!player.inElevator)
                    {
                        //Player-Enemy collision
                        if (IntersectsCircleRectangle(circle, player.rectangle))
                        {
                            if (player.shieldActive)
                            {
                                player.ActivateShield(false);
                                // The destroyed enemy's position is kept so the random drop
                                // appears where it stood.
                                shotPosition = circle.spritePos;
                                CircleExplode(circle);

                                isShieldCollision = true;
                                isShotIntersects = true;
                            }
                            else
                            {
                                if (!player.isDying)
                                {
                                    GameOver();
                                    PlayerHitZone(circle);
                                }
                            }

                        }
                    }
                }

                //Primary shot collision
                if (!isShieldCollision)
                {
                    // The shield flag doubles as the primary-shot flag, so a shield hit also
                    // blocks primary shot hits for the rest of this frame.
                    if (IntersectsCircleRectangle(circle, shotManager.shot.rectangle))
                    {
                        shotPosition.X = circle.spritePos.X;
                        shotPosition.Y = circle.spritePos.Y;
                        CircleExplode(circle);
                        isShieldCollision = true;
                        isShotIntersects = true;
                    }
                }

                //Double or Lazer shot collision
                if (shotManager.shotType == ShotManager.ShotType.DOUBLE || shotManager.shotType == ShotManager.ShotType.LASER)
                {
                    // The second part hits only if it is flying, this circle was not hit by the
                    // primary, and no enemy has taken a second-part hit yet this frame.
                    if (shotManager.shot.secondFire)
                    {
                        if (!isShotIntersects)
                        {
                            if (!isSecondShotCollision)
                            {
                                if (IntersectsCircleRectangle(circle, shotManager.shot.secondRectangle))
                                {
                                    CircleExplode(circle);
                                    isSecondShotCollision = true;
                                    isSecondShotIntersects = true;
                                }
                            }
                        }
                    }
                }

                if (shotManager.shotType == ShotManager.ShotType.LASER)
                {
                    // The laser's third part skips circles already hit by the first or second
                    // part.
                    if (shotManager.shot.thirdFire)
                    {
                        if (!isShotIntersects)
                        {
                            if (!isSecondShotIntersects)
                            {
                                if (!isThirdShotCollision)
                                {
                                    if (IntersectsCircleRectangle(circle, shotManager.shot.thirdRectangle))
                                    {
                                        CircleExplode(circle);
                                        isThirdShotCollision = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Declared outside the loop but cleared at the start of every box.
            bool isBoxShotIntersects = false;
            bool isBoxSecondShotIntersects = false;

            for (int i = 0; i < level.boxes.Count; i++)
            {
                isBoxShotIntersects = false;
                isBoxSecondShotIntersects = false;

                Box box = level.boxes.ElementAt(i);

                if (!isStopwatchPauseActive)
                {
                    if (!player.inElevator)
                    {
                        //Player-Enemy collision
                        if (box.RectangleBox.Intersects(player.rectangle))
                        {
                            if (player.shieldActive)
                            {
                                player.ActivateShield(false);
                                shotPosition = box.spritePos;
                                BoxExplode(box);
                                isShieldCollision = true;
                                isBoxShotIntersects = true;
                            }
                            else
                            {
                                if (!player.isDying)
                                {
                                    GameOver();
                                    PlayerHitZone(box);
                                }
                            }
                        }
                    }
                }

                //Primary shot collision
                if (!isShieldCollision)
                {
                    if (box.RectangleBox.Intersects(shotManager.shot.rectangle))
                    {
                        shotPosition.X = box.spritePos.X;
                        shotPosition.Y = box.spritePos.Y;
                        BoxExplode(box);
                        isShieldCollision = true;
                        isBoxShotIntersects = true;
                    }
                }

                //Double or Lazer shot collision
                if (shotManager.shotType == ShotManager.ShotType.DOUBLE || shotManager.shotType == ShotManager.ShotType.LASER)
                {
                    if (shotManager.shot.secondFire)
                    {
                        if (!isSecondShotCollision)
                        {
                            if (!isBoxShotIntersects)
                            {
                                if (box.RectangleBox.Intersects(shotManager.shot.secondRectangle))
                                {
                                    BoxExplode(box);
                                    isSecondShotCollision = true;
                                    isBoxSecondShotIntersects = true;
                                }
                            }
                        }
                    }
                }

                if (shotManager.shotType == ShotManager.ShotType.LASER)
                {
                    if (shotManager.shot.thirdFire)
                    {
                        if (!isBoxShotIntersects)
                        {
                            if (!isBoxSecondShotIntersects)
                            {
                                if (!isThirdShotCollision)
                                {
                                    if (box.RectangleBox.Intersects(shotManager.shot.thirdRectangle))
                                    {
                                        BoxExplode(box);
                                        isThirdShotCollision = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }


            bool isHexagonShotIntersects = false;
            bool isHexagonSecondShotIntersects = false;

            // The same three-part test as for circles, using the hexagon's radius clamp test.
            for (int i = 0; i < level.hexagons.Count; i++)
            {
                isHexagonShotIntersects = false;
                isHexagonSecondShotIntersects = false;

                Hexagon hexagon = level.hexagons.ElementAt(i);

                if (!isStopwatchPauseActive)
                {
                    if (!player.inElevator)
                    {
                        //Player-Enemy collision
                        if (IntersectsHexagonRectangle(hexagon, player.rectangle))
                        {
                            if (player.shieldActive)
                            {
                                player.ActivateShield(false);
                                shotPosition = hexagon.spritePos;
                                HexagonExplode(hexagon);
                                isShieldCollision = true;
                                isHexagonShotIntersects = true;
                            }
                            else
                            {
                                if (!player.isDying)
                                {
                                    GameOver();
                                    PlayerHitZone(hexagon);
                                }
                            }
                        }
                    }
                }

                //Primary shot collision
                if (!isShieldCollision)
                {
                    if (IntersectsHexagonRectangle(hexagon, shotManager.shot.rectangle))
                    {
                        shotPosition.X = hexagon.spritePos.X;
                        shotPosition.Y = hexagon.spritePos.Y;
                        HexagonExplode(hexagon);
                        isShieldCollision = true;
                        isHexagonShotIntersects = true;
                    }
                }

                //Double or Laser shot collision
                if (shotManager.shotType == ShotManager.ShotType.DOUBLE || shotManager.shotType == ShotManager.ShotType.LASER)
                {
                    if (shotManager.shot.secondFire)
                    {
                        if (!isSecondShotCollision)
                        {
                            if (!isHexagonShotIntersects)
                            {
                                if (IntersectsHexagonRectangle(hexagon, shotManager.shot.secondRectangle))
                                {
                                    HexagonExplode(hexagon);
                                    isSecondShotCollision = true;
                                    isHexagonSecondShotIntersects = true;
                                }
                            }
                        }
                    }
                }

                if (shotManager.shotType == ShotManager.ShotType.LASER)
                {
                    if (shotManager.shot.thirdFire)
                    {
                        if (!isHexagonShotIntersects)
                        {
                            if (!isHexagonSecondShotIntersects)
                            {
                                if (!isThirdShotCollision)
                                {
                                    if (IntersectsHexagonRectangle(hexagon, shotManager.shot.thirdRectangle))
                                    {
                                        HexagonExplode(hexagon);
                                        isThirdShotCollision = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // One roll serves the whole frame. A drop happens only when the shield or primary shot
            // destroyed something, at shotPosition shifted 10 units left.
            bool randomItem = RandomItem();

            // Each shot part that hit adds 100, so one frame scores at most 300 from these three
            // checks.
            if (isShieldCollision)
            {
                if (randomItem)
                {
                    CreateRandomItem(shotPosition.X - 10, shotPosition.Y);
                }
                shotManager.shot.Reset();

                if (isSoundActive)
                {
                    // A failure while playing the explosion is caught and ignored, so gameplay
                    // continues without the sound.
                    try
                    {
                        mExplosionSoundInstance.Play();
                    }
                    catch (Exception ex) { }
                }

                UpdateScore(100);
            }

            if (isSecondShotCollision)
            {
                shotManager.shot.SecondReset();

                if (isSoundActive)
                {
                    try
                    {
                        mExplosionSoundInstance.Play();
                    }
                    catch (Exception ex) { }
                }

                UpdateScore(100);
            }

            if (isThirdShotCollision)
            {
                shotManager.shot.ThirdReset();

                if (isSoundActive)
                {
                    try
                    {
                        mExplosionSoundInstance.Play();
                    }
                    catch (Exception ex) { }
                }
                UpdateScore(100);
            }
        }

        /// <summary>
        /// Checks every enemy shot against the player and stops at the first overlap. A shield
        /// absorbs the shot and removes it; without one, the game ends unless the player is already
        /// dying.
        /// </summary>
        private void EnemyShotsCollisions()
        {
            EnemyShot shot = null;

            foreach (EnemyShot enemyShot in level.enemyShots)
            {
                Rectangle rectangle = enemyShot.GetCollisionRectangle();

                if (rectangle.Intersects(player.rectangle))
                {
                    if (player.shieldActive)
                    {
                        player.ActivateShield(false);
                        shot = enemyShot;
                        // The shot is remembered and removed after the loop, so the collection is
                        // not changed while the foreach walks it.
                        break;
                    }
                    else
                    {
                        if (!player.isDying)
                        {
                            GameOver();
                            // No SetSideRectangles call is made here; the player's side rectangles
                            // are used as they stand.
                            PlayerHitZone(ref rectangle);
                        }
                        break;
                    }
                }
            }
            if (shot != null)
            {
                level.enemyShots.Remove(shot);
            }
        }

        /// <summary>
        /// Shot hits on rectangles come first, then enemies bouncing off them.
        /// </summary>
        private void LevelRectangleCollisions()
        {
            ShotLevelRectangleCollision();
            EnemyLevelRectangleCollision();
        }

        /// <summary>
        /// Breaks non-red rectangles hit by any shot part and drops their items. Red ones stop or
        /// hook shots without breaking. Broken rectangles leave levelRectangles only after the
        /// loop.
        /// </summary>
        private void ShotLevelRectangleCollision()
        {
            bool isRectangleBroken;

            foreach (LevelRectangle levelRectangle in level.levelRectangles)
            {
                isRectangleBroken = false;

                if (shotManager.shot.rectangle.Intersects(levelRectangle.rectangle))
                {
                    // Red rectangles never break. A fixed shot hooks onto them, a flame passes
                    // through, and every other primary shot is reset.
                    if (levelRectangle.color.Equals("red"))
                    {
                        if (shotManager.shotType == ShotManager.ShotType.FIXED)
                        {
                            shotManager.fixedShot.hookFixed = true;
                        }
                        else if (shotManager.shotType != ShotManager.ShotType.FIRE)
                        {
                            shotManager.shot.Reset();
                        }
                    }
                    else
                    {
                        // Any primary shot type, flame included, breaks a non-red rectangle and is
                        // reset.
                        shotManager.shot.Reset();
                        isRectangleBroken = true;
                    }
                }

                // The double shot's second part resets on any rectangle, but breaks only non-red
                // ones.
                if (shotManager.shotType == ShotManager.ShotType.DOUBLE)
                {
                    if (shotManager.shot.secondRectangle.Intersects(levelRectangle.rectangle))
                    {
                        if (levelRectangle.color.Equals("red"))
                        {
                            shotManager.shot.SecondReset();
                        }
                        else
                        {
                            shotManager.shot.SecondReset();
                            isRectangleBroken = true;
                        }
                    }
                }

                // The laser's second and third parts are tested separately, so one laser can break
                // a rectangle with either part and reset both.
                if (shotManager.shotType == ShotManager.ShotType.LASER)
                {
                    if (levelRectangle.color.Equals("red"))
                    {
                        if (shotManager.shot.secondRectangle.Intersects(levelRectangle.rectangle))
                        {
                            shotManager.shot.SecondReset();
                        }
                        if (shotManager.shot.thirdRectangle.Intersects(levelRectangle.rectangle))
                        {
                            shotManager.shot.ThirdReset();
                        }
                    }
                    else
                    {
                        if (shotManager.shot.secondRectangle.Intersects(levelRectangle.rectangle))
                        {
                            shotManager.shot.SecondReset();
                            isRectangleBroken = true;
                        }
                        if (shotManager.shot.thirdRectangle.Intersects(levelRectangle.rectangle))
                        {
                            shotManager.shot.ThirdReset();
                            isRectangleBroken = true;
                        }
                    }

                }

                // A break plays the rifle sound when loaded, starts the breaking animation and
                // queues the rectangle for explosion drawing and removal.
                if (isRectangleBroken)
                {
                    if (rectangleSound != null)
                    {
                        try
                        {
                            rectangleSound.Play();
                        }
                        catch (Exception ex) { }

                    }

                    level.levelRectanglesExplosions.Add(levelRectangle);
                    level.brokenRectangles.Add(levelRectangle);
                    levelRectangle.SetAnimationInterval(0, 2, false);
                    levelRectangle.Play();

                    // An empty item string drops nothing. Any other string goes through
                    // CreateItem, including names it does not map.
                    if (!levelRectangle.item.Equals(""))
                    {
                        CreateItem(levelRectangle);
                    }
                }

            }

            // Removal happens after the loop so levelRectangles is not changed while the foreach
            // walks it.
            foreach (LevelRectangle levelRectangle in level.brokenRectangles)
            {
                level.levelRectangles.Remove(levelRectangle);
            }

            level.brokenRectangles.Clear();
        }

        /// <summary>
        /// Builds one-unit-thick strips along each rectangle's four edges and tells each
        /// overlapping enemy which edge it touched. Example: a rectangle at (100,200), 50×20, gives
        /// left (100,201,1,19), right (150,201,1,19), top (100,200,50,1) and bottom (100,220,50,1).
        /// </summary>
        private void EnemyLevelRectangleCollision()
        {
            foreach (LevelRectangle levelRectangle in level.levelRectangles)
            {
                left.X = (int)levelRectangle.spritePos.X;
                left.Y = (int)levelRectangle.spritePos.Y + 1;
                left.Height = levelRectangle.rectangle.Height - 1;
                left.Width = 1;

                right.X = (int)levelRectangle.spritePos.X + levelRectangle.rectangle.Width;
                right.Y = (int)levelRectangle.spritePos.Y + 1;
                right.Height = levelRectangle.rectangle.Height - 1;
                right.Width = 1;

                top.X = (int)levelRectangle.spritePos.X;
                top.Y = (int)levelRectangle.spritePos.Y;
                top.Width = levelRectangle.rectangle.Width;
                top.Height = 1;

                bottom.X = (int)levelRectangle.spritePos.X;
                bottom.Y = (int)levelRectangle.spritePos.Y + levelRectangle.rectangle.Height;
                bottom.Width = levelRectangle.rectangle.Width;
                bottom.Height = 1;

                // Circles report at most one of top/bottom and one of left/right per rectangle,
                // with top and left taking priority.
                foreach (Circle circle in level.circles)
                {
                    if (IntersectsCircleRectangle(circle, top))
                    {
                        circle.CollisionLevelRectangle("top");
                    }
                    else if (IntersectsCircleRectangle(circle, bottom))
                    {
                        circle.CollisionLevelRectangle("down");
                    }

                    if (IntersectsCircleRectangle(circle, left))
                    {
                        circle.CollisionLevelRectangle("left");
                    }
                    else if (IntersectsCircleRectangle(circle, right))
                    {
                        circle.CollisionLevelRectangle("right");
                    }

                }

                // Boxes only ever bounce off the top and bottom edges.
                foreach (Box box in level.boxes)
                {
                    if (box.RectangleBox.Intersects(top))
                    {
                        box.CollisionLevelRectangle("top");
                    }
                    else if (box.RectangleBox.Intersects(bottom))
                    {
                        box.CollisionLevelRectangle("down");
                    }
                }

                // Hexagons test all four edges independently and can report several in one frame.
                foreach (Hexagon hexagon in level.hexagons)
                {
                    if (IntersectsHexagonRectangle(hexagon, left))
                    {
                        hexagon.CollisionLevelRectangle("left");
                    }

                    if (IntersectsHexagonRectangle(hexagon, right))
                    {
                        hexagon.CollisionLevelRectangle("right");
                    }

                    if (IntersectsHexagonRectangle(hexagon, top))
                    {
                        hexagon.CollisionLevelRectangle("top");
                    }

                    if (IntersectsHexagonRectangle(hexagon, bottom))
                    {
                        hexagon.CollisionLevelRectangle("down");
                    }
                }

            }
        }

        /// <summary>
        /// Applies the effect of every item the player touches, then removes those items. Each type
        /// check is a separate if, and an item of an unknown type is still collected and removed
        /// with no effect.
        /// </summary>
        private void ItemCollision()
        {
            foreach (Item i in level.items)
            {
                if (i.rectangle.Intersects(player.rectangle))
                {
                    if (i.type.Equals("shield"))
                    {
                        player.ActivateShield(true);
                    }

                    if (i.type.Equals("coffee"))
                    {
                        player.SetCoffeeSpeed(true);
                    }

                    if (i.type.Equals("hamburguer"))
                    {
                        // Point items show their value as a floating text at the item's position
                        // and add the same amount to the score.
                        CreateMsgText(i.Position.X, i.Position.Y, "500");
                        UpdateScore(500);
                    }

                    if (i.type.Equals("hotdog"))
                    {
                        CreateMsgText(i.Position.X, i.Position.Y, "300");
                        UpdateScore(300);
                    }

                    if (i.type.Equals("pizza"))
                    {
                        CreateMsgText(i.Position.X, i.Position.Y, "400");
                        UpdateScore(400);
                    }

                    if (i.type.Equals("chips"))
                    {
                        CreateMsgText(i.Position.X, i.Position.Y, "200");
                        UpdateScore(200);
                    }

                    if (i.type.Equals("popcorn"))
                    {
                        CreateMsgText(i.Position.X, i.Position.Y, "300");
                        UpdateScore(300);
                    }

                    if (i.type.Equals("icecream"))
                    {
                        CreateMsgText(i.Position.X, i.Position.Y, "200");
                        UpdateScore(200);
                    }

                    if (i.type.Equals("pudding"))
                    {
                        CreateMsgText(i.Position.X, i.Position.Y, "400");
                        UpdateScore(400);
                    }

                    //Shots
                    if (i.type.Equals("doubleshot"))
                    {
                        // The item's type string is passed directly as the shot name.
                        shotManager.ChangeShot(i.type);
                    }

                    if (i.type.Equals("fixedshot"))
                    {
                        shotManager.ChangeShot(i.type);
                    }

                    if (i.type.Equals("lasershot"))
                    {
                        shotManager.ChangeShot(i.type);
                    }

                    if (i.type.Equals("flamethrower"))
                    {
                        shotManager.ChangeShot(i.type);
                    }

                    if (i.type.Equals("stopwatch"))
                    {
                        // Pauses every current enemy. The countdown continues from its current
                        // value, so a second stopwatch during a pause does not extend it.
                        PauseEnemyMovement();
                        isStopwatchPauseActive = true;
                    }

                    if (i.type.Equals("whiskey"))
                    {
                        CreateMsgText(i.Position.X, i.Position.Y, "500");
                        UpdateScore(500);
                    }

                    if (i.type.Equals("bomb"))
                    {
                        //Explosion, remove all enemies
                        EnemyExplosion();
                    }

                    // Items are queued and removed after the loop, so level.items is not changed
                    // while it is being enumerated.
                    level.removedItems.Add(i);
                }
            }

            foreach (Item i in level.removedItems)
            {
                level.items.Remove(i);
            }

            if (level.removedItems.Count != 0)
            {
                level.removedItems.Clear();
            }
        }

        /// <summary>
        /// Bomb effect: explodes every enemy that is not tiny, splitting each one as a shot would.
        /// Tiny enemies survive, and no score is added.
        /// </summary>
        private void EnemyExplosion()
        {
            // Targets are collected first. The explode methods append split children to the level
            // lists, so exploding while iterating those lists would change them mid-walk, and the
            // children would be exploded too.
            List<Enemy> enemies = new List<Enemy>();

            foreach (Circle c in level.circles)
            {
                if (c.size != Circle.Size.tiny)
                {
                    enemies.Add(c);
                }
            }

            foreach (Hexagon h in level.hexagons)
            {
                if (h.size != Hexagon.Size.tiny)
                {
                    enemies.Add(h);
                }
            }

            foreach (Box b in level.boxes)
            {
                if (b.size != Box.Size.tiny)
                {
                    enemies.Add(b);
                }
            }

            foreach (Enemy e in enemies)
            {
                if (e is Circle)
                {
                    CircleExplode((Circle)e);
                }
                if (e is Hexagon)
                {
                    HexagonExplode((Hexagon)e);
                }
                if (e is Box)
                {
                    BoxExplode((Box)e);
                }
            }
        }

        /// <summary>
        /// Creates a floating text at the given point and starts its movement before adding it to
        /// msgTexts.
        /// </summary>
        private void CreateMsgText(float pX, float pY, string str)
        {
            MsgText msg = new MsgText(pX, pY, font, str);
            msg.Move();

            msgTexts.Add(msg);
        }

        /// <summary>
        /// Updates active texts and removes the rest after the loop, so msgTexts is not changed
        /// while it is being enumerated.
        /// </summary>
        private void UpdateMsgText(GameTime gameTime)
        {
            List<MsgText> msgDeleted = new List<MsgText>();

            foreach (MsgText m in msgTexts)
            {
                if (m.isActive)
                {
                    m.Update(gameTime);
                }
                else
                {
                    msgDeleted.Add(m);
                }
            }

            foreach (MsgText m in msgDeleted)
            {
                msgTexts.Remove(m);
            }

            msgDeleted.Clear();
        }

        private Color GetColor(string str)
        {
            if (str.Equals("pumpkin"))
            {
                return Color.Orange;
            }
            else if (str.Equals("dracula"))
            {
                return Color.WhiteSmoke;
            }
            else if (str.Equals("radioactive"))
            {
                return Color.Gray;
            }
            else if (str.Equals("dracula"))
            {
                return Color.WhiteSmoke;
            }
            else if (str.Equals("demon"))
            {
                return Color.Red;
            }
            else if (str.Equals("Mummy"))
            {
                return Color.WhiteSmoke;
            }
            else if (str.Equals("zombie"))
            {
                return Color.DarkGreen;
            }
            else
            {
                return Color.White;
            }
        }

        /// <summary>
        /// Chooses the explosion tint from the circle's color string. Any unmatched color, yellow
        /// included, gets DarkGreen.
        /// </summary>
        private Color SetCircleColorExplosion(Circle circle)
        {
            if (circle.color.Equals("zombie"))
            {
                return Color.DeepSkyBlue;
            }
            else if (circle.color.Equals("pumpkin"))
            {
                return Color.Crimson;
            }
            else if (circle.color.Equals("mummy"))
            {
                return Color.Crimson;
            }
            else if (circle.color.Equals("dracula"))
            {
                return Color.OrangeRed;
            }
            else if (circle.color.Equals("demon"))
            {
                return Color.MediumPurple;
            }
            else if (circle.color.Equals("radioactive"))
            {
                return Color.OrangeRed;
            }
            else if (circle.color.Equals("ghost"))
            {
                return Color.OrangeRed;
            }
            else if (circle.color.Equals("skull"))
            {
                return Color.MediumPurple;
            }
            else if (circle.color.Equals("frankenstein"))
            {
                return Color.YellowGreen;
            }

            return Color.DarkGreen;
        }

        /// <summary>
        /// Marks the circle destroyed, starts a tinted explosion sized to it, splits it if it is
        /// not tiny, and queues it for RemoveEnemies.
        /// </summary>
        private void CircleExplode(Circle circle)
        {
            circle.destroyed = true;

            AnimatedSprite myAnimation;

            int time = 30;

            myAnimation = new AnimatedSprite(textureCircleExplosion, circle.spritePos, 1, 4, 0, 3, time, false);

            circle.SetColor(circle.color);

            myAnimation.Play();
            // Scale is size over 64, so a 32×32 circle gets a 0.5 explosion and a 128×128 one gets
            // 2.
            myAnimation.Scale.X = circle.Width / 64f;
            myAnimation.Scale.Y = circle.Height / 64f;
            myAnimation.ColorSprite = SetCircleColorExplosion(circle);

            level.enemyExplosions.Add(myAnimation);

            // Only big, medium and small split. A tiny circle simply disappears.
            if(circle.enemySize.Equals("big") || circle.enemySize.Equals("medium") || circle.enemySize.Equals("small"))
            {
                CreateNewCircles(circle);
            }

            // The circle is queued rather than removed, because callers are still walking
            // level.circles.
            level.removedEnemies.Add(circle);
        }

        /// <summary>
        /// Pink boxes get the pink explosion with a maroon tint; all others get a misty-rose tint.
        /// The explosion is sized like the circle's, and the box is queued for removal.
        /// </summary>
        private void BoxExplode(Box box)
        {
            AnimatedSprite myAnimation;

            int time = 30;

            if (box.color.Equals("pink"))
            {
                myAnimation = new AnimatedSprite(textureBoxExplosionPink, box.spritePos, 1, 4, 0, 3, time, false);
                myAnimation.ColorSprite = Color.Maroon;
            }
            else
            {
                myAnimation = new AnimatedSprite(textureBoxExplosion, box.spritePos, 1, 4, 0, 3, time, false);
                myAnimation.ColorSprite = Color.MistyRose;
            }

            myAnimation.Scale.X = box.Width / 64f;
            myAnimation.Scale.Y = box.Height / 64f;
            myAnimation.Play();

            level.enemyExplosions.Add(myAnimation);

            if (box.enemySize.Equals("big") || box.enemySize.Equals("medium") || box.enemySize.Equals("small"))
            {
                CreateNewBoxes(box);
            }

            level.removedEnemies.Add(box);
        }

        /// <summary>
        /// Both colors use the circle explosion texture and differ only by tint.
        /// </summary>
        private void HexagonExplode(Hexagon hex)
        {
            AnimatedSprite myAnimation;

            int time = 30;

            if (hex.color.Equals("blue"))
            {
                myAnimation = new AnimatedSprite(textureCircleExplosion, hex.spritePos, 1, 4, 0, 3, time, false);
                myAnimation.ColorSprite = Color.MediumPurple;
            }
            else
            {
                myAnimation = new AnimatedSprite(textureCircleExplosion, hex.spritePos, 1, 4, 0, 3, time, false);
                myAnimation.ColorSprite = Color.NavajoWhite;
            }


            myAnimation.Scale.X = hex.Width / 64f;
            myAnimation.Scale.Y = hex.Height / 64f;
            myAnimation.Play();
            level.enemyExplosions.Add(myAnimation);

            if (hex.enemySize.Equals("big") || hex.enemySize.Equals("medium") || hex.enemySize.Equals("small"))
            {
                CreateNewHexagons(hex);
            }

            level.removedEnemies.Add(hex);
        }

        /// <summary>
        /// Splits a circle into two children one size smaller. Both keep its color, and both start
        /// with JumpExplode.
        /// </summary>
        private void CreateNewCircles(Circle circle)
        {
            Circle newCircle;
            Circle newCircle2;

            Vector2 previousCircleCenter = circle.GetCenter();

            if (!circle.color.Equals("yellow"))
            {
                // The first child starts at the parent's top-left corner and heads left. The
                // second starts at the parent's centre X, so the two spread apart.
                newCircle = new Circle(GetTextureEnemy(circle.color), new Vector2(circle.spritePos.X, circle.spritePos.Y), 1, 1, 0, 0, 10, true);
                newCircle.ApplySize(circle.enemySize);
                newCircle.direction = Circle.Direction.left;
                newCircle.SetColor(circle.color);

                newCircle2 = new Circle(GetTextureEnemy(circle.color), new Vector2(previousCircleCenter.X, circle.spritePos.Y), 1, 1, 0, 0, 10, true);
                newCircle2.ApplySize(circle.enemySize);
                newCircle2.SetColor(circle.color);
            }
            else
            {
                // Yellow circles keep "yellow" as their color. GetTextureEnemy gives them the
                // default sheet, since "yellow" matches none of its cases.
                newCircle = new Circle(GetTextureEnemy(circle.color), new Vector2(circle.spritePos.X, circle.spritePos.Y), 1, 1, 0, 0, 10, true);
                newCircle.ApplySize(circle.enemySize);
                newCircle.SetColor("yellow");
                newCircle.direction = Circle.Direction.left;

                newCircle2 = new Circle(GetTextureEnemy(circle.color), new Vector2(previousCircleCenter.X, circle.spritePos.Y), 1, 1, 0, 0, 10, true);
                newCircle2.ApplySize(circle.enemySize);
                newCircle2.SetColor("yellow");
            }

            // Children first take the parent's size and are then stepped down: big to medium,
            // medium to small, small to tiny.
            if (circle.enemySize.Equals("big"))
            {
                newCircle.ApplySize("medium");
                newCircle2.ApplySize("medium");
            }
            else if (circle.enemySize.Equals("medium"))
            {
                newCircle.ApplySize("small");
                newCircle2.ApplySize("small");
            }
            else if (circle.enemySize.Equals("small"))
            {
                newCircle.ApplySize("tiny");
                newCircle2.ApplySize("tiny");
            }

            newCircle.JumpExplode();
            newCircle2.JumpExplode();
            newCircle.Play();
            newCircle2.Play();
            level.circles.Add(newCircle);
            level.circles.Add(newCircle2);

            // Children born during a stopwatch pause are paused so they match the enemies already
            // frozen.
            if (isStopwatchPauseActive)
            {
                newCircle.SetPause(true);
                newCircle2.SetPause(true);
            }
        }

        /// <summary>
        /// Splits a box into two boxes one size smaller. The second is placed half the parent's
        /// width to the right, so a box at x 100 that is 64 wide gives children at x 100 and 132.
        /// </summary>
        private void CreateNewBoxes(Box box)
        {
            Box newBox;
            Box newBox2;

            if (!box.color.Equals("pink"))
            {
                newBox = new Box(textureBox, box.spritePos, 1, 1, 0, 0, 100, true);
                newBox2 = new Box(textureBox, new Vector2(box.spritePos.X + box.Width * 0.5f, box.spritePos.Y), 1, 1, 0, 0, 100, true);
            }
            else
            {
                newBox = new Box(textureBoxPink, box.spritePos, 1, 1, 0, 1, 100, true);
                newBox.SetColor("pink");

                newBox2 = new Box(textureBoxPink, new Vector2(box.spritePos.X + box.Width * 0.5f, box.spritePos.Y), 1, 1, 0, 0, 100, true);
                newBox2.SetColor("pink");
            }

            if (box.enemySize.Equals("big"))
            {
                newBox.ApplySize("medium");
                newBox2.ApplySize("medium");
            }
            else if (box.enemySize.Equals("medium"))
            {
                newBox.ApplySize("small");
                newBox2.ApplySize("small");
            }
            else if (box.enemySize.Equals("small"))
            {
                newBox.ApplySize("tiny");
                newBox2.ApplySize("tiny");
            }

            // Both children inherit the parent's initPositionY and start moving up.
            newBox.initPositionY = box.initPositionY;
            newBox2.initPositionY = box.initPositionY;
            newBox.direction = Box.Direction.up;
            newBox2.direction = Box.Direction.up;
            // SetRectangleBox runs after ApplySize, so each collision rectangle matches the
            // child's final size.
            newBox.SetRectangleBox();
            newBox2.SetRectangleBox();
            level.boxes.Add(newBox);
            level.boxes.Add(newBox2);

            if (isStopwatchPauseActive)
            {
                newBox.SetPause(true);
                newBox2.SetPause(true);
            }
        }

        /// <summary>
        /// Splits a hexagon into two smaller ones, at the parent's corner and at its centre X.
        /// </summary>
        private void CreateNewHexagons(Hexagon hexagon)
        {
            Hexagon newHexagon;
            Hexagon newHexagon2;

            if (hexagon.color.Equals("blue"))
            {
                newHexagon = new Hexagon(textureHexagonBlue, hexagon.spritePos, 1, 1, 0, 1, 100, true);
                newHexagon2 = new Hexagon(textureHexagonBlue, new Vector2(hexagon.GetCenter().X, hexagon.spritePos.Y), 1, 1, 0, 0, 100, true);
                newHexagon.SetColor("blue");
                newHexagon2.SetColor("blue");
            }
            else
            {
                newHexagon = new Hexagon(textureHexagon, hexagon.spritePos, 1, 1, 0, 1, 100, true);
                newHexagon2 = new Hexagon(textureHexagon, new Vector2(hexagon.GetCenter().X, hexagon.spritePos.Y), 1, 1, 0, 0, 100, true);
            }

            // Uses the size enum: big becomes medium, medium becomes small, and anything else
            // becomes tiny.
            if (hexagon.size == Enemy.Size.big)
            {
                newHexagon.ApplySize("medium");
                newHexagon2.ApplySize("medium");
            }
            else if (hexagon.size == Enemy.Size.medium)
            {
                newHexagon.ApplySize("small");
                newHexagon2.ApplySize("small");
            }
            else
            {
                newHexagon.ApplySize("tiny");
                newHexagon2.ApplySize("tiny");
            }

            // The second SetVelocity reads newHexagon.velocity after the first call has run, so
            // swapping these two calls changes the result.
            newHexagon.SetVelocity(-newHexagon.velocity, -newHexagon.velocity);
            newHexagon2.SetVelocity(+newHexagon.velocity, -newHexagon.velocity);
            level.hexagons.Add(newHexagon);
            level.hexagons.Add(newHexagon2);

            if (isStopwatchPauseActive)
            {
                newHexagon.SetPause(true);
                newHexagon2.SetPause(true);
            }
        }

        /// <summary>
        /// Removes every enemy the explode methods queued this frame from its own list, then
        /// empties the queue. Update calls it after CheckCollisions.
        /// </summary>
        private void RemoveEnemies()
        {
            foreach (Enemy e in level.removedEnemies)
            {
                if (e is Circle)
                {
                    level.circles.Remove((Circle)e);
                }
                else if (e is Hexagon)
                {
                    level.hexagons.Remove((Hexagon)e);
                }
                else if (e is Box)
                {
                    level.boxes.Remove((Box)e);
                }
            }

            level.removedEnemies.Clear();
        }

        /// <summary>
        /// Ends play: the timer stops, the music stops if a song is loaded, all enemies pause, the
        /// state becomes gameover and the grunt plays if loaded.
        /// </summary>
        private void GameOver()
        {
            level.stopTimeLevel = true;

            if (level.song != null)
            {
                MediaPlayer.Stop();
            }

            PauseEnemyMovement();

            gameState = GameState.gameover;

            if (playerGrunt != null)
            {
                playerGrunt.Play();
            }
        }

        /// <summary>
        /// Refreshes the player's side rectangles and reports which side the boss touched. Left
        /// wins if both sides touch, and if neither does, HitZone is not called.
        /// </summary>
        private void PlayerHitZone(CircleBoss circle)
        {
            player.SetSideRectangles();

            if (IntersectsCircleBossRectangle(circle, player.leftRectangle))
            {
                player.HitZone("left");
            }
            else if (IntersectsCircleBossRectangle(circle, player.rightRectangle))
            {
                player.HitZone("right");
            }
        }

        /// <summary>
        /// The same side test against a circle, using its radius clamp test.
        /// </summary>
        private void PlayerHitZone(Circle circle)
        {
            player.SetSideRectangles();

            if (IntersectsCircleRectangle(circle, player.leftRectangle))
            {
                player.HitZone("left");
            }
            else if (IntersectsCircleRectangle(circle, player.rightRectangle))
            {
                player.HitZone("right");
            }
        }

        private void PlayerHitZone(Hexagon hexagon)
        {
            player.SetSideRectangles();

            if (IntersectsHexagonRectangle(hexagon, player.leftRectangle))
            {
                player.HitZone("left");
            }
            else if (IntersectsHexagonRectangle(hexagon, player.rightRectangle))
            {
                player.HitZone("right");
            }              
        }

        private void PlayerHitZone(Box box)
        {
            player.SetSideRectangles();

            if (box.RectangleBox.Intersects(player.leftRectangle))
            {
                player.HitZone("left");
            }
            else if (box.RectangleBox.Intersects(player.rightRectangle))
            {
                player.HitZone("right");
            }
        }

        /// <summary>
        /// Tests an enemy shot's rectangle against the player's current side rectangles, with left
        /// taking priority.
        /// </summary>
        private void PlayerHitZone(ref Rectangle rectangle)
        {
            if (rectangle.Intersects(player.leftRectangle))
            {
                player.HitZone("left");
            }
            else if (rectangle.Intersects(player.rightRectangle))
            {
                player.HitZone("right");
            }
        }

        /// <summary>
        /// Pairs each elevator with the opposite-direction elevator at exactly the same X, and
        /// stores that elevator's Y in destiny_y. Example: an up elevator at (300,400) and a down
        /// one at (300,150) get destiny_y 150 and 400. With several matches, the last one wins.
        /// </summary>
        private void FindDestinyElevators()
        {
            foreach (Elevator e in level.elevators)
            {
                if (e.direction.Equals("up"))
                {
                    foreach (Elevator e2 in level.elevators)
                    {
                        if (e2.direction.Equals("down") && e2.Position.X == e.Position.X)
                        {
                            e.destiny_y = e2.Position.Y;
                        }
                    }
                }
                else if (e.direction.Equals("down"))
                {
                    foreach (Elevator e2 in level.elevators)
                    {
                        if (e2.direction.Equals("up") && e2.Position.X == e.Position.X)
                        {
                            e.destiny_y = e2.Position.Y;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// random.Next(30) gives 0 to 29, and only 10 or 20 return true, so an item drops 2 times
        /// in 30, about one in fifteen.
        /// </summary>
        private bool RandomItem()
        {
            int rand = random.Next(30);

            if (rand == 10 || rand == 20)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks a tile index from 0 to 15, never 11 (flamethrower), and on level 50 also never 12
        /// (stopwatch). ItemType then names the item from that index.
        /// </summary>
        private void CreateRandomItem(float pX, float pY)
        {
            int rand = random.Next(0, 16);

            while (rand == 11)
            {
                rand = random.Next(0, 16);
            }

            if (levelSelected == 50)
            {
                while (rand == 12 || rand == 11)
                {
                    rand = random.Next(0, 16);
                }
            }

            Item item = new Item(textureItems, new Vector2(pX, pY), 4, 4);
            item.type = ItemType(rand);
            item.SetCurrentTileIndex(rand);
            level.items.Add(item);
        }

        /// <summary>
        /// Maps a tile index to its item type. An index outside 0 to 15 returns an empty string.
        /// </summary>
        private string ItemType(int tileIndex)
        {
            string type = "";

            if (tileIndex == 0)
            {
                return type = "hamburguer";
            }

            if (tileIndex == 1)
            {
                return type = "hotdog";
            }

            if (tileIndex == 2)
            {
                return type = "pizza";
            }

            if (tileIndex == 3)
            {
                return type = "chips";
            }

            if (tileIndex == 4)
            {
                return type = "coffee";
            }

            if (tileIndex == 5)
            {
                return type = "popcorn";
            }

            if (tileIndex == 6)
            {
                return type = "icecream";
            }

            if (tileIndex == 7)
            {
                return type = "pudding";
            }

            if (tileIndex == 8)
            {
                return type = "doubleshot";
            }

            if (tileIndex == 9)
            {
                return type = "fixedshot";
            }

            if (tileIndex == 10)
            {
                return type = "lasershot";
            }

            if (tileIndex == 11)
            {
                return type = "flamethrower";
            }

            if (tileIndex == 12)
            {
                return type = "stopwatch";
            }

            if (tileIndex == 13)
            {
                return type = "whiskey";
            }

            if (tileIndex == 14)
            {
                return type = "bomb";
            }

            if (tileIndex == 15)
            {
                return type = "shield";
            }

            return type;
        }

        /// <summary>
        /// Only way the score grows. It has no upper limit and no negative check.
        /// </summary>
        private void UpdateScore(int points)
        {
            score += points;
        }

        /// <summary>
        /// Drops a rectangle's item centred below it. Example: a rectangle at x 100, 64 wide, puts
        /// the item at x 100 + 32 − 16 = 116, on the rectangle's bottom edge. An unknown item name
        /// keeps its string but shows tile 0.
        /// </summary>
        private void CreateItem(LevelRectangle rect)
        {
            int tileIndex = 0;

            if (rect.item.Equals("hamburguer"))
            {
                tileIndex = 0;
            }
            if (rect.item.Equals("hotdog"))
            {
                tileIndex = 1;
            }
            if (rect.item.Equals("pizza"))
            {
                tileIndex = 2;
            }
            if (rect.item.Equals("chips"))
            {
                tileIndex = 3;
            }
            if (rect.item.Equals("coffee"))
            {
                tileIndex = 4;
            }
            if (rect.item.Equals("popcorn"))
            {
                tileIndex = 5;
            }
            if (rect.item.Equals("icecream"))
            {
                tileIndex = 6;
            }
            if (rect.item.Equals("pudding"))
            {
                tileIndex = 7;
            }
            if (rect.item.Equals("doubleshot"))
            {
                tileIndex = 8;
            }
            if (rect.item.Equals("fixedshot"))
            {
                tileIndex = 9;
            }
            if (rect.item.Equals("lasershot"))
            {
                tileIndex = 10;
            }
            if (rect.item.Equals("flamethrower"))
            {
                tileIndex = 11;
            }
            if (rect.item.Equals("stopwatch"))
            {
                tileIndex = 12;
            }
            if (rect.item.Equals("whiskey"))
            {
                tileIndex = 13;
            }
            if (rect.item.Equals("bomb"))
            {
                tileIndex = 14;
            }
            if (rect.item.Equals("shield"))
            {
                tileIndex = 15;
            }

            Item item = new Item(textureItems, new Vector2(rect.rectangle.X + rect.rectangle.Width * 0.5f - 16, rect.rectangle.Y + rect.rectangle.Height), 4, 4);
            item.type = rect.item;
            item.SetCurrentTileIndex(tileIndex);
            level.items.Add(item);
        }

        /// <summary>
        /// Removes expired items and switches each remaining item between falling and resting,
        /// depending on whether it touches any rectangle roof.
        /// </summary>
        public void UpdateItems()
        {
            foreach (Item item in level.items)
            {
                if (item.timeExpired)
                {
                    level.removedItems.Add(item);
                }

                // A falling item stops as soon as it overlaps any rectangle roof.
                if (item.falling)
                {
                    foreach (LevelRectangle rect in level.levelRectangles)
                    {
                        if(item.rectangle.Intersects(rect.roof))
                        {
                            item.falling = false;
                        }
                    }
                }
                else
                {
                    // A resting item starts falling again once no roof is under it, for example
                    // after that rectangle has been shot away.
                    bool falling = true;

                    foreach (LevelRectangle rect in level.levelRectangles)
                    {
                        if (item.rectangle.Intersects(rect.roof))
                        {
                            falling = false;
                        }
                    }

                    if (falling)
                    {
                        item.falling = true;
                    }
                }
            }

            foreach (Item t in level.removedItems)
            {
                level.items.Remove(t);
            }

            level.removedItems.Clear();
        }

        /// <summary>
        /// True once the circle, box and hexagon lists are all empty. Enemy shots and the boss are
        /// not counted.
        /// </summary>
        private bool AllEnemiesAreDead()
        {
            if (level.circles.Count == 0 && level.boxes.Count == 0 && level.hexagons.Count == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ends the level as won: music and timer stop, the state becomes end, the time bonus is
        /// added, the stopwatch and shots are reset, the win voice plays and the record and unlock
        /// are saved.
        /// </summary>
        private void StageClear()
        {
            MediaPlayer.Stop();

            level.stopTimeLevel = true;

            msgGame.StartMsg("stage_clear");

            gameState = GameState.end;

            // Whole seconds left plus one, times 50: with 0.4 left, (int)1.4 is 1, so the bonus is
            // 50.
            int diff = (int)(level.TimeLevel + 1) * 50;
            UpdateScore(diff);

            stopwatchCountdown = 2.99f;
            isStopwatchPauseActive = false;

            shotManager.ShotsReset();

            OhYeah();

            ClearLevelDB();
        }

        /// <summary>
        /// Plays the win voice when sound is on, ignoring any failure, and always triggers the
        /// player's OhYeah.
        /// </summary>
        private void OhYeah()
        {
            if (isSoundActive)
            {
                try
                {
                    playerVoiceYeah.Play();
                }
                catch (Exception ex) { }
            }

            player.OhYeah();
        }

        /// <summary>
        /// Counts the stopwatch pause down by elapsed seconds. When it runs out, it clears the
        /// flag, refills the countdown to 2.99 and unpauses all enemies.
        /// </summary>
        private void UpdateStopwatch(GameTime gameTime)
        {
            if (isStopwatchPauseActive)
            {
                stopwatchCountdown -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (stopwatchCountdown <= 0)
                {
                    isStopwatchPauseActive = false;
                    stopwatchCountdown = 2.99f;

                    InitEnemyMovement();
                }               
            }
        }

        private void UnloadContent()
        {
        }

        

        /// <summary>
        /// Saves the score as the level's record if it beats the stored one, and unlocks the next
        /// level. It runs once per clear, from StageClear.
        /// </summary>
        private void ClearLevelDB()
        {
            //Write record
            int recordLevel = IsolatedStorage.Leer<int>("level" + levelSelected);

            // Equal scores are not written, so a record is replaced only by a strictly higher one.
            if (score > recordLevel)
            {
                IsolatedStorage.Grabar<int>("level" + levelSelected, score);
            }

            //Unlocked level

            int unlockedLevels = IsolatedStorage.Leer<int>("unlockedlevels");

            // Example: clearing level 7 while the stored unlock value is 7 writes 8; if it is
            // already 12, nothing changes. Clearing level 50 unlocks nothing.
            if (unlockedLevels < levelSelected + 1 && levelSelected < 50) //levels numbers from 1 to 50
            {
                IsolatedStorage.Grabar<int>("unlockedlevels", levelSelected + 1);
            }
        }
    }
}
