/*
 * Fires up to three laser beams. Each has a fixed 11-wide hit rectangle as tall as the texture and
 * climbs increment pixels per update until its top passes above the roof. Each slot uses its own
 * sprite, rectangle and flag from the base class. Fire arms one free slot per call, Move climbs
 * each armed slot and frees it at the roof through that slot's reset method, and Draw shows every
 * armed beam. Rectangle heights are set once here and never changed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Geometry_Pang
{
    class LaserShot : Shot
    {
        public LaserShot(int x, int y, int width, int height, Texture2D texture)
            : base(texture)
        {
            rectangle = new Rectangle(0, 0, 11, texture.Height);
            secondRectangle = new Rectangle(0, 0, 11, texture.Height);
            thirdRectangle = new Rectangle(0,0,11,texture.Height);

            shot = new AnimatedSprite(texture, new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY), 1, 2, 0, 1, 60, true);

            secondShot = new AnimatedSprite(texture, new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY), 1, 2, 0, 1, 60, true);

            thirdShot = new AnimatedSprite(texture, new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY), 1, 2, 0, 1, 60, true);

        }


        //Fire
        public override void Fire(float x, float y)
        {
            int HEIGHT = 48; //Width,Height de la nave
            int xPointer = 5; //correción a la posición del dispara


            // Slots are tested third, second, first, so a slot armed in this call cannot satisfy a
            // later test. With all flags clear only the first fires, with only fire set only the
            // second fires, and with the first two set only the third fires. With all three armed,
            // the call does nothing.
            if (thirdFire == false && fire == true && secondFire == true)
            {
                thirdFire = true;

                //equis
                thirdShot.spritePos.X = x - xPointer;

                //altura
                thirdShot.spritePos.Y = y - HEIGHT;

                //el disparo empieza a dispararse
                thirdShot.Play();

                //donde estará el rectangulo
                thirdRectangle.X = (int)x - xPointer;
                thirdRectangle.Y = (int)y - HEIGHT;

                // Each beam plays the effect directly rather than through one shared instance, so
                // overlapping beams each get their own playback at default volume.
                if (shotSound != null)
                    shotSound.Play();
            }


            if (fire == true && secondFire == false)
            {
                secondFire = true;

                //equis
                secondShot.spritePos.X = x - xPointer;

                //altura
                secondShot.spritePos.Y = y - HEIGHT;

                //el disparo empieza a dispararse
                secondShot.Play();

                //donde estará el rectangulo
                secondRectangle.X = (int)x - xPointer;
                secondRectangle.Y = (int)y - HEIGHT;

                if (shotSound != null)
                    shotSound.Play();
            }


                if (fire == false)
                {

                    fire = true;

                    shot.spritePos.X = x - xPointer;

                    shot.spritePos.Y = y - HEIGHT;

                    shot.Play();

                    // The rectangle uses the truncated x while the sprite keeps the fraction; with
                    // x = 100.7 the sprite is at 95.7 and the box at 95.
                    rectangle.X = (int)x - xPointer;
                    rectangle.Y = (int)y - HEIGHT;

                    if (shotSound != null)
                        shotSound.Play(); //se emite el sonido del arpon
                }
           
        }


        //Move
        public override void Move(GameTime gameTime)
        {
            //se mueve el disparo 1
            if (fire == true)
            {

                //si ha llegado hasta arriba del todo reiniciamos
                if (rectangle.Y < Constants.ROOF_SCREEN)
                {
                    // A beam is freed only on the update after its top goes above the roof; for
                    // example, with y = 400 the top starts at 352 and, for a roof of 10, reaches 8
                    // after 86 updates and resets on the 87th.
                    fire = false;
                    Reset();
                }//sino, el disparo se mueve hacia arriba seguido de la nave
                else if (fire == true)
                {

                    shot.spritePos.Y -= increment;

                    shot.Update(gameTime);

                    rectangle.Y = rectangle.Y - increment;

                }
            }


            //IGUAL QUE EL 1
            if (secondFire == true)
            {
                if (secondRectangle.Y < Constants.ROOF_SCREEN)
                {
                    secondFire = false;
                    SecondReset();
                }
                else
                {

                    secondShot.spritePos.Y -= increment;

                    secondShot.Update(gameTime);

                    secondRectangle.Y = secondRectangle.Y - increment;
                }
            }


            //IGUAL QUE EL 1
            if (thirdFire == true)
            {
                if (thirdRectangle.Y < Constants.ROOF_SCREEN)
                {
                    thirdFire = false;
                    ThirdReset();
                }
                else
                {

                    thirdShot.spritePos.Y -= increment;

                    thirdShot.Update(gameTime);

                    thirdRectangle.Y = thirdRectangle.Y - increment;
                }

            }
        }


        public override void Reset()
        {
            shot.spritePos = new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY);

            // Height is left at the texture height, since beams never change it.
            rectangle.X = Constants.SCREEN_SIZEX;
            rectangle.Y = Constants.SCREEN_SIZEY;

            fire = false;

        }

        public override void SecondReset()
        {
            secondShot.spritePos = new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY);

            secondRectangle.X = Constants.SCREEN_SIZEX;
            secondRectangle.Y = Constants.SCREEN_SIZEY;

            secondFire = false;

        }

        public override void ThirdReset()
        {
            thirdShot.spritePos = new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY);

            thirdRectangle.X = Constants.SCREEN_SIZEX;
            thirdRectangle.Y = Constants.SCREEN_SIZEY;

            thirdFire = false;
        }


        //normal sound
        public override void ShotSound(SoundEffect sound)
        {
            // Only the effect is kept; no instance is made, because Fire calls Play on the effect
            // for each beam.
            shotSound = sound;
        }


        //Draw
        public override void Draw(SpriteBatch batch, Vector2 ratio)
        {

            // Each armed beam draws its whole frame, since the beam's rectangle has a fixed
            // height.
            if (fire == true)
            {
                shot.Draw(batch, ratio);
            }


            if (secondFire == true)
            {
                secondShot.Draw(batch, ratio);

            }
            if (thirdFire)
            {
                thirdShot.Draw(batch, ratio);

            }
        }
    }
}
