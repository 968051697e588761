using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Geometry_Pang
{
    /// <summary>
    /// Two harpoons: a Fire call while the first is in flight launches the second, and a third call
    /// is ignored.
    /// </summary>
    class DoubleShot : Shot
    {
        /// <summary>
        /// Half of this width is subtracted from x so the 18-pixel frame is centred on the firing
        /// point.
        /// </summary>
        private int textureFrameWidth = 18;

        private float maxHeightSecondShot;


        public DoubleShot(int x, int y, int width, int height, Texture2D texture)
            : base(texture)
        {
             // Width 10 is fixed; Height starts at 0 and grows as the harpoon rises.
             rectangle = new Rectangle(0, 0, 10, 0);
             secondRectangle = new Rectangle(0, 0, 10, 0);

            shot = new AnimatedSprite(texture, new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY), 1, 2, 0, 1, 20,true);

            secondShot = new AnimatedSprite(texture, new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY), 1, 2, 0, 1, 20, true);

        }


        //metodo para disparar
        public override void Fire(float x, float y)
        {
            int HEIGHT = 40;

            //si no esta disparando (fire=false) el arpón cogerá la posición requerida y disparará
            if (fire == false)
            {
                fire = true;

                //primer arpon x
                shot.spritePos.X = x - (textureFrameWidth * 0.5f);

                //primer arpon y
                shot.spritePos.Y = y - HEIGHT;

                //el disparo empieza a dispararse
                shot.Play();

                //se indica donde estará el rectangulo
                rectangle.X = (int)shot.spritePos.X + 1;
                // The hit area starts HEIGHT (40) pixels above y, one pixel right of the sprite
                // edge.
                rectangle.Y = (int)y - HEIGHT;
                rectangle.Height = HEIGHT;

                //maxima altura del arpon
                maxHeightShot = y - Constants.ROOF_SCREEN;

                // Any failure to play the sound is swallowed so the shot still goes out.
                if (shotSound != null)
                    try
                    {
                        shotSoundInstance.Play();
                    }
                    catch (Exception)
                    {
                    }
            }
            else //just fire one shot
                if (fire == true && secondFire == false)
                {
                    // Both slots share one sound instance.
                    secondFire = true;

                    //segundo arpon x
                    secondShot.spritePos.X = x - (textureFrameWidth * 0.5f);

                    //segundo arpon y
                    secondShot.spritePos.Y = y - HEIGHT;

                    //el disparo empieza a dispararse
                    secondShot.Play();

                    //se indica donde estará el rectangulo
                    secondRectangle.X = (int)secondShot.spritePos.X + 1;
                    secondRectangle.Y = (int)y - HEIGHT;
                    secondRectangle.Height = HEIGHT;

                    //maxima altura del arpon
                    maxHeightSecondShot = y - Constants.ROOF_SCREEN;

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


        //Move del disparo
        public override void Move(GameTime gameTime)
        {

            //si el arpón usado 
            if (fire == true)
            {
                //si ha llegado hasta arriba del todo reiniciamos
                if (rectangle.Height > maxHeightShot)
                {
                    // The stop height is the distance from y to the roof, e.g. y = 400 with a roof
                    // of 9 gives 391: Height goes 40, 44 and so on, and the slot resets once it
                    // reaches 392.
                    fire = false;
                    Reset();
                } //sino, el disparo se mueve hacia arriba
                else if (fire == true)
                {

                    shot.spritePos.Y -= increment;

                    shot.Update(gameTime);

                    // Height and Y change by the same step, so the bottom edge stays at y while
                    // the top climbs.
                    rectangle.Height = rectangle.Height + increment;
                    rectangle.Y = rectangle.Y - increment;

                }


            }


            //IGUAL QUE EL 1
            if (secondFire == true)
            {
                if (secondRectangle.Height > maxHeightSecondShot)
                {
                    secondFire = false;
                    SecondReset();
                }
                else
                {
                    secondShot.spritePos.Y -= increment;

                    secondShot.Update(gameTime);

                    secondRectangle.Height = secondRectangle.Height + increment;
                    secondRectangle.Y = secondRectangle.Y - increment;
                }

            }
        }


        public override void Reset()
        {
            // Same parked position as in the constructor; Height 0 leaves an empty hit area.
            shot.spritePos = new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY);

            rectangle.Height = 0;
            rectangle.X = Constants.SCREEN_SIZEX;
            rectangle.Y = Constants.SCREEN_SIZEY;

            fire = false;
        }

        public override void SecondReset()
        {
            secondShot.spritePos = new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY);

            secondRectangle.Height = 0;
            secondRectangle.X = Constants.SCREEN_SIZEX;
            secondRectangle.Y = Constants.SCREEN_SIZEY;

            secondFire = false;
        }

        /// <summary>
        /// Only two slots here, but ShotsReset calls this on every weapon.
        /// </summary>
        public override void ThirdReset()
        {

        }

        //cargado del sonido desde el ShotManager
        public override void ShotSound(SoundEffect sound)
        {
            // sound must not be null, or CreateInstance throws.
            shotSound = sound;
            shotSoundInstance = sound.CreateInstance();
            shotSoundInstance.Volume = 0.3f;
        }


        //disparos 1 y 2 draw
        public override void Draw(SpriteBatch batch, Vector2 ratio)
        {

            if (fire == true)
            {
                // Drawn with the current hit height, so the picture grows with the rectangle;
                // ScissorDraw keeps the full frame width.
                shot.ScissorDraw(batch, textureFrameWidth - 5, rectangle.Height, ratio);
            }


            if (secondFire == true)
            {
                secondShot.ScissorDraw(batch, textureFrameWidth - 5, secondRectangle.Height, ratio);

            }
        }
    }
}
