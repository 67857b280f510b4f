// Stand-in for the DevionGames namespace: ShowLozalizedPrice imports it and uses nothing from it,
// so the namespace is all there is.
namespace DevionGames
{
    internal static class Namespace
    {
    }
}
