using UnityEngine;

public class ItemRing : MonoBehaviour 
{
	//anim event
	public void Fall()
	{
	}
}
