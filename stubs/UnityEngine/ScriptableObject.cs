// Stand-in for Unity's ScriptableObject: the base of data assets, an Object with no scene presence.
namespace UnityEngine
{
	public class ScriptableObject : Object { }
}
