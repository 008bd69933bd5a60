namespace AnimEnums
{
	// the animation an enemy is in
	public enum Anim
	{
		Idle
	}
}
