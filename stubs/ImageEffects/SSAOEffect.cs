// Stand-in for SSAOEffect, Unity's legacy screen-space ambient occlusion image effect on the camera. The game only
// switches it on and off (Behaviour.enabled); it draws nothing and says so for the host's "show" while on.
using UnityEngine;

public class SSAOEffect : MonoBehaviour
{
	internal override string Describe()
	{
		return "ambient occlusion";
	}
}
