/*
 * Logs the CPU core count and the graphics device name on Start. It then samples the frame rate in
 * half-second windows and logs an averaged result as an error-level message.
 */
using UnityEngine;
using System.Collections;

public class QualityTest : OgreBehaviour {
	public void Awake() {
	}
  
	public override void Start(){
		QualityCheck();
	}

	public override void EnableMore () {
	}

	public override void DisableMore () {
	}

	public override void Update () {
	}

	public float fps;
	public float avgFps;

	public float FramesPerSec {
    get {
        return fps;
    }

    set {
		fps = value;
    }
}

		public float AvgFramesPerSec {
    get {
        return avgFps;
    }

    set {
		// The setter adds to the stored value instead of replacing it, so AvgFramesPerSec holds a
		// running total of every value assigned.
		avgFps += value;
    }
}

	void QualityCheck() {
		Debug.LogWarning(SystemInfo.processorCount);
		if(SystemInfo.processorCount < 4)
		{
			Debug.Log("Ok CPU");
		}
		else
		{
			Debug.Log("Good CPU");
		}		

		Debug.LogWarning(SystemInfo.graphicsDeviceName);
		StartCoroutine(FPS());
	}

 IEnumerator FPS() {

 	int i=0;
    while (i<=4) {
		    int lastFrameCount = Time.frameCount;
		    float lastTime = Time.realtimeSinceStartup;
		    yield return StartCoroutine(PauseForSecs(.5f));
		    float timeSpan = Time.realtimeSinceStartup - lastTime;
		    int frameCount = Time.frameCount - lastFrameCount;

		    // Frames are counted against real, unscaled elapsed time: 31 frames in 0.5 seconds
		    // gives 62.
		    FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
		    AvgFramesPerSec = FramesPerSec;
		    i++;
    }
    // The running total from the setter is divided by 4 to give the logged result.
    float avg = AvgFramesPerSec/4;
    Debug.LogError("Result: " + avg) ;
 }
}
