/*
 * TiledSprite that shows one of three message frames for 2.9 seconds, then deactivates and resets
 * Scale to 1. Both StartMsg overloads pick the frame by name; the first also moves the sprite.
 */
using System;

namespace Geometry_Pang
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;


	class MsgGame : TiledSprite
	{
		public MsgGame(Texture2D _texture, int rows, int columns,Vector2 _position) : base (_texture, rows, columns, _position)
		{


		}

		float elapsed =0;
		float duration;

		public void Update(GameTime gameTime)
		{
			if(Active)
			{
				elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
				if(elapsed>duration)
				{	
					Active = false;
					elapsed = 0;
					Scale=1;

				}
			}
		}



		public void StartMsg(float x, float y, string str)
		{
			elapsed = 0;
			Active = true;
			Position.X = x;
			Position.Y = y;

			duration = 2.9f;
			elapsed = 0;

			int frame = 0;

			// Frame 0 covers "stage_clear" and any unmatched string; a null string throws
			// NullReferenceException.
			if(str.Equals("stage_clear"))
			{
				frame = 0;
			}
			
			if(str.Equals("ready"))
			{
				frame = 1;
			}

			if(str.Equals("time_over"))
			{
				frame = 2;
			}

			CurrentFrame = frame;
		}

		public void StartMsg(string str)
		{
			elapsed = 0;
			Active = true;

			duration = 2.9f;
			elapsed = 0;

			int frame = 0;

			if(str.Equals("stage_clear"))
			{
				frame = 0;
			}
			
			if(str.Equals("ready"))
			{
				frame = 1;
			}

			if(str.Equals("time_over"))
			{
				frame = 2;
			}

			CurrentFrame = frame;
		}
	}
}
