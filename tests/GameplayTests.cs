/*
 * Drives single levels of GeometryPang directly, outside any screen, by feeding each frame an
 * InputState and a 0.1 s Update, then reads the game's private fields by name to check state,
 * enemies, score and saved values. Each test starts from the fixture's empty screen stack and
 * empty storage. Play builds a level against the shared ScreenManager, Countdown gets it past the
 * start, and KillAllEnemies or direct field edits force an outcome. The last two tests go through
 * GameplayScreen and the ScreenManager instead, to check pausing and the touch thumbstick.
 */
using System.Linq;
using System.Reflection;
using Geometry_Pang;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;
using GameState = Geometry_Pang.GeometryPang.GameState;
using Pang = Geometry_Pang.GeometryPang;

public class GameplayTests : GameTest
{
    public GameplayTests(GameFixture fixture) : base(fixture) { }

    /// <summary>
    /// A level as GameplayScreen makes it. Level 101 is the tests' own: one big circle right
    /// above the player.
    /// </summary>
    Pang Play(int levelNumber, bool sound = true)
    {
        // The sound option is stored before the level is built and loaded, so each test picks it
        // per call; the content comes from the shared game's services.
        IsolatedStorage.Grabar<bool>("sound", sound);
        Pang game = new Pang(levelNumber);
        game.LoadContent(new ContentManager(fixture.Game.Services, "Content"), Manager);
        return game;
    }

    static void Step(Pang game, int frames, InputState input = null)
    {
        for (int i = 0; i < frames; i++)
        {
            // Input is handled before Update in each frame; with no input given, every frame gets
            // a fresh empty InputState, while a given one such as Press(Keys.Space) is reused, so
            // the key counts as held for all the frames.
            game.HandleInput(input ?? new InputState());
            game.Update(Tick);
        }
    }

    /// <summary>
    /// The loading frame and the three-second countdown.
    /// </summary>
    static void Countdown(Pang game) => Step(game, 31);

