// Stand-in for the Unity engine (UnityEngine): a plain version that lets the game's code run.
// Small enums outside the core: languages, platforms, network, rendering options.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Arabic = 1,
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Turkish = 37,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ColorSpace
    {
        Gamma = 0,
        Linear = 1
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3
    }

    // Named by an alias in the game's files only.
    public enum AudioType
    {
    }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Skybox = 0,
        Flat = 3
    }

    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1
    }
}

// Namespaces the game's files import without using anything from them.
namespace UnityEngine.UI
{
}

namespace UnityEngine.EventSystems
{
}

namespace UnityEngine.Assertions
{
}
