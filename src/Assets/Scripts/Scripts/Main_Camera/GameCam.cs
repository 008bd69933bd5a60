using System.Collections.Generic;
using UnityEngine;

// The game's camera rig. The rig sits on the point the camera looks at and follows its focus each LateUpdate: the
// player, or a target that a spell or the tutorial sets, or for a while a cut-scene's point, or a fixed place the
// scene marks (FixedCamPos). The main camera hangs behind and above the rig by the framing of the room (a CamSetting:
// normal, boss or champion) at its zoom, and shakes by offsets that die away. It runs on real time, so it moves in
// slow motion and pause alike. The image effects (bloom, anti-aliasing, depth of field, the spell darkening) are
// switches kept as state.
public class GameCam : OgreBehaviour
{
	public static GameCam cam;

	[Header("Camera")]
	[SerializeField]
	private Camera mainCam;
	[SerializeField]
	private GameObject fogOfWar;

	[Header("Framing")]
	[SerializeField]
	private List<CamSetting> settings = new List<CamSetting>
	{
		new CamSetting { distance = 15f, height = 15f, camDist = CamDistance.Normal },
		new CamSetting { distance = 20f, height = 20f, camDist = CamDistance.Boss },
		new CamSetting { distance = 18f, height = 18f, camDist = CamDistance.Champion }
	};
	[SerializeField]
	private float followSpeed = 8f;
	[SerializeField]
	private float zoomSpeed = 15f;

	private CamDistance framing = CamDistance.Normal;
	private Transform target;
	private Transform cutScene;
	private float cutSceneEnd;
	private float cutSceneSpeed;
	private Transform fixedPos;
	private bool snap = true;

	// the camera's distance now, a spell's zoom (0: none) and the boss zoom in percent of the framing's distance
	private float zoom;
	private float spellZoom;
	private float bossZoom;
	private float zoomRate;

	private float shakeStrength;
	private float shakeLength;
	private float shakeTime;

	private bool bloom;
	private bool antiAliasing;
	private bool depthOfField;
	private bool spellMode;

	void Awake()
	{
		cam = this;
		zoomRate = zoomSpeed;
		zoom = Setting().distance;
	}

	#region Follow
	void LateUpdate()
	{
		float dt = Time.unscaledDeltaTime;
		Transform focus = Focus();
		float speed = cutScene != null ? cutSceneSpeed : followSpeed;

		if (fixedPos != null)
		{
			transform.position = fixedPos.position;
		}
		else if (focus != null)
		{
			transform.position = snap ? focus.position : Vector3.Lerp(transform.position, focus.position, Mathf.Clamp01(dt * speed));
			snap = false;
		}

		zoom = Mathf.MoveTowards(zoom, ZoomDest(), dt * zoomRate);

		Vector3 shake = Shake(dt);
		Transform camTrans = mainCam.transform;
		if (fixedPos != null)
		{
			camTrans.position = fixedPos.position;
			camTrans.rotation = fixedPos.rotation;
		}
		else
		{
			CamSetting s = Setting();
			Vector3 offset = new Vector3(0f, s.height * zoom / s.distance, -zoom);
			camTrans.position = transform.position + transform.rotation * offset;
			camTrans.rotation = Quaternion.LookRotation(transform.position - camTrans.position, Vector3.up);
		}
		camTrans.position += camTrans.rotation * shake;
	}

