/*
 * Marks one preview camera with the enemy types and obstacle types it frames. The RenderCam
 * overloads only ever switch the camera on, for listed types. Switching it off is left to Off,
 * which EnemyCam calls on every camera first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraType : OgreBehaviour 
{
	[Header("Enemies"), SerializeField]
	private List<EnemyEnums.EnemyEnum> enemies;
	[Header("Obstacle Type"), SerializeField]
	private List<TrapBase.ObstacleType> obstacles;

	public void Off()
	{
		gameObject.SetActive(false);
	}

	public void RenderCam(EnemyEnums.EnemyEnum e)
	{
		if(enemies.Contains(e))
		{
			gameObject.SetActive(true);
		}
	}

	public void RenderCam(TrapBase.ObstacleType e)
	{
		if(obstacles.Contains(e))
		{
			gameObject.SetActive(true);
		}
	}
}
