// The game's scenes, by the names that Application.LoadLevelAsync takes.
public enum SceneName
{
	Asura
}