	// a cut-scene's point while it lasts, else the target, else the player
	private Transform Focus()
	{
		if (cutScene != null && cutSceneEnd >= 0f && Time.realtimeSinceStartup >= cutSceneEnd)
		{
			// a timed shot (the portal a boss's death opens) ends its cut-scene: the player has the game back
			cutScene = null;
			if (GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
				CutSceneCamera.cutScene.DeactivateEntranceCam();
		}
		if (cutScene != null)
			return cutScene;
		if (target != null)
			return target;
		return Player.player != null ? Player.player.transform : null;
	}

	private CamSetting Setting()
	{
		foreach (CamSetting s in settings)
		{
			if (s.camDist == framing)
				return s;
		}
		return settings[0];
	}

	private float ZoomDest()
	{
		if (spellZoom > 0f)
			return spellZoom;
		return Setting().distance * (1f + bossZoom / 100f);
	}
	#endregion

	#region Targets
	// null gives the camera back to the player
	public void SetTarget(Transform t)
	{
		target = t;
	}

	// shows the point for duration seconds (below 0: until the next camera change), moving there at speed
	public void SetCutSceneCam(Transform t, float duration = -1f, float speed = 2f)
	{
		cutScene = t;
		cutSceneEnd = duration < 0f ? -1f : Time.realtimeSinceStartup + duration;
		cutSceneSpeed = speed;
	}

	// the cut-scene camera on an enemy (a boss that dies) or on the portal it leaves
	public void SetCutScenCamEnemy(Transform t, float duration, float speed)
	{
		SetCutSceneCam(t, duration, speed);
	}

	// the camera stands where the marker stands and looks where it looks; null frees it
	public void FixedCamPos(Transform t)
	{
		fixedPos = t;
	}

	public void SetBossCam()
	{
		framing = CamDistance.Boss;
	}

	public void SetChampCam()
	{
		framing = CamDistance.Champion;
	}

	// the entrance of a boss or champion is over: the fight is framed as any room
	public void EndBossCam()
	{
		framing = CamDistance.Normal;
		cutScene = null;
		bossZoom = 0f;
	}

	// a new floor: the camera starts on the player with nothing set
	public void StartCam()
	{
		framing = CamDistance.Normal;
		target = null;
		cutScene = null;
		fixedPos = null;
		spellZoom = 0f;
		bossZoom = 0f;
		zoomRate = zoomSpeed;
		zoom = Setting().distance;
		shakeTime = 0f;
		spellMode = false;
		depthOfField = false;
		mainCam.enabled = true;
		snap = true;
	}

	// the floor shows: the camera jumps to the player instead of gliding there
	public void ReadyCam()
	{
		snap = true;
	}
	#endregion

	#region Zoom
	// zoomIn: the camera goes to the distance given; else back to the room's framing; at speed units a second
	public void SetZoom(bool zoomIn, float distance, float speed)
	{
		spellZoom = zoomIn ? distance : 0f;
		zoomRate = speed;
	}

	// enable: the distance changes by value percent (-50: half as far); else it goes back at value units a second
	public void SetBossZoom(bool enable, float value)
	{
		if (enable)
		{
			bossZoom = value;
		}
		else
		{
			bossZoom = 0f;
			zoomRate = value;
		}
	}
	#endregion

	#region Shake
	private void StartShake(float strength, float length)
	{
		if (!Settings.set.IsCamShake())
			return;
		// a weaker shake doesn't cut a stronger one short
		if (shakeTime > 0f && strength * length < shakeStrength * shakeTime)
			return;
		shakeStrength = strength;
		shakeLength = length;
		shakeTime = length;
	}

	// the offset of this frame, in the camera's own axes, dying away over the shake's length
	private Vector3 Shake(float dt)
	{
		if (shakeTime <= 0f)
			return Vector3.zero;
		shakeTime -= dt;
		float amount = shakeStrength * Mathf.Clamp01(shakeTime / shakeLength);
		float t = Time.realtimeSinceStartup;
		return new Vector3(Mathf.Sin(t * 53f) * amount, Mathf.Cos(t * 41f) * amount, 0f);
	}

	public void ShakeCam()
	{
		StartShake(0.3f, 0.3f);
	}

	public void LowShakeCam()
	{
		StartShake(0.15f, 0.2f);
	}

	public void PlayerHit()
	{
		StartShake(0.2f, 0.15f);
	}

	public void DeathShakeCam()
	{
		StartShake(0.5f, 0.5f);
	}

	public void DeathBossShakeCam()
	{
		StartShake(0.8f, 1.5f);
	}

	public void BossDeathShake()
	{
		StartShake(1f, 2f);
	}
	#endregion

	#region Effects
	public void ApplyBloom(bool enable)
	{
		bloom = enable;
	}

	public void AntiAliasing(bool enable)
	{
		antiAliasing = enable;
	}

	public void EnableDOF(bool enable = true)
	{
		depthOfField = enable;
	}

	// the world darkens while a spell is cast
	public void SpellMode(bool enable)
	{
		spellMode = enable;
	}

	public void FogOfWarEnable(bool enable)
	{
		fogOfWar.SetActive(enable);
	}

	// off while the rune screen shows the hero through its own camera
	public void ToggleCam(bool enable)
	{
		mainCam.enabled = enable;
	}
	#endregion

	#region Get
	public Camera GetMainCam()
	{
		return mainCam;
	}

	public Transform GetTrans()
	{
		return mainCam.transform;
	}
	#endregion
}
