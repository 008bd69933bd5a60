/*
 * Runs the boot screen. The logo appears shortly after start while the Asura scene loads in the
 * background with its activation held back. The first key press fades the logo out. The movie,
 * started through PlayCinematic, switches to the loaded scene when it ends or when a key press
 * skips it, after the loading object is briefly shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiteToStudio;

public class GameBoot : MonoBehaviour 
{
	private AsyncOperation async;
	[Header("Logo")]
	[SerializeField]
	private GameObject logo;
	[SerializeField]
	private TweenAlpha logoTween;
	[SerializeField]
	private AnimationCurve tweenOut;

	[Header("Movie")]
	[SerializeField]
	private UITexture texture;
	[SerializeField]
	private AudioSource audioFile;
	[SerializeField]
	private MovieTexture movie;
	[SerializeField]
	private GameObject movieGo;

	[SerializeField]
	private GameObject loading;

	private bool onlyOnce = true;

	public void Awake()
	{
		// the game's data and saves write numbers with a dot, whatever the system's language
		System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		StartCoroutine(OpenLogo());
	}

	private IEnumerator OpenLogo()
	{
		yield return new WaitForSeconds(0.1f);

		logo.SetActive(true);
	}

	private IEnumerator Start()
	{
		async = Application.LoadLevelAsync(SceneName.Asura.ToString());
		
		// While activation is held back, progress stops at 0.9 and isDone stays false until
		// Activate releases it.
		async.allowSceneActivation = false;
		
		while(!async.isDone)
		{
			yield return async.isDone;
		}
	}


	public void PlayCinematic()
	{
		movieGo.SetActive(true);
		texture.mainTexture = movie as Texture;

		movie.Stop();
		movie.Play();
		audioFile.Play();

		StartCoroutine(DelayChange());
	}

	private IEnumerator Activate()
	{
		loading.SetActive(true);

		yield return new WaitForSeconds(0.25f);

		async.allowSceneActivation = true;
	}

	private IEnumerator DelayChange()
	{
		yield return new WaitForSeconds(movie.duration);

		StartCoroutine(Activate());
	}
	

	void Update()
	{
		if(Input.anyKeyDown && !loading.activeInHierarchy)
		{
			// The fade-in must be finished (value 1), and onlyOnce limits the fade-out to a single
			// press.
			if(!movie.isPlaying && onlyOnce && logoTween.value == 1)
			{
				onlyOnce = false;
				logoTween.animationCurve = tweenOut;

				logoTween.duration = 1.0f;
				logoTween.delay = 0;
				logoTween.ResetToBeginning();
				logoTween.PlayForward();
			}
			else if(!async.allowSceneActivation && async.progress >= 0.9f && movie.isPlaying)
			{
				// A skip needs the load at 0.9, the most it reaches while activation is held back.
				StartCoroutine(Activate());
			}
		}
	}
}
