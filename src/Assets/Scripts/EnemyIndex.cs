/*
 * Prefab lists filled in the inspector, holding regular enemies, champions and bosses for the
 * deva, hathira, vanara and naga groups; the class holds data only.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyIndex : MonoBehaviour 
{
	public List<GameObject> devaEnemyList;
	public List<GameObject> devaChampList;
	public List<GameObject> devaBossList;
	public List<GameObject> hathiraEnemyList;
	public List<GameObject> hathiraChampList;
	public List<GameObject> hathiraBossList;
	public List<GameObject> vanaraEnemyList;
	public List<GameObject> vanaraChampList;
	public List<GameObject> vanaraBossList;
	public List<GameObject> nagaEnemyList;
	public List<GameObject> nagaChampList;
	public List<GameObject> nagaBossList;
}
