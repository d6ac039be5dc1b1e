// Stand-in for the Unity engine: Resources, the assets that the start registered by path.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
        }

        // a missing Sprite is a blank one named after its path (missing art); anything else missing is null
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object asset))
                return asset as T;
            if (typeof(T) == typeof(Sprite))
            {
                Sprite blank = new Sprite();
                blank.name = path;
                assets[path] = blank;
                return blank as T;
            }
            return null;
        }
    }
}
