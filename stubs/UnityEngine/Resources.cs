// Stand-in for the engine's Resources: not the engine. Load reads Resources/<path>.<any extension>
// beside the running program and hands its bytes back as a TextAsset.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // The path is relative to the Resources folder and has no extension ("items", "Tables/items");
        // returns null when there is no such file.
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir))
            {
                return null;
            }

            string[] found = Directory.GetFiles(dir, Path.GetFileName(file) + ".*");
            if (found.Length == 0)
            {
                return null;
            }

            return new TextAsset(File.ReadAllBytes(found[0]));
        }
    }
}
