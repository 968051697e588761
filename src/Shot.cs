using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Geometry_Pang
{
    /// <summary>
    /// Base for all weapons: up to three harpoon slots, each with a sprite, a hit rectangle and a
    /// fire flag that marks it as in flight.
    /// </summary>
    public abstract class Shot
    {
        //salto
        public int increment = 4;

        private Texture2D texture;

        //rectangulo de colision (disparo 1)
        public Rectangle rectangle;

        //disparo 1
        public AnimatedSprite shot;

        //rectangulos de colision (disparo 2 y 3)
        public Rectangle secondRectangle;
        public Rectangle thirdRectangle;

        //disparo 2 y 3
        public AnimatedSprite secondShot;
        public AnimatedSprite thirdShot;


        /// <summary>
        /// A slot counts only while its flag is true; the Reset methods clear the flag and move the
        /// slot to (800, 480).
        /// </summary>
        public bool fire;
        public bool secondFire;
        public bool thirdFire;


        //sonidos con cada disparo
        public SoundEffect shotSound;
        public SoundEffectInstance shotSoundInstance;


        //cantidad de arpones del arpon multiple
        public int activeShots;

        //maxima altura de disparo
        public float maxHeightShot;

        //tipo de disparo
        string type;

        public Shot(Texture2D _texture)
        {
            this.texture = _texture;
        }

        //metodo para mover el disparo
        public abstract void Move(GameTime gameTime);

        //metodo para disparar
        public abstract void Fire(float pX, float pY);

        //reset del disparo 1
        public abstract void Reset();

        //reset del disparo 2
        public abstract void SecondReset();

        //reset del disparo 3
        public abstract void ThirdReset();

        //inclusión del sonido de disparo en el objeto
        public abstract void ShotSound(SoundEffect sound);

        //Update del objeto
        public void Update(GameTime gameTime)
        {
            // Speed is a fixed increment per call, not scaled by elapsed time, so how fast shots
            // rise follows the frame rate.
            Move(gameTime);
        }

        //Draw del objeto
        public abstract void Draw(SpriteBatch batch, Vector2 ratio);
    }
}
