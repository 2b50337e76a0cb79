// The project's logger, imported as `using Debug = Selbenix.M_Debug.Debug;` by files that call none of
// its members.
namespace Selbenix.M_Debug
{
    public static class Debug
    {
    }
}
