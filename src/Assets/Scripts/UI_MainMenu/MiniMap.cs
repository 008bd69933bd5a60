/*
 * Moves a top-down minimap camera with the player and toggles a larger map camera. Each frame the
 * camera looks straight down, turns with the game camera's yaw plus rotOffset, and eases toward
 * the player's X and Z at its own height. The alternate camera eases toward posOffset and is shown
 * while the minimap input reports true during play.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour
{
	Transform cuttymapTransform;
	Transform playerTrans;
	Camera minicam;
	
	float zoomValue;
	Rect ogRect;
	
	[Header("Do Not Touch!")]
	public Rect scaledUp;
	Vector3 midPt;
	
	public Vector3 pos;
	public Vector3 rot;
	
	[Header("Rotation Offset")]
	public Vector3 rotOffset;
	
	[Header("Tab MiniMap")]
	public GameObject alternateCam;
	public Vector3 posOffset;
	
	float zoomSpeed = 500f;
	public float scaleSpeed = 5f;
	
	void Awake()
	{
		cuttymapTransform = transform;
		minicam = GetComponent<Camera>();
		ogRect = minicam.rect;
	}
	
	void Start()
	{
		playerTrans = Player.player.transform;
		zoomValue = minicam.orthographicSize;
	}
	
	public void MidPoint(Vector3 pos)
	{
		midPt = pos;
	}
	
	void Update()
	{
		transform.eulerAngles = new Vector3(90, GameCam.cam.transform.eulerAngles.y + rotOffset.y, GameCam.cam.transform.eulerAngles.z + rotOffset.z);
		Vector3 newPos = new Vector3(playerTrans.position.x, cuttymapTransform.position.y, playerTrans.position.z);
		
		// Covers 7% of the remaining gap each frame: 10 units behind, it moves 0.7.
		cuttymapTransform.position = Vector3.Lerp(cuttymapTransform.position, newPos, 0.07f);
		
		Vector3 newOffset = Vector3.zero+ posOffset;
		alternateCam.transform.localPosition = Vector3.Lerp(alternateCam.transform.localPosition, newOffset, 0.07f);
		
		BigMap(InputManager.input.GetProcess().Minimap());
	}

	void BigMap(bool enable)
	{
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Running)
		{
			if(enable && !alternateCam.activeInHierarchy)
			{
				alternateCam.SetActive(true);
				TutorialManager.tManager.MapOpened();
			}
			else if(!enable && alternateCam.activeInHierarchy)
			{
				alternateCam.SetActive(false);
			}
		}
		else
		{
			// Outside the Running state the big map is always hidden.
			alternateCam.SetActive(false);
		}
	}
}
