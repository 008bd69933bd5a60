/*
 * Restarts the typewriter text effect each time EnableMore runs.
 */
using UnityEngine;

[RequireComponent(typeof(TypewriterEffect))]
public class ResetTypeWritter : OgreBehaviour
{
	private TypewriterEffect typeWrite;
	
	public void Awake()
	{
		typeWrite = GetComponent<TypewriterEffect>();
	}
	
	public override void EnableMore()
	{
		// Toggling off and on reruns the component's enable logic before the reset.
		typeWrite.enabled = false;
		typeWrite.enabled = true;
		
		if(typeWrite.isActive)
		{
			typeWrite.ResetToBeginning();
		}
	}
}
