/*
 * Builds the menu that the options screen's back button pushes. The "Back" entry is wired to the
 * base OnCancel handler, and the "Menu" entry hands a background screen and the phone main menu to
 * LoadingScreen.Load.
 */
namespace Geometry_Pang
{
    class PauseMenuScreen : MenuScreen
    {

        public PauseMenuScreen() : base("Pause")
        {
            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Back");
            MenuEntry quitGameMenuEntry = new MenuEntry("Menu");
            

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
        }


        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Loads a new background and main menu screen pair through LoadingScreen.
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new PhoneMainMenuScreen());

        }

       

        /// <summary>
        /// Performs the same load as the Menu entry.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new PhoneMainMenuScreen());

        }
    }
}
