namespace Moments
{
	/// <summary>
	/// Recording is 0, so an unset RecorderState field reads as Recording.
	/// </summary>
	public enum RecorderState // The current running state of the recorder
	{
		Recording,				// Recording is undergoing.
		Paused,					// Means that the recorder is paused while recording. 
		PreProcessing
	}
}
