/*
 * Plays a frame animation cut from one sprite-sheet texture split into equal cells. The
 * constructor slices the sheet row by row into rectangles. Update advances currentFrame through an
 * inclusive origin–destination range at a fixed rate, either wrapping or stopping on the last
 * frame. Draw renders the current cell scaled by a screen ratio. Nothing advances until Play is
 * called, and SetAnimationInterval restarts the range.
 */
namespace Geometry_Pang
{
	#region Using Statements
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Audio;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;
	#endregion
	
	public class AnimatedSprite
	{
		public Texture2D texture;	

		public Vector2 spritePos;
		public int frameWidth;
		public int frameHeight;
		
		int numFrames;
		
		int framesPerSec;
		
		int rows;
		int columns;

		/// <summary>
		/// Inclusive indices into animationRectangles that bound the playback range.
		/// </summary>
		int originFrame;
		int destinationFrame;
		
		public int currentFrame;

		public Rectangle[] animationRectangles;
		
		
		/// <summary>
		/// FrameLength is seconds per frame; FrameTimer accumulates elapsed time against it.
		/// </summary>
		float FrameLength;
		float FrameTimer;


		public Vector2 Scale;

		public Vector2 originVector;

		public  float Rotation { get; set;}

		public Color ColorSprite { get ; set ; }

		bool active;
		bool loopAnimation = true;

		public Vector2 RatioResize;

		public AnimatedSprite(Texture2D _texture, Vector2 _position, int _rows, int _columns, int _origin, int _destination, int _framesPerSec, bool _loopAnimation)
		{
			ColorSprite = Color.White;
			texture = _texture;

			rows = _rows;
			columns = _columns;
			
			originFrame = _origin;
			destinationFrame = _destination;
			
			// Integer division: a 256-pixel-wide sheet with 3 columns gives 85-pixel frames, and
			// the leftover column is never drawn; 0 rows or columns throws DivideByZeroException.
			frameWidth = texture.Width/columns;
			frameHeight = texture.Height/rows;

			framesPerSec = _framesPerSec;
			// With 0 fps this is float infinity, so FrameTimer never exceeds it and the frame
			// never advances.
			FrameLength = 1/ (float) framesPerSec;
			
			numFrames = rows * columns;
			
			animationRectangles = new Rectangle[numFrames];
			
			// Row-major order, index = row*columns + column: with 4 columns, frame 5 is row 1,
			// column 1.
			int N =  0;
			for(int i=0; i<rows; ++i)
			{
				for(int j=0; j<columns; ++j)
				{
					animationRectangles[N] = new Rectangle(j*frameWidth,i*frameHeight,frameWidth, frameHeight);
					N++;
				}
			}		
					
			spritePos = _position;
	
			currentFrame = originFrame;

			loopAnimation = _loopAnimation;

			Rotation = 0;
			Scale = new Vector2(1,1);
			originVector = Vector2.Zero;
		}		

		public void Play() { active = true;}
		public void Stop() { active = false;}
		public bool IsActive() { return active;}

		/// <summary>
		/// Restarts at the new origin with a cleared timer; it does not change whether the
		/// animation is active.
		/// </summary>
		public void SetAnimationInterval(int origin, int destination, bool loop)
		{
			originFrame = origin;
			destinationFrame = destination;
			
			loopAnimation = loop;

			currentFrame = originFrame;

			FrameTimer = 0;			
		}
	
		/// <summary>
		/// The index must lie in 0..rows*columns-1, or the next Draw throws.
		/// </summary>
		public void SetCurrentTileIndex(int index)
		{
			currentFrame = index;
		}

		public int GetCurrentTileIndex() 
		{
			return currentFrame;
		}

		public Color[] GetCurrentColorData()
		{
			Color[] currentFrameColors = new Color[frameHeight*frameWidth];
			texture.GetData<Color>(0, animationRectangles[currentFrame], currentFrameColors, 0, currentFrameColors.Length);

			return currentFrameColors;
		}

		public Rectangle GetActualRectangleFrame() 
		{
			return animationRectangles[currentFrame];
		}	

		public void SetPosition(Vector2 position) { spritePos = position; }
		public  Vector2 GetPosition() { return spritePos; }

		public int GetWidth() { return animationRectangles[0].Width; }	
		public int GetHeight() { return animationRectangles[0].Height; }
	
		public virtual void Update(GameTime gameTime)
		{
			if(active && numFrames>0)
			{		
				float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
			
				FrameTimer += elapsed;
					
				// At most one frame per Update; the remainder is carried over, so with 0.1 s
				// frames a 0.12 s timer advances once and keeps 0.02.
				if  (FrameTimer > FrameLength)
				{		
					currentFrame++;	

					if(currentFrame>destinationFrame && loopAnimation)
					{  
						currentFrame = originFrame;
					}
					else
						if(currentFrame>destinationFrame && !loopAnimation)
						{
							// A non-looping run holds its last frame and turns inactive, which
							// IsAnimationRunning then reports.
							currentFrame = destinationFrame;
							active = false;
						}
					
					FrameTimer-= FrameLength;
				}	
			}
		}

		public virtual void Draw(SpriteBatch spriteBatch, Vector2 ratio)
		{	
			RatioResize = ratio;

			// Position and scale are multiplied by the ratio; rotation pivots on the frame's
			// top-left corner.
			spriteBatch.Draw(texture,spritePos * RatioResize , 
				new Rectangle(animationRectangles[currentFrame].X, animationRectangles[currentFrame].Y, frameWidth, frameHeight),
				ColorSprite,Rotation,Vector2.Zero,Scale  * RatioResize,SpriteEffects.None,0);	
		}

		public void ScissorDraw(SpriteBatch spriteBatch, int width, int height,Vector2 ratio)
		{
			RatioResize = ratio;
		
			// Keeps the frame's width but takes only the given height from its top.
			Rectangle frame = new Rectangle(animationRectangles[currentFrame].X, animationRectangles[currentFrame].Y, animationRectangles[currentFrame].Width, height);

			spriteBatch.Draw(texture, spritePos * RatioResize, frame,
				ColorSprite,Rotation,Vector2.Zero,Scale  * RatioResize,SpriteEffects.None,0);	
		}

		public bool IsAnimationRunning()
		{
			return active;
		}
	}	
}
