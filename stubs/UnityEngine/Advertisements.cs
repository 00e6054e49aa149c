// Stand-in for UnityEngine.Advertisements (Unity Ads): only the namespace, which Result.cs imports. Not Unity's code.
namespace UnityEngine.Advertisements
{
    internal static class Placeholder { } // a namespace needs a type to exist
}
