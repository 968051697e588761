using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Geometry_Pang;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One Game1 for all tests, run on a thread of its own, since its OpenGL context belongs to the
/// thread that made it. Saved values go to a folder of the tests' own.
/// </summary>
public class GameFixture : IDisposable
{
    readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

    public Game1 Game;
    public ScreenManager Manager;
    public Type[] FirstFrameScreens;

    public GameFixture()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "GeometryPangTests"));
        new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }).Start();
        Run(() =>
        {
            Game = new Game1();
            Game.RunOneFrame();
            Manager = Game.Components.OfType<ScreenManager>().Single();
            FirstFrameScreens = Manager.GetScreens().Select(s => s.GetType()).ToArray();
        });
    }

    public void Run(Action action)
    {
        Exception error = null;
        using (ManualResetEventSlim done = new ManualResetEventSlim())
        {
            work.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            done.Wait();
        }
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }

    public void Dispose()
    {
        Run(() => Game.Dispose());
        work.CompleteAdding();
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture> { }

[Collection("game")]
public abstract class GameTest
{
    protected readonly GameFixture fixture;

    protected GameTest(GameFixture fixture)
    {
        this.fixture = fixture;
    }

    protected ScreenManager Manager => fixture.Manager;

    protected GameScreen Top => Manager.GetScreens().Last();

    /// <summary>
    /// Runs the test on the game's thread, from no screens and nothing saved.
    /// </summary>
    protected void Run(Action test)
    {
        fixture.Run(() =>
        {
            foreach (GameScreen screen in Manager.GetScreens())
                Manager.RemoveScreen(screen);
            string saved = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SimpleStorage");
            if (Directory.Exists(saved))
                Directory.Delete(saved, true);
            test();
        });
    }

    protected static GameTime Tick => new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1));

    /// <summary>
    /// Frames of 0.1 s through the screen manager, as Game1's loop runs them.
    /// </summary>
    protected void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Manager.Update(Tick);
            Manager.Draw(Tick);
        }
    }

    protected void MainMenu()
    {
        Manager.AddScreen(new BackgroundScreen(), null);
        Manager.AddScreen(new PhoneMainMenuScreen(), null);
        Frames(10);
    }

    protected void Handle(InputState input) => Top.HandleInput(Tick, input);

    protected static InputState Press(params Keys[] keys)
    {
        InputState input = new InputState();
        input.CurrentKeyboardStates[0] = new KeyboardState(keys);
        return input;
    }

    /// <summary>
    /// A tap at a point of the 800x480 layout.
    /// </summary>
    protected InputState Tap(float x, float y)
    {
        InputState input = new InputState();
        input.Gestures.Add(new GestureSample(GestureType.Tap, TimeSpan.Zero, new Vector2(x, y) * Manager.GetRatio(), Vector2.Zero, Vector2.Zero, Vector2.Zero));
        return input;
    }

    /// <summary>
    /// A new left click at a point of the 800x480 layout.
    /// </summary>
    protected InputState Click(float x, float y, InputState input = null)
    {
        input = input ?? new InputState();
        Vector2 point = new Vector2(x, y) * Manager.GetRatio();
        input.CurrentMouseState = new MouseState((int)point.X, (int)point.Y, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        return input;
    }

    protected static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }
}
