// Stands in for the HOTween plug-in: only its namespace Holoville.HOTween, which some scripts name in a using line.
namespace Holoville.HOTween
{
    internal static class NamespaceMarker
    {
    }
}
