/*
 * Fires a single hook that grows upward from the firing point by increment pixels per update until
 * its top reaches the roof or hookFixed is set. It then stays in place, switches to its second
 * tile, turns red after 1.5 seconds and clears itself at two seconds. Fire arms the slot, and Move
 * does the growing and the timed hold. Reset puts the sprite and hit rectangle back at the
 * screen-size corner with the timer, flag and colour cleared, so the next Fire starts fresh.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Geometry_Pang
{
    class FixedShot : Shot
    {
        private int textureFrameWidth = 16;

        /// <summary>
        /// Seconds the hook stays held before Move resets it, compared against elapsed, which Move
        /// builds up from frame times.
        /// </summary>
        private float timeFixed = 2.0f;

        private float elapsed = 0.0f;

        /// <summary>
        /// Public, and nothing in this class sets it to true; when it is true, Move holds the hook
        /// wherever it is, even below the roof, and Reset clears it.
        /// </summary>
        public bool hookFixed;

        public FixedShot(int x, int y, int width, int height, Texture2D texture)
            : base(texture)
        {
            rectangle = new Rectangle(0, 0, 5, 0);

            shot = new AnimatedSprite(texture, new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY), 1, 2, 0, 1, 30, false);

        }


        //Fire
        public override void Fire(float x, float y)
        {

            if (fire == false)
            {
                int HEIGHT = 48;
                fire = true;

                shot.spritePos.X = x - (textureFrameWidth * 0.5f);

                shot.spritePos.Y = y - HEIGHT;

                // Back to the first tile, because the previous hold left the second one showing
                // and Reset does not restore it.
                shot.SetCurrentTileIndex(0);

                // The hit box is 5 wide and sits 6 pixels right of the sprite's left edge; for
                // example, x = 100 puts the sprite at 92 and the box at 98.
                rectangle.X = (int)(shot.spritePos.X + 6);
                rectangle.Y = (int)y - HEIGHT;
                rectangle.Height = HEIGHT;

                shot.ColorSprite = Color.White;

                maxHeightShot = y;

                if (shotSound != null)
                    try
                    {
                        shotSoundInstance.Play();
                    }
                    catch (Exception)
                    {

                    }
            }
            
        }


        //Move
        public override void Move(GameTime gameTime)
        {
            // The hold branch is chosen by the roof test or hookFixed alone, without looking at
            // fire.
            if(rectangle.Y <= Constants.ROOF_SCREEN || hookFixed)
            {
                if (shot.GetCurrentTileIndex() == 0)
                {
                    shot.SetCurrentTileIndex(1);
                    
                }

                // At 60 updates a second each call adds about 0.0167, so the hook turns red after
                // about 90 held updates and resets after about 120.
                elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if(elapsed > 1.5)
                {
                    shot.ColorSprite = Color.Red;
                }
                    

                if (elapsed >= timeFixed)
                {
                    fire = false;
                    Reset();
                }
            }
            else
            {
                if (fire == true)
                {
                    shot.spritePos.Y -= increment;

                    shot.Update(gameTime);

                    rectangle.Height = rectangle.Height + increment;
                    rectangle.Y = rectangle.Y - increment;

                }
            }
        }


        public override void Reset()
        {
            shot.spritePos = new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY);

            rectangle.Height = 0;
            rectangle.X = Constants.SCREEN_SIZEX;
            rectangle.Y = Constants.SCREEN_SIZEY;

            fire = false;
            hookFixed = false;

            elapsed = 0.0f;

            shot.ColorSprite = Color.White;

        }

        public override void SecondReset()
        {

        }


        public override void ThirdReset()
        {

        }

        //fixed sound
        public override void ShotSound(SoundEffect sound)
        {
            shotSound = sound;
            shotSoundInstance = sound.CreateInstance();
            shotSoundInstance.Volume = 0.3f;
        }


        //Draw
        public override void Draw(SpriteBatch batch, Vector2 ratio)
        {

            shot.ScissorDraw(batch, textureFrameWidth - 3, rectangle.Height, ratio);

        }
    }
}
