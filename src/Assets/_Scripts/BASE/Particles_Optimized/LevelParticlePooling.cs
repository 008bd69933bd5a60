/*
 * Pools level particle objects under this transform. Pooled objects are matched by name.
 * FetchPooled reuses an inactive one and otherwise creates one with ForceLoad. Prefetch creates
 * the flagged prefabs ahead of time.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelParticlePrefetch
{
    public GameObject prefetch;
    /// <summary>
    /// Number of copies created per prefab when prefetching.
    /// </summary>
    public int quantity = 5;
}

[System.Serializable]
public class LevelParticlesPrefetcher
{
    public List<LevelParticlePrefetch> prefetchList;
    /// <summary>
    /// True means this group still needs creating; Prefetch clears it so each group loads once.
    /// </summary>
    public bool prefetchStatus;
}

public class LevelParticlePooling: OgreBehaviour
{
	[SerializeField]
    List<LevelParticlesPrefetcher> levelPrefetch;
    
	public static LevelParticlePooling poolManager;
	
	[SerializeField]
	List<GameObject> particlePool;

	void Awake()
	{
		poolManager = this;
	}
	
	public void ResetAllParticles()
	{
		foreach (GameObject obj in particlePool)
		{
			if (obj != null)
				obj.SetActive(false);
		}
	}

	public GameObject LoadParticle(GameObject particleName, Vector3 pos)
	{
		GameObject obj = FetchPooled(particleName);

		obj.transform.parent = transform;
		obj.transform.localPosition = pos;
		obj.SetActive(true);

		return obj;
	}
	    
    /// <summary>
    /// Names match because ForceLoad strips "(Clone)"; the first inactive copy found is reused.
    /// </summary>
    GameObject FetchPooled(GameObject particle)
    {
		foreach (GameObject obj in particlePool)
		{
			if (obj != null)
			{
				if (!obj.activeInHierarchy && obj.name.Equals(particle.name))
				{
					obj.gameObject.SetActive(true);
					return obj;
				}
			}
		}
		
		return ForceLoad(particle);
    }
	
	public void Prefetch(int levelNumber)
    {
        levelNumber--;
        // Every group still flagged is created, each prefab quantity times, all inactive.
        for (int i = 0; i < levelPrefetch.Count; i++)
        {
            if (levelPrefetch[i].prefetchStatus)
            {
                levelPrefetch[i].prefetchStatus = false;
                 for (int j = 0; j < levelPrefetch[i].prefetchList.Count; j++)
                    for (int k = 0; k < levelPrefetch[i].prefetchList[j].quantity; k++)
                        ForceLoad(levelPrefetch[i].prefetchList[j].prefetch);
            }
        }
    }
	/// <summary>
	/// Failures are logged with the prefab and return whatever obj holds, null if Instantiate
	/// itself failed.
	/// </summary>
	GameObject ForceLoad(GameObject name)
	{
		GameObject obj = null;
		try
		{
            obj = (GameObject)Instantiate(name);
            obj.name = obj.name.Replace("(Clone)", string.Empty);
            obj.transform.parent = transform;
            obj.SetActive(false);
            particlePool.Add(obj);
		}
		catch
		{
			Debug.LogError(name);
		}
		return obj;
	}
}
