using System.Collections;
using UnityEngine;

// The base of the game's behaviours. It joins the hooks that the behaviours override to Unity's messages and to
// the game's events, and gives the waits that hold while the game is paused.
public class OgreBehaviour : MonoBehaviour
{
	public void OnEnable()
	{
		EventManager.mainMenu += MainMenuBehaviour;
		EventManager.pause += PauseBehaviour;
		EventManager.inputChanged += InputChanged;
		EventManager.keyboardControl += KeyboardControl;
		EnableMore();
	}

	public void OnDisable()
	{
		EventManager.mainMenu -= MainMenuBehaviour;
		EventManager.pause -= PauseBehaviour;
		EventManager.inputChanged -= InputChanged;
		EventManager.keyboardControl -= KeyboardControl;
		DisableMore();
	}

	public virtual void Start() { }

	public virtual void Update() { }

	public virtual void EnableMore() { }

	public virtual void DisableMore() { }

	// the game returns to the main menu
	public virtual void MainMenuBehaviour() { }

	public virtual void ResetBehaviour() { }

	public virtual void PauseBehaviour() { }

	// the player switched between keyboard and pad
	public virtual void InputChanged() { }

	public virtual void KeyboardControl() { }

	// runs down only while the game runs or plays a cut-scene
	public virtual IEnumerator WaitForSecondsPausable(float numberOfSeconds)
	{
		return Pausable(numberOfSeconds, false);
	}

	// forced, it runs down whatever the game is doing
	public virtual IEnumerator WaitForSecondsPausable(float numberOfSeconds, bool force)
	{
		return Pausable(numberOfSeconds, force);
	}

	private IEnumerator Pausable(float numberOfSeconds, bool force)
	{
		float timer = 0f;
		while (timer < numberOfSeconds)
		{
			GameStates.GameState state = GameManager.gManager.GetGameState();
			if (force || state == GameStates.GameState.Running || state == GameStates.GameState.CutScene)
				timer += Time.unscaledDeltaTime;
			yield return null;
		}
	}

	// real seconds, whatever the time scale
	public IEnumerator PauseForSecs(float numberOfSeconds)
	{
		float timer = Time.realtimeSinceStartup;
		while (timer + numberOfSeconds > Time.realtimeSinceStartup)
			yield return null;
	}
}
