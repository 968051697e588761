/*
 * Phone pause menu: "Back" calls OnCancel, which runs ExitScreen before the base cancel handling,
 * and "Exit" hands a background and the main menu to LoadingScreen.Load.
 */
namespace Geometry_Pang
{
    class PhonePauseScreen : PhoneMenuScreen
    {
        public PhonePauseScreen()
            : base("Pause")
        {
            Button resumeButton = new Button("Back");
            resumeButton.Tapped += new System.EventHandler<System.EventArgs>(this.resumeButton_Tapped);
            this.MenuButtons.Add(resumeButton);
            Button exitButton = new Button("Exit");
            exitButton.Tapped += new System.EventHandler<System.EventArgs>(this.exitButton_Tapped);
            this.MenuButtons.Add(exitButton);
        }
        void resumeButton_Tapped(object sender, System.EventArgs e)
        {
            OnCancel();
        }

        void exitButton_Tapped(object sender, System.EventArgs e)
        {
            LoadingScreen.Load(this.ScreenManager, false, null, new BackgroundScreen(), new PhoneMainMenuScreen());
        }

        protected override void OnCancel()
        {
            // Starts this screen's exit before the base cancel logic runs.
            ExitScreen();
            base.OnCancel();
        }
    }
}
