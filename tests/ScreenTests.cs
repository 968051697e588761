/*
 * Checks navigation between the menu screens by pushing screens onto the shared ScreenManager,
 * sending taps, clicks and key presses to the top screen, and running frames so transitions and
 * the loading screen can finish. Points are given in the 800x480 layout and scaled by the
 * manager's ratio. Options and level selection are checked through the values they save.
 */
using System;
using System.Linq;
using Geometry_Pang;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

public class ScreenTests : GameTest
{
    public ScreenTests(GameFixture fixture) : base(fixture) { }

    [Fact]
    public void FirstFrameShowsTheBackgroundUnderTheMainMenu()
    {
        // Reads the screens that the fixture recorded after the game's first frame, since Run
        // starts from an empty stack.
        Assert.Equal(new[] { typeof(BackgroundScreen), typeof(PhoneMainMenuScreen) }, fixture.FirstFrameScreens);
    }

    [Fact]
    public void MainMenuButtonsOpenTheirScreensThroughTheLoadingScreen()
    {
        Run(() =>
        {
            // The y of each main menu button at x 400, with the screen it opens.
            var buttons = new (float y, Type screen)[] { (187, typeof(LevelSelectorScreen)), (282, typeof(OptionsScreen)), (377, typeof(HelpScreen)) };
            foreach (var button in buttons)
            {
                // Run clears the screens only once, so each button starts again from a fresh main
                // menu.
                foreach (GameScreen screen in Manager.GetScreens())
                    Manager.RemoveScreen(screen);
                MainMenu();
                Handle(Tap(400, button.y));
                Assert.IsType<LoadingScreen>(Top);
                Frames(10);
                // Ten frames later the loading screen has done its work and only the new screen
                // remains.
                Assert.IsType(button.screen, Manager.GetScreens().Single());
            }
        });
    }

    [Fact]
    public void MainMenuCornerOpensCreditsAndOtherTapsDoNot()
    {
        Run(() =>
        {
            MainMenu();
            // A tap at (100, 60) opens nothing; the corner tap at (750, 430) opens the credits.
            Handle(Tap(100, 60));
            Assert.IsType<PhoneMainMenuScreen>(Top);
            Handle(Tap(750, 430));
            Frames(10);
            Assert.IsType<CreditsScreen>(Manager.GetScreens().Single());
        });
    }

    [Fact]
    public void TapsAndClicksSelectAMenuEntryOnce()
    {
        Run(() =>
        {
            // A tap, a click, and a tap and a click in the same input: each must add just one
            // loading screen.
            foreach (InputState input in new[] { Tap(400, 250), Click(400, 250), Click(400, 250, Tap(400, 250)) })
            {
                foreach (GameScreen screen in Manager.GetScreens())
                    Manager.RemoveScreen(screen);
                Manager.AddScreen(new PauseMenuScreen(), null);
                Frames(10);
                Handle(input);
                Assert.Single(Manager.GetScreens().OfType<LoadingScreen>());
            }
        });
    }

    [Fact]
    public void BackButtonsOpenThePauseMenuWhoseBackClosesItAndMenuReturnsToTheMainMenu()
    {
        Run(() =>
        {
            // Stores one unlocked level before the level selector is built.
            IsolatedStorage.Grabar<int>("unlockedlevels", 1);
            foreach (GameScreen screen in new GameScreen[] { new LevelSelectorScreen(), new OptionsScreen(), new HelpScreen(), new CreditsScreen() })
            {
                foreach (GameScreen old in Manager.GetScreens())
                    Manager.RemoveScreen(old);
                Manager.AddScreen(screen, PlayerIndex.One);
                Frames(20);
                // A click at (30, 30) opens the pause menu over the current screen; a tap at (400,
                // 190) closes it again.
                Handle(Click(30, 30));
                Frames(10);
                Assert.IsType<PauseMenuScreen>(Top);
                Handle(Tap(400, 190));
                Frames(10);
                Assert.Same(screen, Manager.GetScreens().Single());
            }
            // The credits screen is still shown from the last pass of the loop.
            Handle(Click(30, 30));
            Frames(10);
            // The entry at (400, 250) returns to the background and the main menu.
            Handle(Tap(400, 250));
            Frames(20);
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(PhoneMainMenuScreen) }, Manager.GetScreens().Select(s => s.GetType()));
        });
    }

    [Fact]
    public void PauseMenuWorksFromTheKeyboard()
    {
        Run(() =>
        {
            Manager.AddScreen(new PauseMenuScreen(), null);
            Frames(10);
            Handle(Press(Keys.Escape));
            Frames(10);
            // Escape closes the pause menu, and with nothing under it the stack is empty.
            Assert.Empty(Manager.GetScreens());

            Manager.AddScreen(new PauseMenuScreen(), null);
            Frames(10);
            // Up then Enter chooses the entry that returns to the main menu.
            Handle(Press(Keys.Up));
            Handle(Press(Keys.Enter));
            Frames(20);
            Assert.IsType<PhoneMainMenuScreen>(Top);
        });
    }

    [Fact]
    public void PauseScreenExitReturnsToTheMainMenu()
    {
        Run(() =>
        {
            Manager.AddScreen(new PhonePauseScreen(), null);
            Frames(10);
            // A click at (400, 282) chooses exit.
            Handle(Click(400, 282));
            Frames(20);
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(PhoneMainMenuScreen) }, Manager.GetScreens().Select(s => s.GetType()));
        });
    }

    [Fact]
    public void OptionsToggleSoundAndChoosePlayerAndSaveThem()
    {
        Run(() =>
        {
            IsolatedStorage.Grabar<bool>("sound", true);
            Manager.AddScreen(new OptionsScreen(), PlayerIndex.One);
            Frames(20);
            // A click and a tap at the same point each flip the sound option and save it at once.
            Handle(Click(430, 180));
            Assert.False(IsolatedStorage.Leer<bool>("sound"));
            Handle(Tap(430, 180));
            Assert.True(IsolatedStorage.Leer<bool>("sound"));
            // Tapping (515, 300) saves the female player, and clicking (415, 300) saves the male
            // one.
            Handle(Tap(515, 300));
            Assert.True(IsolatedStorage.Leer<bool>("femaleplayerselected"));
            Handle(Click(415, 300));
            Assert.False(IsolatedStorage.Leer<bool>("femaleplayerselected"));
        });
    }

    [Fact]
    public void LevelSelectStartsOnlyUnlockedLevels()
    {
        Run(() =>
        {
            IsolatedStorage.Grabar<int>("unlockedlevels", 1);
            Manager.AddScreen(new LevelSelectorScreen(), PlayerIndex.One);
            Frames(20);
            // Only level 1 is unlocked, so the tap at (375, 140) leaves the selector in place,
            // while the click at (215, 140) starts gameplay.
            Handle(Tap(375, 140));
            Assert.IsType<LevelSelectorScreen>(Top);
            Handle(Click(215, 140));
            Frames(20);
            Assert.IsType<GameplayScreen>(Manager.GetScreens().Single());
        });
    }
}
