/*
 * Text message shown for 2.8 seconds. After Move it also drifts upward on each Update. On expiry
 * it deactivates and resets its scale.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Geometry_Pang
{
	class MsgText
	{
		public bool isActive;
		float elapsed;
		float duration;

		string text;

		Vector2 position;
		Vector2 scale;

		SpriteFont font;

		float increment;

		public bool isScaled;
		public bool isMoving;

		public Color ColorText {get;set;}

		public MsgText(float x, float y, SpriteFont font, string msg)
		{
			isActive = true;

			position = new Vector2(x,y);

			scale = new Vector2(1,1);
		
			text = msg;

			this.font = font;

			isScaled = false;

			duration = 2.8f;

			ColorText = Color.White;

		}

		/// <summary>
		/// Leaves isActive false, text null and ColorText transparent default, so StartMsg and a
		/// colour must follow before anything shows.
		/// </summary>
		public MsgText(SpriteFont font)
		{
			position = new Vector2(0,0);

			scale = new Vector2(1,1);

			this.font = font;

			isScaled = false;

			duration = 2.8f;
		}

		public void Update(GameTime gameTime)
		{
			if(isActive)
			{
			elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

				if(elapsed>duration)
				{
					isActive = false;
					elapsed = 0;
					scale = new Vector2(1,1);
				}
				else
				{
					if(isMoving)
					position.Y -= 0.3f;
				}
			}
		}

		public void Move()
		{
			isMoving = true;
		}

		/// <summary>
		/// Does not reset isMoving, so a moved message keeps drifting.
		/// </summary>
		public void StartMsg(float x, float y, string str)
		{
			elapsed = 0;

			isActive = true;
			position.X = x;
			position.Y = y;
			text = str;

		}

		public void Draw(SpriteBatch batch, Vector2 ratio)
		{
			if(isActive){
				

				batch.DrawString(font, text, position * ratio, ColorText,0, new Vector2(),scale* ratio,SpriteEffects.None,0);	
			}
		}


	}
}
