namespace Enums
{
	// the swings of a melee combo (and the hands of a mage's shots), in the order they chain
	public enum AttackType
	{
		AttackAnim1,
		AttackAnim2,
		AttackAnim3,
		AttackAnim4,
		AttackAnim5,
		AttackAnim6
	}
}
