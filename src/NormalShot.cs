/*
 * Fires one harpoon that starts 40 pixels tall above the firing point and grows upward by
 * increment pixels per update until its height passes the firing y, then hides itself. Fire arms
 * it only while no harpoon is out, and Move grows the hit rectangle and moves the sprite together.
 * Draw passes the current hit height to ScissorDraw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Geometry_Pang
{
    class NormalShot : Shot
    {
        private int textureFrameWidth = 18;

        public NormalShot(int x, int y, int width, int height, Texture2D texture)
            : base(texture)
        {
            rectangle = new Rectangle(0, 0, 10, 0);

           

            shot = new AnimatedSprite(texture, new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY), 1, 2, 0, 1, 20,true);

        }

        public override void Fire(float x, float y)
        {

            if (fire == false)
            {
                int HEIGHT = 40;
                fire = true;

                // Centres the 18-wide frame on x: x = 100 gives a sprite at 91 and a 10-wide hit
                // box at 92.
                shot.spritePos.X = x - (textureFrameWidth * 0.5f);

                shot.spritePos.Y = y - HEIGHT;

                shot.Play();

                rectangle.X = (int)shot.spritePos.X + 1;
                rectangle.Y = (int)y - HEIGHT;
                rectangle.Height = HEIGHT;

                // This is the limit compared in Move: with y = 400 the height goes 40, 44, ...
                // 400, 404, and the reset comes on the update after 404, when the top edge is at
                // -4.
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

        public override void Move(GameTime gameTime)
        {
            if (rectangle.Height > maxHeightShot)
            {
                fire = false;
                Reset();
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
        }

        public override void SecondReset()
        {

        }


        public override void ThirdReset()
        {

        }

        //normal sound
        public override void ShotSound(SoundEffect sound)
        {
            shotSound = sound;
            shotSoundInstance = sound.CreateInstance();
            shotSoundInstance.Volume = 0.3f;
        }


        //Draw
        public override void Draw(SpriteBatch batch, Vector2 ratio)
        {

            // Called every frame even with no harpoon out; after Reset the hit height is 0 and the
            // sprite sits at the screen-size corner.
            shot.ScissorDraw(batch, textureFrameWidth - 5 , rectangle.Height , ratio);
           
        }
    }
}
