/*
 * Owns one instance of each shot type and sends Update and Draw to whichever one is current,
 * drawing the weapon icon after it. ChangeShot swaps the current shot by name and resets the old
 * one first. The exception is a switch from normal to double, which carries the flying harpoon
 * over. GetSounds hands each shot its sound effect.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Geometry_Pang
{
    class ShotManager
    {

        /// <summary>
        /// The order matches the icon tiles ChangeShot selects, from 0 for NORMAL to 4 for FIRE.
        /// </summary>
        public enum ShotType { NORMAL, DOUBLE, FIXED, LASER, FIRE }

        public ShotType shotType;


        /// <summary>
        /// The constructor and ChangeShot set it only to one of the five instances below.
        /// </summary>
        public Shot shot=null; //instanciamos a null para evitar warnings...

        public NormalShot normalShot;

        public DoubleShot doubleShot;

        public FixedShot fixedShot;

        public LaserShot laserShot;

        public FlamethrowerShot flameShot;

        public TiledSprite iconShot;

        public ShotManager(Texture2D textureNormal,Texture2D textureFixed, Texture2D textureLaser, Texture2D textureFlame, Texture2D textureItems)
        {
            normalShot = new NormalShot(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY, 0,0, textureNormal);

            doubleShot = new DoubleShot(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY, 0, 0, textureNormal);

            fixedShot = new FixedShot(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY, 19, 0, textureFixed);

            laserShot = new LaserShot(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY, 11, 0, textureLaser);

            flameShot = new FlamethrowerShot(Constants.SCREEN_SIZEX, Constants.SCREEN_SIZEY, textureFlame.Width / 8, 0, textureFlame);

            // Icon strip whose tile index, 0 to 4, shows the weapon in use.
            iconShot = new TiledSprite(textureItems, 1, 5, new Vector2(230, 400));
            iconShot.SetCurrentTileIndex(0);
            iconShot.Active = true;
           

            //by default normal shot
            shot = normalShot;

          
        }

        
   
        public void Update(GameTime gameTime)
        {
            shot.Update(gameTime);
        }

        public void Draw(SpriteBatch batch,Vector2 ratio)
        {
            shot.Draw(batch,ratio);
            iconShot.Draw(batch, ratio);
        }


        //switch shot
        public void ChangeShot(String cad)
        {
            // Names are matched exactly and case-sensitively, so an unknown name changes nothing,
            // and cad must not be null. Each branch resets before reassigning shot, so the
            // outgoing weapon is the one that gets reset.
            if (cad.Equals("normal"))
            {
                ShotsReset();

                shotType = ShotType.NORMAL;
                shot = normalShot;

                iconShot.SetCurrentTileIndex(0);
            }

            if (cad.Equals("doubleshot"))
            {
                //detect old shot 
                if (shot is NormalShot)
                {
                    // From normal, the harpoon in flight, if any, moves into the double shot's
                    // first slot, so it keeps going and the second slot stays free.
                    doubleShot.shot.spritePos = normalShot.shot.spritePos;
                    doubleShot.rectangle.X = normalShot.rectangle.X;
                    doubleShot.rectangle.Y = normalShot.rectangle.Y;
                    doubleShot.rectangle.Height = normalShot.rectangle.Height;
                    doubleShot.fire = normalShot.fire;
                }
                else
                {
                    // A switch from double to double also lands here, so picking it again clears
                    // both harpoons.
                    ShotsReset();
                }
                
              


                shotType = ShotType.DOUBLE;
                shot = doubleShot;

                iconShot.SetCurrentTileIndex(1);
            }

            if (cad.Equals("fixedshot"))
            {

                ShotsReset();

                shotType = ShotType.FIXED;
                shot = fixedShot;

                iconShot.SetCurrentTileIndex(2);
            }

            if (cad.Equals("lasershot"))
            {

                ShotsReset();

                shotType = ShotType.LASER;
                shot = laserShot;

                iconShot.SetCurrentTileIndex(3);
            }

            if (cad.Equals("flamethrower"))
            {

                ShotsReset();

                shotType = ShotType.FIRE;
                shot = flameShot;

                iconShot.SetCurrentTileIndex(4);
            }



        }


        //get sounds from the shot manager
        public void GetSounds(SoundEffect hookSound, SoundEffect laserSound,SoundEffect fireSound)
        {
            // The three harpoon shots each make their own instance from hookSound, so hookSound
            // must not be null; a null laserSound or fireSound only silences that shot.
            normalShot.ShotSound(hookSound);
            doubleShot.ShotSound(hookSound);
            fixedShot.ShotSound(hookSound);
            laserShot.ShotSound(laserSound);
            flameShot.ShotSound(fireSound);
        }


        public void ShotsReset()
        {
            // All three resets are called whatever the type; the single-slot shots leave the extra
            // two empty.
            shot.Reset();

            shot.SecondReset();

            shot.ThirdReset();
        }
    }
}
