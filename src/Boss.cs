/*
 * Base class for boss enemies. It holds life points, two life-bar rectangles with their textures,
 * a size that defaults to 196 by 196, and a pause flag. The pause flag starts true, so a boss
 * neither animates nor moves until it is cleared. While unpaused, Update runs the sprite's
 * animation first and then the subclass's Move with the frame's elapsed time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
//BOSS
namespace Geometry_Pang
{
    public abstract class Boss : AnimatedSprite
    {
        public Rectangle redLiveBar;
        public Rectangle yellowLiveBar;
        public int livePoints;
        /// <summary>
        /// Starts true, so a new boss stays frozen until pause is set to false.
        /// </summary>
        public bool pause=true;
        public int Width { get; set; }
        public int Height { get; set; }
        protected bool destroyed;
        public int BarHeight=5;


        public Texture2D textureRedBossLifeBar;
        public Texture2D textureYellowBossLifeBar;
        public Boss(Texture2D texture,Texture2D textureRedBossLifeBar,Texture2D textureYellowBossLifeBar,
            Vector2 position, int rows,
            int columns, int origin, int destination, int framesperSec,
            bool loopAnimation)
            : base(texture, position, rows, columns, origin, destination, framesperSec, loopAnimation)
        { 
            // Both bars start 192 wide and BarHeight tall at the origin; the subclass's Move
            // places them over the boss.
            this.redLiveBar = new Rectangle(0, 0, 192, BarHeight);
            this.yellowLiveBar = new Rectangle(0,0,192, BarHeight);
            this.Width = this.Height = 196;
            this.textureRedBossLifeBar=textureRedBossLifeBar;
            this.textureYellowBossLifeBar = textureYellowBossLifeBar;
        }

        public override void Update(GameTime gameTime)
        {
            if (!pause)
            {
                base.Update(gameTime);
                Move(gameTime.ElapsedGameTime);
            }
        }

        public void SetScale()
        {
            // Divides by 128, so the default 196 by 196 size gives a scale of 1.53125 on both
            // axes.
            this.Scale.X = ((float)this.Width) / 128;
            this.Scale.Y = ((float)this.Height) / 128;
        }
        public abstract void Move(TimeSpan elapsedGameTime);
        public abstract void  Hit();
        

    }
}
