/*
 * Shared static values for sprite and button sizes in pixels, a logical 800×480 screen and
 * playfield edges. The player start position fields are mutable, unlike the rest.
 */
namespace Geometry_Pang
{
	#region Using Statements
	using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework;
	#endregion

	class Constants
	{
		/// <summary>
		/// Assigned in MainActivity.OnCreate and null until then.
		/// </summary>
		public static Com.Airpush.Xamarinlib.AirpushSdk airAds;

		public static readonly int SPRITE_SIZEX = 83;
		public static readonly int SPRITE_SIZEY = 115;
		public static readonly int BUTTON_SIZEX = 150;
		public static readonly int BUTTON_SIZEY = 66;
        public static readonly int SCREEN_SIZEX = 800;
		public static readonly int SCREEN_SIZEY = 480;
		public static readonly int GROUND_SCREEN = 373;
		public static readonly int LEFT_SCREEN = 9;
		public static readonly int RIGHT_SCREEN = 791;
		public static readonly int ROOF_SCREEN = 9;
		public static int PLAYER_POS_Y = 313;
		public static int PLAYER_POS_X = 386;

		public static Vector2 ElevatorButtonUpPosition = new Vector2(667, 388);
		public static Vector2 ElevatorButtonDownPosition = new Vector2(530, 388);
		
	}
}
