/*
 * Builds screens by reflection, which needs a public parameterless constructor; types that are not
 * GameScreen yield null.
 */
using System;

namespace Geometry_Pang
{
    public class ScreenFactory : IScreenFactory
    {
        #region IScreenFactory Members

        public GameScreen CreateScreen(Type screenType)
        {
            return Activator.CreateInstance(screenType) as GameScreen;
        }

        #endregion
    }
}
