// Stand-in for the engine's UnityEngine.Object: not the engine, only the members the project calls.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // Lets an object be tested as a bool, as in "if (asset && ...)"; false for null.
        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null);
        }
    }
}
