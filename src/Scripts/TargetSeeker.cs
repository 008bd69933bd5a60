using System.Collections.Generic;
using UnityEngine;

// The reticle of the Asura's targeted spells. While it seeks, the player moves it over the ground (the mouse, or the
// stick in real time while the spell slows the world) and picks with confirm or attack: the enemy nearest the
// reticle is the spell's target (a meteor strikes where the reticle stands, enemy or not). PlayerSpell ends it.
public class TargetSeeker : OgreBehaviour
{
	// metres a second, in real time
	[SerializeField]
	private float moveSpeed = 12f;
	/// <summary>
	/// Metres on the ground; an enemy must be strictly nearer than this to be picked.
	/// </summary>
	[SerializeField]
	private float pickRadius = 2f;
	[SerializeField]
	private float startDistance = 3f;

	private bool seeking;
	private RuneManager.RuneType rune;
	private Enemy enemy;

	public Transform GetTrans()
	{
		return transform;
	}

	public bool IsSeekerActive()
	{
		return seeking;
	}

	// the enemy picked last
	public Enemy GetEnemy()
	{
		return enemy;
	}

	public void Seek(RuneManager.RuneType r)
	{
		rune = r;
		enemy = null;
		seeking = true;
		Transform asura = Player.player.transform;
		Vector3 start = asura.position + asura.forward * startDistance;
		// Only x and z follow the Asura; the reticle keeps its own height.
		transform.position = new Vector3(start.x, transform.position.y, start.z);
		gameObject.SetActive(true);
	}

	public void SeekerFinish()
	{
		seeking = false;
		gameObject.SetActive(false);
	}

	public override void Update()
	{
		// While tutorial text is still typing, the reticle neither moves nor picks.
		if (!seeking || !TutorialManager.tManager.IsTypingComplete())
		{
			return;
		}

		if (InputManager.input.IsKeyboard())
		{
			FollowMouse();
		}
		else
		{
			transform.position += StickDirection() * moveSpeed * Time.unscaledDeltaTime;
		}

		if (Picked())
		{
			Enemy nearest = Nearest();
			// With no enemy in reach, a pick does nothing and seeking goes on; a meteor strike
			// takes a null enemy instead.
			if (nearest == null && rune != RuneManager.RuneType.MeteorStrike)
			{
				return;
			}
			enemy = nearest;
			Player.player.GetSpell().AddSpellenemy(nearest);
		}
	}

	private bool Picked()
	{
		InputProcess process = InputManager.input.GetProcess();
		if (InputManager.input.IsKeyboard() && process.IsLeftClick())
		{
			return true;
		}
		return process.IsConfirm() || process.IsAttacking();
	}

	private void FollowMouse()
	{
		if (Camera.main == null)
		{
			return;
		}
		// Only the Floor layer is hit: 1 << 16 = 65536. A miss leaves the reticle where it was.
		int ground = 1 << (int)Layers.Layer.Floor;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 1000f, ground))
		{
			transform.position = new Vector3(hit.point.x, transform.position.y, hit.point.z);
		}
	}

	// the left stick, turned to the camera's view of the ground
	private Vector3 StickDirection()
	{
		float vert = InputManager.input.GetAxis().GetVertical();
		float horiz = InputManager.input.GetAxis().GetHorizontal();
		Vector3 forward = Vector3.forward;
		Vector3 right = Vector3.right;
		if (Camera.main != null)
		{
			Transform cam = Camera.main.transform;
			forward = new Vector3(cam.forward.x, 0f, cam.forward.z);
			// Looking straight down, the flattened forward is near zero (length under 0.01); the
			// camera's up then gives the ground direction.
			if (forward.sqrMagnitude < 1e-4f)
			{
				forward = new Vector3(cam.up.x, 0f, cam.up.z);
			}
			right = new Vector3(cam.right.x, 0f, cam.right.z);
		}
		Vector3 dir = forward.normalized * vert + right.normalized * horiz;
		// Length capped at 1: a full diagonal (1, 1) becomes 0.71 on each axis, no faster than
		// straight.
		return dir.sqrMagnitude > 1f ? dir.normalized : dir;
	}

	private Enemy Nearest()
	{
		if (Player.player.GetRoom() == null)
		{
			return null;
		}
		Enemy nearest = null;
		float best = pickRadius * pickRadius;
		foreach (Enemy e in new List<Enemy>(Player.player.GetRoom().FilteredEnemies()))
		{
			if (e.IsDead())
			{
				continue;
			}
			Vector3 offset = e.transform.position - transform.position;
			offset.y = 0f;
			if (offset.sqrMagnitude < best)
			{
				best = offset.sqrMagnitude;
				nearest = e;
			}
		}
		return nearest;
	}
}
