using UnityEngine;

/**
 * This class manages the mouse cursor and mouse click particle.
 **/
public class OgreCursor : OgreBehaviour 
{
	/* Singleton */
	public static OgreCursor cursor;

	/* Particle */
	[SerializeField]
	[Header("Particle")]
	private ParticleSystem click;
	private Transform clickTrans;

	/* Cursor */
	[SerializeField]
	[Header("Cursor")]
	private Texture2D cursorTexture;
	[SerializeField] private Texture2D cursorHighlightTexture;
	[SerializeField] private CursorMode cursorMode;
	private Transform hitTrans;

	/* Masks */
	[Header("Masks")]
	[SerializeField] private LayerMask cursorMask;
	[SerializeField] private LayerMask hoverMask;

	/* Point the cursor is aiming at */
	[SerializeField] private Vector2 hotSpot = Vector2.zero;

	/**
	 * Initialize
	 **/
	void Awake () 
	{
		cursor = this;
		clickTrans = transform;
	}

	/**
	 * Setup the cursor.
	 **/
	public override void Start()
	{
		DefaultCursor();
	}

	/**
	 * Sets the cursor to the default cursor.
	 **/
	void DefaultCursor()
	{
		Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
	}

	/**
	 * Sets the cursor to the highlighted version.
	 **/
	void HighlightCursor()
	{
		Cursor.SetCursor(cursorHighlightTexture, hotSpot, cursorMode);
	}
	
	/**
	 * Playes the mouse particle.
	 **/
	public void Play(Vector3 pos)
	{
		clickTrans.position = new Vector3(pos.x, 0.5f, pos.z);

		if(!click.isPlaying)
			click.Play();
	}

	/**
	 * Update
	 **/
	public override void Update()
	{
		Visible();
	}

	/**
	 * Update
	 **/
	void FixedUpdate()
	{
		if(Camera.main != null && GameManager.gManager.GetGameState() == GameStates.GameState.Running)
		{
			CursorUpdate();
		}
	}

	/**
	 * Toggles the visiblity of the cursor.
	 **/
	void Visible()
	{
		if(InputManager.input.IsKeyboard())
			Cursor.visible = true;
		else
			Cursor.visible = false;
	}

	/**
	 * Returns a reference to the Transform hit when moving to target a Hoverable.
	 **/
	public Transform GetTrans()
	{
		return hitTrans;
	}

	/**
	 * Updates.
	 **/
	void CursorUpdate()
	{
		if(InputManager.input.IsKeyboard() && Camera.main != null && !StatsScreen.stats.IsRuneScreenOpen() && !LoadManager.manager.IsLoading())
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			if(Physics.Raycast(ray, out hit, 1000f, cursorMask))
				HighlightCursor();
			else
				DefaultCursor();

			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(ray, out hit, 1000f, hoverMask))
				hitTrans = hit.transform;
			else
				hitTrans = null;
		}
	}

	/**
	 * Updates the cursor and toggles the input between a keyboard and a gamepad.
	 **/
	public override void InputChanged()
	{
		if(InputManager.input.IsKeyboard())
		{
			Cursor.lockState = CursorLockMode.Confined;
		}
		else
		{
			Cursor.lockState = CursorLockMode.None;
		}
	}
}
