/*
 * Sets up a preview scene for one killed enemy or one obstacle type. DisableAll activates the
 * camera root and hides every trap, enemy, camera type and the pedestal. Each AsuraKilled overload
 * then enables the cameras that list the type, and the objects whose GameObject name equals the
 * enum name. Enemies also get the pedestal and a light that turns on after 2 seconds. TurnOff
 * hides the whole rig.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyCam : OgreBehaviour 
{
	[Header("Cache"), SerializeField]
	private GameObject enemyCam;
	[SerializeField, Header("Traps")]
	private List<GameObject> traps;
	[Header("Enemies"), SerializeField]
	private List<GameObject> enemies;
	[SerializeField, Header("CameraTypes")]
	private List<CameraType> camTypes;

	[Header("Gameobjects"), SerializeField]
	private GameObject lightGo;
	[SerializeField]
	private GameObject pedestal;

	/// <summary>
	/// Replaces the enemy list with the GameObjects of the given transforms, in the same order.
	/// </summary>
	public void EditorPaste(Transform[] copyList)
	{
		enemies = new List<GameObject>();
		foreach(Transform e in copyList)
		{
			enemies.Add(e.gameObject);
		}
	}

	private void DisableAll()
	{
		// The root is switched on here so that each AsuraKilled call shows the rig even after
		// TurnOff.
		enemyCam.SetActive(true);

		foreach(GameObject t in traps)
		{
			t.SetActive(false);
		}

		foreach(GameObject e in enemies)
		{
			e.SetActive(false);
		}

		foreach(CameraType cam in camTypes)
		{
			cam.Off();
		}

		pedestal.SetActive(false);
	}

	public void AsuraKilled(EnemyEnums.EnemyEnum _enemyName)
	{
		DisableAll();
		pedestal.SetActive(true);

		foreach(CameraType cam in camTypes)
		{
			cam.RenderCam(_enemyName);
		}

		foreach(GameObject e in enemies)
		{
			// Matching uses the exact GameObject name, so an object only appears if its name is
			// spelled the same as the enum member.
			if(e.name == _enemyName.ToString())
			{
				e.SetActive(true);
			}
		}

		StartCoroutine(Light());
	}

	/// <summary>
	/// Obstacles get no pedestal and no delayed light. Only the matching cameras and traps are
	/// enabled.
	/// </summary>
	public void AsuraKilled(TrapBase.ObstacleType _trapName)
	{
		DisableAll();

		foreach(CameraType cam in camTypes)
		{
			cam.RenderCam(_trapName);
		}

		foreach(GameObject t in traps)
		{
			if(t.name == _trapName.ToString())
			{
				t.SetActive(true);
			}
		}
	}

	IEnumerator Light()
	{
		// Keeps the light off for 2 seconds after the enemy appears, then turns it on.
		lightGo.SetActive(false);
		yield return new WaitForSeconds(2);
		lightGo.SetActive(true);
	}

	public void TurnOff()
	{
		enemyCam.SetActive(false);
	}
}
