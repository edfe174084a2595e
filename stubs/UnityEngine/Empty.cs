// Part of the plain stand-in of the Unity engine, written from the game's callers: namespaces the game names only in `using`.
namespace DG.Tweening
{
    internal static class DOTween
    {
    }
}

namespace Boomlagoon.JSON
{
    internal class JSONObject
    {
    }
}
