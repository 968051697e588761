/*
 * Android launcher activity, fullscreen and fixed to landscape. OnCreate sets the storage context,
 * builds Game1, configures the ad SDK into Constants.airAds, shows the game's view and runs the
 * game.
 */
using Microsoft.Xna.Framework;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Microsoft.Xna.Framework.Input;

using PerpetualEngine.Storage;

namespace Geometry_Pang
{
	[Activity (Label = "GeometryPang",
		MainLauncher = true,
		Theme = "@android:style/Theme.NoTitleBar.Fullscreen",
		AlwaysRetainTaskState = true,
		LaunchMode = LaunchMode.SingleTask,
		ScreenOrientation = ScreenOrientation.Landscape,
		ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation)]
	
	public class MainActivity : AndroidGameActivity
	{
		private Game1 game;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			// Done before Game1 is constructed.
			SimpleStorage.SetContext(ApplicationContext);
			game = new Game1 ();

			Constants.airAds = new Com.Airpush.Xamarinlib.AirpushSdk (this);
			Constants.airAds.AirConfig(0, "YOUR_AIRPUSH_API_KEY",false,true,0);

			// The game publishes its Android view as a service; it becomes this activity's
			// content.
			SetContentView((Android.Views.View)game.Services.GetService (typeof(Android.Views.View)));
			game.Run ();
		}

		protected override void OnPause ()
		{
			base.OnPause ();
		}

		protected override void OnResume ()
		{
			base.OnResume ();
		}
	}
}
