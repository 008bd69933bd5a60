// The plain numbers the enemies' code spells out by name.
public static class GameConst
{
	public const int ZERO = 0;
	public const int ONE = 1;
	public const int NEGONE = -1;
	public const float ZEROPOINTFIVE = 0.5f;
}
