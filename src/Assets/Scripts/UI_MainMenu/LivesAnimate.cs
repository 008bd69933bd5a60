using UnityEngine;

public class LivesAnimate : OgreBehaviour
{
	private UILabel lives;
	
	//Determins if previus lives should be subtracted by one
	[SerializeField] private bool prevLife;
	
	void Awake()
	{
		lives = GetComponent<UILabel>();
	}
	
	public override void EnableMore()
	{
		UpdateLife();
	}
	
	//Setting text elements are laggy. Do not pool.
	void UpdateLife()
	{
		if(prevLife)
		{
			lives.text = ( GameSave.LoadIntData(GameSave.DataType.Lives) + 1).ToString();
		}
		else
		{
			lives.text = GameSave.LoadStrData(GameSave.DataType.Lives);
		}
	}
}
