// Which framing of the game camera a CamSetting is: the normal one, or the wider ones of the boss and champion rooms.
public enum CamDistance
{
	Normal,
	Boss,
	Champion
}
