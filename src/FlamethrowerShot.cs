/*
 * Keeps a 190-pixel-tall flame above the firing point while fire is set. Fire places the sprite
 * and the 24-wide hit rectangle and starts the animation. Move steps the animation and keeps the
 * rectangle tied to the sprite's position. Reset hides both, stops the animation and silences the
 * sound. Only Reset clears fire in this class, so the flame lasts until something resets it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Geometry_Pang
{
    public class FlamethrowerShot : Shot
    {

        /// <summary>
        /// Declared here, it hides the base field of the same name, so ShotSound, Fire and Reset
        /// all use this instance.
        /// </summary>
        private SoundEffectInstance shotSoundInstance;
        /// <summary>
        /// Set once the fire sound has started, so each burst starts it at most once; Reset clears
        /// it so the next burst plays again.
        /// </summary>
        private Boolean sound;

        public FlamethrowerShot(int x, int y, int width, int height, Texture2D texture)
            : base(texture)
        {
            rectangle = new Rectangle(0, 0, 24, 0);

            shot = new AnimatedSprite(texture, new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY), 1, 8, 0, 7, 60, true);

        }


        //Fire
        public override void Fire(float x, float y)
        {
            //si no esta disparando(fire=false) el arpón cogerá la posición requerida y disparará
            if (fire == false)
            {
                int HEIGHT = 190;

                fire = true;

                //arpon x
                shot.spritePos.X = x;

                //arpon y
                shot.spritePos.Y = y - HEIGHT;

                //el disparo empieza a dispararse
                shot.Play();

                //se indica donde estará el rectangulo
                rectangle.X = (int)x + 2;
                rectangle.Y = (int)y - HEIGHT;
                rectangle.Height = HEIGHT;

                // shotSound and shotSoundInstance are set together in ShotSound, so checking one
                // covers the other.
                if (shotSound != null && !sound)
                {
                    try
                    {
                        shotSoundInstance.Play();
                    }
                    catch (Exception)
                    {
                    }

                    sound = true;
                }

            }
        }


        //Move del disparo
        public override void Move(GameTime gameTime)
        {

            //si el arpón usado 
            if (fire == true)
            {
                shot.Update(gameTime);

                rectangle.X = (int)shot.spritePos.X + 2;
                // The box sits increment pixels above the sprite; for example, a sprite at 210
                // gives a box top of 206, while the height stays the 190 set in Fire.
                rectangle.Y = (int)shot.spritePos.Y - increment;
            }
        }

        //reset
        public override void Reset()
        {
            shot.spritePos = new Vector2(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY);
 
            shot.Stop();

            rectangle.X = Constants.SCREEN_SIZEX;
            rectangle.Y = Constants.SCREEN_SIZEY;

            fire = false;

            sound = false;

            // The instance only exists when ShotSound received an effect, so the stop is guarded
            // by shotSound.
            if (shotSound != null)
                shotSoundInstance.Stop();
        }

        public override void SecondReset()
        {

        }

        public override void ThirdReset()
        {

        }

        public override void ShotSound(SoundEffect sound)
        {
            // A null effect leaves the flame silent, because Fire and Reset check shotSound before
            // touching the instance.
            if (sound != null)
            {
                shotSoundInstance = sound.CreateInstance();
                shotSound = sound;
            }
        }

        //Draw
        public override void Draw(SpriteBatch batch, Vector2 ratio)
        {
            //arpon 1 dibujado
            if (fire == true)
            {
                shot.Draw(batch,ratio);
            }

        }
    }
}
