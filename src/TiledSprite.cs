/*
 * Sprite sheet split into equal row-major frames whose displayed frame is set by hand through
 * CurrentFrame. Draw renders only while Active, either unscaled or with position and scale
 * multiplied by a screen ratio.
 */
namespace Geometry_Pang
{
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework;

	public class TiledSprite
	{
		public Vector2 Position;

		public Rectangle rectangle;
		public Rectangle[] rectangles;

		public int frameWidth;
		public int frameHeight;

		public Texture2D Texture { get; set; }
		
		public bool Active { get; set; }

		public bool Visible { get; set; }
		
		public float Duration { get; set; }
	
		protected float Elapsed { get; set; } 

		public float Scale { get; set; }
		public float IncrementScale { get; set; }

		public int CurrentFrame { get; set; }

		public float Rotation { get; set; }


		public Color color;


		/// <summary>
		/// Builds no frame table: rectangles stays null, Active false and color default(Color).
		/// </summary>
		public TiledSprite(Texture2D _texture)
		{
			Texture = _texture;

			Scale = 1;

			CurrentFrame = 0;

			Rotation = 0;
		}

		public TiledSprite(Texture2D _texture, int rows, int columns,Vector2 _position)
		{
			color = Color.White;
			
			Active = true;

			Position = _position;
			
			Texture = _texture;

			Scale = 1;
			
			CurrentFrame = 0;

		    int numFrames = rows*columns;
					
			// Integer division, as in AnimatedSprite; zero rows or columns throws.
			frameWidth = Texture.Width/columns;
			frameHeight = Texture.Height/rows;

			// Taken at the construction position and not moved when Position changes.
			rectangle = new Rectangle((int)_position.X,(int)_position.Y, frameWidth, frameHeight);

			rectangles = new Rectangle[numFrames];
		
			int N =  0;
			// Index = row*columns + column; with 3 columns, frame 4 is row 1, column 1.
			for(int i=0; i<rows; ++i)
			{
				for(int j=0; j<columns; ++j)
				{
					rectangles[N] = new Rectangle(j*frameWidth,i*frameHeight,frameWidth, frameHeight);
					N++;
				}
			}		
		}

		public void SetCurrentTileIndex(int index)
		{
			CurrentFrame = index;
		}

		public int GetCurrentTileIndex() 
		{
			return CurrentFrame;
		}

		/// <summary>
		/// Throws if CurrentFrame is outside 0..rows*columns-1.
		/// </summary>
		public Rectangle GetActualRectangleFrame() 
		{
			return rectangles[CurrentFrame];
		}	
			public void Draw(SpriteBatch spriteBatch)
		{
			if (Active == true)
				{	
							
				// Scale is uniform; rotation pivots on the top-left corner.
				spriteBatch.Draw(Texture, Position, rectangles[CurrentFrame],color,Rotation,Vector2.Zero,Scale,SpriteEffects.None,0);
			
				}
			}
		
		public void Draw(SpriteBatch spriteBatch, Vector2 RatioResize)
		{
			if(Active)
			{
				// Ratio (1.6, 1.5) draws position (100, 100) at (160, 150) with scale stretched
				// the same way.
				spriteBatch.Draw(Texture, Position * RatioResize, new Rectangle(rectangles[CurrentFrame].X,rectangles[CurrentFrame].Y,frameWidth,frameHeight),
					color,Rotation,Vector2.Zero,Scale * RatioResize,SpriteEffects.None,0);
			}
		}
	}
}
