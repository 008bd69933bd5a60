/*
 * Fires projectile clones for an Enemy in an endless cycle: random wait, spawn one unit above,
 * tilt, launch, repeat. Pause events make its own Rigidbody kinematic.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class EnemyFire : MonoBehaviour 
{
	public Rigidbody projectile;
	public Enemy parent;

	public bool isPaused;

	public float min = 2.5f; 
	public float max = 4.5f;

	void Start()
	{
		StartCoroutine(Shoot());
	}
	public void OnEnable()
	{
		EventManager.uiEvent += PauseGame;
		EventManager.pause += PauseGame;
		EventManager.resume += ResumeGame;
		EventManager.spellPause += PauseGame;
		EventManager.spellResume += ResumeGame;
	}

	public void OnDisable()
	{
		EventManager.uiEvent -= PauseGame;
		EventManager.pause -= PauseGame;
		EventManager.resume -= ResumeGame;
		EventManager.spellPause -= PauseGame;
		EventManager.spellResume -= ResumeGame;
	}
	public void PauseGame()
	{
		isPaused = true;
		this.GetComponent<Rigidbody>().isKinematic = true;
	}
	public void ResumeGame()
	{
		isPaused = false;
		this.GetComponent<Rigidbody>().isKinematic = false;
	}

	/// <summary>
	/// Time only counts on frames where the game state is Running, so any other state stretches the
	/// wait; a zero or negative duration ends without yielding.
	/// </summary>
	public IEnumerator WaitForSecondsPausable(float numberOfSeconds)
	{
		float t = 0;
		while(t < numberOfSeconds)
		{
			if(GameManager.gManager.GetGameState() == GameStates.GameState.Running)
			{
				t += Time.deltaTime;
			}
			yield return null;
		}
	}

	IEnumerator Shoot()
	{
		// The delay is drawn between min and max, 2.5 and 4.5 seconds by default.
		float delay = OgreUltis.SystemRandValue(min, max);
		yield return StartCoroutine(WaitForSecondsPausable(delay));

		Rigidbody clone = Instantiate(projectile, transform.position + new Vector3(0, 1, 0), transform.rotation) as Rigidbody;
		
		// Tilts the clone -51 degrees about the world X axis through its own position, before its
		// forward is used for velocity.
		clone.transform.RotateAround(clone.transform.position, Vector3.right, -51);
		
		clone.GetComponent<EnemyFireBall>().SetParent(parent);

		// The clone's world forward times 13 goes through TransformDirection again, so the
		// spawner's rotation is applied on top of the clone's.
		clone.velocity = transform.TransformDirection(clone.transform.forward * 13);

		// Each cycle starts a fresh Shoot, so firing repeats until the object is disabled or
		// destroyed; Start is the only other caller.
		StartCoroutine(Shoot());
	}
}
