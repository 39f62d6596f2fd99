// Stand-in for UnityEngine's Canvas (namespace UnityEngine, as in Unity): the root that UI Graphics find in their parents.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}
}
