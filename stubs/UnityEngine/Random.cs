// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
namespace UnityEngine
{
    // One seeded generator, so a run repeats itself.
    public static class Random
    {
        private static System.Random generator = new System.Random(12345);

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
        }

        // Min included, max excluded (max when min >= max gives min).

        // Min and max both included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }

    public struct LayerMask
    {
        // The layers the project sets up: the engine's built-in ones and the game's own.
        private static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Actor";
            names[9] = "DynamicSkybox";
        }

        // -1 for a name no layer has.
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] != null && names[i] == layerName) return i;
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