    /// <summary>
    /// A finger on the screen, as TouchPanel reports it.
    /// </summary>
    static void TouchAt(Vector2 position, TouchLocationState state)
    {
        // Posts a touch event with id 1 through TouchPanel's non-public static AddEvent, found by
        // reflection.
        typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }).Invoke(null, new object[] { 1, state, position });
        // Reading the state takes the posted event into TouchPanel's current touches.
        TouchPanel.GetState();
    }

    static GameState State(Pang game) => Field<GameState>(game, "gameState");

    static Level LevelOf(Pang game) => Field<Level>(game, "level");

    static Player PlayerOf(Pang game) => Field<Player>(game, "player");

    static void KillAllEnemies(Pang game)
    {
        // With all three enemy lists empty, the next Update finds the level cleared.
        LevelOf(game).circles.Clear();
        LevelOf(game).boxes.Clear();
        LevelOf(game).hexagons.Clear();
    }

    [Fact]
    public void LevelCountsDownThenPlaysWithSoundOff()
    {
        Run(() =>
        {
            Pang game = Play(1, sound: false);
            Circle circle = LevelOf(game).circles.Single();
            Vector2 start = circle.spritePos;
            // 20 frames are short of the 31 the countdown takes, so the state is still countdown
            // and the circle has not moved.
            Step(game, 20);
            Assert.Equal(GameState.countdown, State(game));
            Assert.Equal(start, circle.spritePos);
            // 32 frames in all pass the countdown, so the state becomes playing.
            Step(game, 12);
            Assert.Equal(GameState.playing, State(game));
            Step(game, 1, Press(Keys.Space));
            Assert.NotEqual(start, circle.spritePos);
            Assert.True(Field<ShotManager>(game, "shotManager").shot.fire);
        });
    }

    [Fact]
    public void ShotSplitsTheEnemyItHitsAndScores()
    {
        Run(() =>
        {
            Pang game = Play(101);
            Countdown(game);
            Circle circle = LevelOf(game).circles.Single();
            // The level is drawn once inside a Begin/End pair of the manager's SpriteBatch before
            // the touch.
            Manager.SpriteBatch.Begin();
            game.Draw(Manager.SpriteBatch, Manager.GetRatio());
            Manager.SpriteBatch.End();
            TouchAt(circle.GetCenter() * Manager.GetRatio(), TouchLocationState.Pressed);
            Step(game, 1);
            TouchAt(circle.GetCenter() * Manager.GetRatio(), TouchLocationState.Released);
            // Touching the circle neither removes nor splits it: only the shot does.
            Assert.Same(circle, LevelOf(game).circles.Single());
            Step(game, 1, Press(Keys.Space));
            // Waits up to 60 frames, 6 s, for the shot to reach the circle, stopping as soon as
            // the count changes.
            for (int i = 0; i < 60 && LevelOf(game).circles.Count == 1; i++)
                Step(game, 1);
            // The big circle splits into two medium ones, and that hit scores 100.
            Assert.Equal(new[] { "medium", "medium" }, LevelOf(game).circles.Select(c => c.enemySize));
            Assert.Equal(100, Field<int>(game, "score"));
        });
    }

    [Fact]
    public void ClearingSavesTheBestScoreAndUnlocksTheNextLevelOnlyUpward()
    {
        Run(() =>
        {
            Pang game = Play(3);
            Countdown(game);
            KillAllEnemies(game);
            Step(game, 1);
            Assert.Equal(GameState.end, State(game));
            int record = IsolatedStorage.Leer<int>("level3");
            Assert.Equal(Field<int>(game, "score"), record);
            // Clearing level 3 unlocks up to level 4.
            Assert.Equal(4, IsolatedStorage.Leer<int>("unlockedlevels"));

            // Stored values above what a clear gives: a second clear must leave both as they are.
            IsolatedStorage.Grabar<int>("level3", record + 1000);
            IsolatedStorage.Grabar<int>("unlockedlevels", 20);
            game = Play(3);
            Countdown(game);
            KillAllEnemies(game);
            Step(game, 1);
            Assert.Equal(record + 1000, IsolatedStorage.Leer<int>("level3"));
            Assert.Equal(20, IsolatedStorage.Leer<int>("unlockedlevels"));
        });
    }

    [Fact]
    public void TimeOutOrAHitWithoutShieldEndsTheRoundAndRReloads()
    {
        Run(() =>
        {
            Pang game = Play(101);
            Countdown(game);
            // A level time of zero ends the round on the next frame.
            LevelOf(game).TimeLevel = 0;
            Step(game, 1);
            Assert.Equal(GameState.gameover, State(game));
            Step(game, 1, Press(Keys.R));
            Assert.Equal(GameState.countdown, State(game));
            // R reloads the level: back to countdown with the level time reset to 120.
            Assert.Equal(120, LevelOf(game).TimeLevel);

            game = Play(101);
            Countdown(game);
            // With the shield on, the falling circle hits it; the loop runs until the shield is
            // used up, for at most 200 frames.
            PlayerOf(game).ActivateShield(true);
            for (int i = 0; i < 200 && PlayerOf(game).shieldActive; i++)
                Step(game, 1);
            Assert.Equal(GameState.playing, State(game));
            // The blocked hit keeps the round going and splits the circle in two.
            Assert.Equal(2, LevelOf(game).circles.Count);

            game = Play(101);
            Countdown(game);
            // No shield and no shot, so the circle right above reaches the player within 200
            // frames.
            for (int i = 0; i < 200 && State(game) == GameState.playing; i++)
                Step(game, 1);
            Assert.Equal(GameState.gameover, State(game));
            Assert.True(PlayerOf(game).isDying);
        });
    }

    [Fact]
    public void LiftsTakeThePlayerBetweenFloors()
    {
        Run(() =>
        {
            Pang game = Play(26);
            Countdown(game);
            // The player is placed at a fixed point of level 26, then one frame passes before Up
            // is held.
            PlayerOf(game).SetPosition(new Vector2(700, 313));
            Step(game, 1);
            Step(game, 10, Press(Keys.Up));
            // Ten frames of Up carry the player to the upper floor's Y.
            Assert.Equal(150 - 58, PlayerOf(game).spritePos.Y);
            Step(game, 10, Press(Keys.Down));
            // Two more frames with no key let the player settle back on the lower floor.
            Step(game, 2);
            Assert.Equal(313, PlayerOf(game).spritePos.Y);
        });
    }

    [Fact]
    public void SpaceAfterAClearLoadsTheNextLevel()
    {
        Run(() =>
        {
            Pang game = Play(1);
            Countdown(game);
            KillAllEnemies(game);
            Step(game, 1);
            // Space on the end screen loads the next level; levelSelected goes from 1 to 2.
            Step(game, 1, Press(Keys.Space));
            Assert.Equal(2, game.levelSelected);
            Assert.Equal(GameState.countdown, State(game));
            // The new level has at least one enemy of some kind.
            Assert.NotEmpty(LevelOf(game).circles.Concat<Enemy>(LevelOf(game).boxes).Concat(LevelOf(game).hexagons));

            // Level 102, the tests' own, puts the player elsewhere.
            game = Play(101);
            Countdown(game);
            KillAllEnemies(game);
            Step(game, 1);
            Step(game, 1, Press(Keys.Space));
            // Clearing 101 and pressing Space loads 102, whose player starts at (100, 313).
            Assert.Equal(new Vector2(100, 313), PlayerOf(game).spritePos);
        });
    }

    [Fact]
    public void BossLosesLifePerHitAndItsDefeatClearsLevelFifty()
    {
        Run(() =>
        {
            // Level 50 is stored as the highest unlocked before it is played.
            IsolatedStorage.Grabar<int>("unlockedlevels", 50);
            Pang game = Play(50);
            Countdown(game);
            // Level 50 plays in the boss state, not the plain playing state.
            Assert.Equal(GameState.boss, State(game));
            CircleBoss boss = Field<CircleBoss>(game, "circleBoss");
            PlayerOf(game).ActivateShield(true);
            // The boss is moved onto the shielded player; contact costs it 3 life points, from 196
            // to 193, and the round goes on.
            boss.spritePos = PlayerOf(game).spritePos - new Vector2(80, 60);
            Step(game, 1);
            Assert.Equal(GameState.boss, State(game));
            Assert.Equal(193, boss.livePoints);

            game = Play(50);
            Countdown(game);
            boss = Field<CircleBoss>(game, "circleBoss");
            // Space is pressed on even frames and released on odd ones, so each press is new; the
            // loop stops once a shot has hit the boss, after at most 600 frames.
            for (int i = 0; i < 600 && boss.livePoints == 196; i++)
                Step(game, 1, i % 2 == 0 ? Press(Keys.Space) : null);
            Assert.Equal(193, boss.livePoints);

            // The boss is hit through its own method until destroyed, then one frame lets the game
            // see it.
            while (!boss.IsDestroyed())
                boss.Hit();
            Step(game, 1);
            Assert.Equal(GameState.end, State(game));
            // Clearing level 50 leaves the unlocked count at 50 and saves a positive record.
            Assert.Equal(50, IsolatedStorage.Leer<int>("unlockedlevels"));
            Assert.True(IsolatedStorage.Leer<int>("level50") > 0);
        });
    }

    [Fact]
    public void ItemsApplyTheirEffectWhenThePlayerTouchesThem()
    {
        Run(() =>
        {
            Pang game = Play(101);
            Countdown(game);
            Texture2D texture = Field<Texture2D>(game, "textureItems");
            void Touch(string type)
            {
                // Each item is put 20 pixels below the player's sprite position, where one frame
                // is enough for the player to pick it up and empty the item list.
                LevelOf(game).items.Add(new Item(texture, PlayerOf(game).spritePos + new Vector2(0, 20), 4, 4) { type = type });
                Step(game, 1);
                Assert.Empty(LevelOf(game).items);
            }

            Touch("shield");
            Assert.True(PlayerOf(game).shieldActive);
            Touch("doubleshot");
            Assert.Equal(ShotManager.ShotType.DOUBLE, Field<ShotManager>(game, "shotManager").shotType);
            Touch("stopwatch");
            Vector2 frozen = LevelOf(game).circles.Single().spritePos;
            // After the stopwatch the circle keeps the same position for five frames.
            Step(game, 5);
            Assert.Equal(frozen, LevelOf(game).circles.Single().spritePos);
            Touch("bomb");
            // The bomb splits the big circle into two medium ones, as a shot does.
            Assert.Equal(new[] { "medium", "medium" }, LevelOf(game).circles.Select(c => c.enemySize));
        });
    }

    [Fact]
    public void EscapeOpensThePauseScreenWhoseBackResumes()
    {
        Run(() =>
        {
            IsolatedStorage.Grabar<bool>("sound", true);
            GameplayScreen gameplay = new GameplayScreen(101);
            Manager.AddScreen(gameplay, PlayerIndex.One);
            // 40 frames take the gameplay screen through its start and the level's countdown.
            Frames(40);
            Level level = LevelOf(Field<Pang>(gameplay, "geometryPang"));
            Handle(Press(Keys.Escape));
            Assert.IsType<PhonePauseScreen>(Top);
            float time = level.TimeLevel;
            Frames(10);
            // While the pause screen is shown the level time does not run.
            Assert.Equal(time, level.TimeLevel);
            // A tap at (400, 187) of the 800x480 layout resumes the game.
            Handle(Tap(400, 187));
            Frames(10);
            Assert.Same(gameplay, Manager.GetScreens().Single());
            // Only the gameplay screen is left, and the level time runs again.
            Assert.True(level.TimeLevel < time);
        });
    }

    [Fact]
    public void LeftThumbstickFollowsTheTouchHeldOnTheLeftHalf()
    {
        Run(() =>
        {
            Manager.AddScreen(new GameplayScreen(1), PlayerIndex.One);
            Frames(1);
            int width = Manager.GraphicsDevice.Viewport.Width;
            InputState Touch(TouchLocationState state, float x)
            {
                InputState input = new InputState();
                input.TouchState = new TouchCollection(new[] { new TouchLocation(7, state, new Vector2(x, 100)) });
                return input;
            }

            // A touch on the right half, at three quarters of the width, sets no left thumbstick.
            Handle(Touch(TouchLocationState.Pressed, width * 0.75f));
            Assert.Null(VirtualThumbsticks.LeftThumbstickCenter);
            Handle(Touch(TouchLocationState.Pressed, 50));
            Handle(Touch(TouchLocationState.Moved, 90));
            // The center stays at the point where the touch was pressed, not where it moved to.
            Assert.Equal(new Vector2(50, 100), VirtualThumbsticks.LeftThumbstickCenter);
            Handle(Touch(TouchLocationState.Released, 90));
            // Releasing the touch clears the center.
            Assert.Null(VirtualThumbsticks.LeftThumbstickCenter);
        });
    }
}
