using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// a class to comtain a list of the objects to prefetch in a scene
/// includes the quantity of each object
/// </summary>
[System.Serializable]
public class ProjectilePrefetch
{
    public ObjectPooler.PrefabName prefetch;
    public int quantity = 5;
}


/// <summary>
/// class for the level to have a bool to check if object is already prefetched when the scene is loaded again.
/// hence avoiding re-instantiation
/// </summary>
[System.Serializable]
public class LevelPrefetch
{
    public List<ProjectilePrefetch> prefetchList;
    public bool prefetchStatus;

}
