// Stand-in for SimpleStorage (PerpetualEngine.Storage), which no registry here serves: a small
// working replacement that keeps each group's values, as JSON, in a file under the user's local
// application data folder, so they survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace PerpetualEngine.Storage
{
    public class SimpleStorage
    {
        static Android.Content.Context context;

        readonly string path;
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        SimpleStorage(string groupName)
        {
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SimpleStorage", groupName + ".json");
            if (File.Exists(path))
                values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
        }

        public static void SetContext(Android.Content.Context applicationContext)
        {
            context = applicationContext;
        }

        public static SimpleStorage EditGroup(string groupName)
        {
            return new SimpleStorage(groupName);
        }

        public void Put<T>(string key, T value)
        {
            values[key] = JsonSerializer.Serialize(value);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }

        /// <summary>
        /// The default of T for a key never put.
        /// </summary>
        public T Get<T>(string key)
        {
            string json;
            return values.TryGetValue(key, out json) ? JsonSerializer.Deserialize<T>(json) : default(T);
        }
    }
}

namespace PerpetualMobile.Storage
{
    public class Resource
    {
        public class String
        {
            public static int library_name;
        }
    }
}
