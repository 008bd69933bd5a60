/*
 * A moving wind spell. On enable it sets its damage from the player's attributes according to its
 * variant, turns toward an enemy, and starts three coroutines. Run re-aims every 0.6 seconds,
 * InFlictDamage hits enemies in range every 0.75 seconds, and Life shows the rotation effect,
 * waits out lifeTime, then stops the loops and starts DelayOff, which disables the object two
 * seconds later. Pause and UI events set a flag that halts movement and damage, and the resume
 * event clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using MiteToStudio;

public class Zephyr : OgreBehaviour 
{
	Transform trans;
	List<Vector3> directions;

	[Header("Particles")]
	[SerializeField]
	private ParticleSystem activation;
	[SerializeField]
	private GameObject rotation;
	[SerializeField]
	private ParticleSystem deactivation;
	[SerializeField]
	private bool isSmallWind;

	[Header("Stats")]
	[SerializeField]
	private float lifeTime = 5.0f;
	[SerializeField]
	private float range = 5.0f;
	[SerializeField]
	private float moveSpeed = 7.0f;

	private bool isPaused;
	private float totalDamage;

	[SerializeField]
	private bool randTwister;

	void Awake()
	{
		trans = transform;

		directions = new List<Vector3>();

		// The starting heading copies the player's facing, until an enemy is chosen.
		trans.forward = Player.player.transform.forward;
	}

	public override void EnableMore()
	{
		EventManager.pause += PauseGame;
		EventManager.uiEvent += PauseGame;
		EventManager.resume += ResumeGame;


		if(activation != null)
		{
			activation.Play();
		}
		if(rotation != null)
		{
			rotation.SetActive(false);
		}

		if(isSmallWind)
		{
			totalDamage = Player.player.GetAttribute().WindShield + ArmoryManager.aManager.SpellBonus();
			RuneManager.RuneType type = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.Twister);
			// Small wind also reports lifeTime to the player's skills, under the rune type that
			// the upgrade check returns.
			Player.player.GetSkills().TriggerDuration(type, lifeTime);
		}

		if(!isSmallWind)
		{
			totalDamage = Player.player.GetAttribute().WhirlwindDamage + ArmoryManager.aManager.SpellBonus();
		}

		// Checked last, so randTwister overrides both of the damage values above.
		if(randTwister)
		{
			totalDamage = Player.player.GetAttribute().RandomTwisterDmg + ArmoryManager.aManager.SpellBonus();
		}


		SetDirections();
		FollowEnemy();
		StartCoroutine(Run());
		StartCoroutine(Life());
		StartCoroutine(InFlictDamage());
	}

	public override void DisableMore()
	{
		// Removes the same three handlers added on enable, so repeated enables do not stack them.
		EventManager.pause -= PauseGame;
		EventManager.resume -= ResumeGame;
		EventManager.uiEvent -= PauseGame;

	}

	public void PauseGame()
	{
		isPaused = true;
	}

	public void ResumeGame()
	{
		isPaused = false;
	}

	void FollowEnemy()
	{
		if(Player.player.GetRoom() == null)
		{
			return;
		}

		List<Enemy> enemies = new List<Enemy>();

		enemies.AddRange(Player.player.GetRoom().FilteredEnemies());

		// Keeps enemies within 4 units; comparing the squared distance with 16 avoids a square
		// root.
		var newTarget = from enemy in enemies
			where (trans.position - enemy.transform.position).sqrMagnitude < 16.0f
			select enemy;

		// With no enemy within 4 units, a random enemy anywhere in the room is chosen instead;
		// with none at all, the heading stays as it was.
		if(newTarget != null)
		{
			int randInt = OgreUltis.SystemRandValue(newTarget.Count());
			
			if(newTarget.Count() > 0)
			{
				LookAt(newTarget.ElementAt(randInt).transform);
			}
			else if(enemies.Count() > 0)
			{
				randInt = OgreUltis.SystemRandValue(enemies.Count());
				LookAt(enemies[randInt].transform);
			}
		}
		else
		{
			if(enemies.Count() > 0)
			{
				int randInt = OgreUltis.SystemRandValue(enemies.Count());
				LookAt(enemies[randInt].transform);
			}
		}
	}

	void LookAt(Transform t)
	{
		// The target's height is replaced with this object's own, so the turn happens only about
		// the vertical axis.
		trans.LookAt(new Vector3(t.position.x, trans.position.y, t.position.z));
	}


	public override void Update () 
	{
		if(isPaused)
		{
			return;
		}

		trans.Translate(trans.forward * Time.deltaTime * moveSpeed, Space.World);
	}

	void SetDirections()
	{
		float tempAngle = 0;

		// Builds eight unit vectors 45 degrees apart in the XZ plane, starting at (1,0,0) and
		// followed by about (0.71,0,0.71).
		for(int i = 0; i < 8; i++)
		{
			Vector3 dir = new Vector3(Mathf.Cos(tempAngle * Mathf.PI / 180), 0, Mathf.Sin(tempAngle * Mathf.PI / 180));

			directions.Add(dir);

			tempAngle += 45;
		}
	}

	private IEnumerator DelayOff()
	{
		if(deactivation != null)
		{
			deactivation.Play();
		}

		Player.player.GetSFX().WhirlwindTurnOff();

		yield return StartCoroutine(WaitForSecondsPausable(1.0f));

		if(rotation != null)
		{
			rotation.SetActive(false);
		}

		yield return StartCoroutine(WaitForSecondsPausable(1.0f));
		
		gameObject.SetActive(false);
	}

	private IEnumerator Run()
	{
		yield return StartCoroutine(WaitForSecondsPausable(0.6f));

		FollowEnemy();

		// Restarts itself to repeat; the StopAllCoroutines call in Life ends this chain.
		StartCoroutine(Run());
	}

	private IEnumerator Life()
	{
		yield return StartCoroutine(WaitForSecondsPausable(0.25f));

		if(rotation != null)
		{
			rotation.SetActive(true);
		}

		yield return StartCoroutine(WaitForSecondsPausable(lifeTime));

		// Ends the Run and damage loops; DelayOff is started after the stop, so it keeps running.
		StopAllCoroutines();

		StartCoroutine(DelayOff());
	}

	private IEnumerator InFlictDamage()
	{
		if(Player.player.GetRoom() != null)
		{
			List<Enemy> spellList = new List<Enemy>(Player.player.GetRoom().FilteredEnemies());
			
			var newSpawn = from enemy in spellList
				where (trans.position - enemy.transform.position).sqrMagnitude < range * range
					select enemy;

			if(newSpawn != null && !isPaused)
			{
				for(int i = 0; i < newSpawn.Count(); i++)
				{
					newSpawn.ElementAt(i).GetComponent<Enemy>().DepleteHP(RuneManager.RuneType.Twister,
				                                    Player.DamageType.Spell, totalDamage ,true, false, false, Player.Hand.None);
				}
			}
		}


		yield return StartCoroutine(WaitForSecondsPausable(0.75f));

		// Reschedules only while the object is active, so the loop ends once it is disabled.
		if(gameObject.activeInHierarchy)
		{
			StartCoroutine(InFlictDamage());
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Hitting a wall, or leaving a room on exit, turns the wind back toward the player.
		if(other.CompareTag(Tags.Tag.Wall.ToString()))
		{
			LookAt(Player.player.transform);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.CompareTag(Tags.Tag.Room.ToString()))
		{
			LookAt(Player.player.transform);
		}
	}

}
