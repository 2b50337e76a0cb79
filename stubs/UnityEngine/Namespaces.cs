// Part of the stand-in of the Unity engine: namespaces the game only imports (UnityEngine.Audio,
// .Assertions, .Serialization, .SocialPlatforms). A namespace needs one type for `using` to compile.
namespace UnityEngine.Audio
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Assertions
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class NamespaceMarker { }
}
