// Stand-in for the Android host (Xamarin.Android and MonoGame's Android build), which these
// machines do not have: only the members that MainActivity.cs and Resource.Designer.cs use. The
// game itself runs on MonoGame's DesktopGL build; the start below does Android's part and no more.
using System;
using System.Linq;
using System.Reflection;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        public Android.Content.Context ApplicationContext { get; } = new Android.Content.Context();

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnPause() { }
        protected virtual void OnResume() { }

        /// <summary>
        /// There is no view hierarchy here: the game draws in its own window.
        /// </summary>
        public void SetContentView(Android.Views.View view) { }

        /// <summary>
        /// Android's part of a start: create the activity marked MainLauncher and call OnCreate.
        /// </summary>
        static void Main()
        {
            Type launcher = Assembly.GetExecutingAssembly().GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            ((Activity)Activator.CreateInstance(launcher)).OnCreate(null);
        }
    }
}

namespace Android.Content
{
    public class Context { }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    public enum ScreenOrientation { Landscape, Portrait }

    [Flags]
    public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80 }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Views
{
    public class View { }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// No library resources are merged here, so there are no ids to update.
        /// </summary>
        public static void UpdateIdValues() { }
    }
}

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity { }
}
