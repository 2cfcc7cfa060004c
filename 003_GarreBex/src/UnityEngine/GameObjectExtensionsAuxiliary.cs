/*
 * Null-argument checks for GameObject extension methods, forwarding a qualified method name and
 * the parameter name to a shared helper.
 */
using GarreBex.CSharp;

namespace UnityEngine
{
    internal static class GameObjectExtensionsAuxiliary
    {
        public static void CheckArgumentNull(this GameObject go, string methodName)
        {
            // For methodName "Foo" this reports "GameObjectExtensions.Foo" and parameter name
            // "go".
            CommonExceptionHelper.CheckArgumentNull(go, nameof(GameObjectExtensions) + '.' + methodName, nameof(go));
        }

        public static void CheckArgumentNull(this GameObject[] gos, string methodName)
        {
            CommonExceptionHelper.CheckArgumentNull(gos, nameof(GameObjectExtensions) + '.' + methodName, nameof(gos));
        }
    }
}
