/*
 * Stores and reads typed values by key in the "GeometryPang" group of SimpleStorage, opening the
 * group afresh on each call to Grabar or Leer.
 */
using System;
using PerpetualEngine.Storage;

namespace Geometry_Pang
{
    public class IsolatedStorage
    {
        public static void Grabar<T>(String key,T value)
        {
            var isoStorage = SimpleStorage.EditGroup("GeometryPang");
            isoStorage.Put<T>(key, value);
        }

        public static T Leer<T>(String key)
        {
            var isoStorage = SimpleStorage.EditGroup("GeometryPang");
            return isoStorage.Get<T>(key);
        }
    }
}
