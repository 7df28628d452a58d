// Stands in for the libraries that src/ names only in `using` lines (Bolt, Fabric, JsonFx.Json, Kernys.Bson).
// No type of theirs is used, but C# needs a namespace to hold at least one type before `using X;` compiles,
// so each namespace holds one internal marker class and nothing else.

namespace Bolt
{
	internal static class NamespaceMarker {}
}

namespace Fabric
{
	internal static class NamespaceMarker {}
}

namespace JsonFx.Json
{
	internal static class NamespaceMarker {}
}

namespace Kernys.Bson
{
	internal static class NamespaceMarker {}
}
