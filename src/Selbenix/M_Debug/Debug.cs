// The project's logger, imported as `using Debug = Selbenix.M_Debug.Debug;`. No member of it is
// called yet; a member added here should hand on to UnityEngine.Debug.
namespace Selbenix.M_Debug
{
    public static class Debug
    {
    }
}
