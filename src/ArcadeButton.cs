namespace Geometry_Pang
{
	using System;
	using System.Linq;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework.Input.Touch;
	using Microsoft.Xna.Framework.Input;
	
	/// <summary>
	/// A tappable image whose hit box and drawing both scale its virtual position by the ratio from
	/// the last Draw.
	/// </summary>
	public class ArcadeButton
	{
		#region Members
		
		// The size of the button and the current frame of the spritesheet to draw
		private int frameWidth;
		private int frameHeight;
		private int frameIndex;		
		// A reference to the spritesheet
		private Texture2D texture;
		
		public bool Active = true;
		
		public bool Visible = true;

		// The position to draw the button at
		public Vector2 position;

		// An event for when the user taps on the button
		public event EventHandler<EventArgs> pressed;

		private bool isPressed;

		private Vector2 RatioResize;

		public float Angle;

		public bool flip_horizontal;
		public bool flip_vertical;

		public Rectangle rectangle;

		#endregion

		#region Initialization
		
		// Accepts the texture to use and the position for the button
		public ArcadeButton(Texture2D _texture, Vector2 _position)
		{			
			texture = _texture;
			position = _position;
			
			frameWidth = texture.Width;
			frameHeight = texture.Height;
			frameIndex = 0;

			rectangle = new Rectangle(0,0,texture.Width,texture.Height);
		}
		#endregion

		#region Update
		
		// Handles the touch and mouse processing for the button
		public bool HandleInput(InputState input)
		{			
			#region Check if the button is active before processing
			if (Active == true)
			{
				#region Check for the button click
				// Find a rectangle of the button's dimensions (using the width and height of the current animation frame)
				Rectangle buttonBox = new Rectangle((int)(position.X * RatioResize.X), (int)(position.Y*RatioResize.Y),
					(int)(frameWidth * RatioResize.X), (int)(frameHeight * RatioResize.Y));

				// The first tap inside the box raises the event and returns at once; later
				// gestures in this frame are not looked at.
				foreach (GestureSample gesture in input.Gestures) 
					if (gesture.GestureType == GestureType.Tap) 
					{
						var pExist = new Point((int)gesture.Position.X,(int)gesture.Position.Y);

						if (buttonBox.Contains(pExist))
						{
							isPressed = true;
						
							frameIndex = 1;
			
							OnTapped ();

							return true;
						}
						else
							isPressed = false;
			}
				
				// Find a rectangle of the mouse's position
				MouseState currentMouseState = input.CurrentMouseState;
				Point pointExists = new Point(currentMouseState.X, currentMouseState.Y);


				// If the mouse clicked, raise the "pressed" event
				if (input.IsNewLeftMouseClick() == true)
				{
					if (buttonBox.Contains(pointExists) == true)
					{
						isPressed = true;
					
						frameIndex = 1;
		
						OnTapped ();

						return true;
					}
					else
						isPressed = false;
				}

#endregion			
					
			}
			#endregion
			
			// The pressed state and frame 1 stay until a frame with no gestures, even while the
			// button is inactive.
			if(input.Gestures.Count == 0)
			{
				isPressed = false;
				frameIndex = 0;
			}
			
					return isPressed;
		}
		
		
		public void OnTapped()
		{
			if (pressed != null)
				pressed(this, EventArgs.Empty);
		}
		#endregion
		
		#region Draw
		
		// Draws the button
		public void Draw(SpriteBatch spriteBatch, Vector2 _ratio)
		{
            SpriteEffects Effects = SpriteEffects.None;

            // When both flips are set the vertical one wins, because the effects are not combined.
            if(flip_horizontal)
                Effects = SpriteEffects.FlipHorizontally;
            
            if(flip_vertical)
                Effects = SpriteEffects.FlipVertically;

			RatioResize = _ratio;
            
			if (Active == true && Visible == true)
			{
				spriteBatch.Draw(texture, position * RatioResize, rectangle, Color.White,Angle,Vector2.Zero, RatioResize, Effects, 0.0f);
					
			}
		}
	

		public void TiledDraw(SpriteBatch spriteBatch)
		{
			if (Active == true && Visible == true)
			{
				// Unlike Draw, this ignores the resize ratio, rotation and flips.
				Rectangle frame = new Rectangle(frameIndex * frameWidth, 0, frameWidth, frameHeight);

				spriteBatch.Draw(texture, position, frame, Color.White);
			}
		}
		#endregion
	}
}
