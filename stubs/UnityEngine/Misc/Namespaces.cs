// Stand-in for Unity's UnityEngine.SceneManagement and UnityEngine.Assertions namespaces: only named in using lines.
namespace UnityEngine.SceneManagement
{
	internal static class NamespaceMarker
	{
	}
}

namespace UnityEngine.Assertions
{
	internal static class NamespaceMarker
	{
	}
}
