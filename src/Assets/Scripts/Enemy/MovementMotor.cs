using UnityEngine;

// The base of a motor that drives its body towards a point at its speed: the point is the Asura, followed each frame.
// The kinds steer the body their own way (EnemyMoveMotor zig-zags its rigid body there).
public class MovementMotor : MonoBehaviour
{
	public float speed = 5f;
	/// <summary>
	/// Set each frame to the player's position while a player exists; otherwise it keeps its last
	/// value.
	/// </summary>
	public Vector3 movementTarget;

	private void Update()
	{
		if (Player.player != null)
		{
			movementTarget = Player.player.transform.position;
		}
	}
}
