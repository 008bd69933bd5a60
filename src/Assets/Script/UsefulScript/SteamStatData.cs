/// <summary>
/// Holds nine public integer counters, each starting at zero, with no behaviour.
/// </summary>
public class SteamStatData {

    public int NumBoss;
    public int NumAbsorb;
    public int NumMeat;
    public int NumGold;
    public int NumScavenge;
    public int NumPots;
    public int NumChamps;
    public int NumEnemies;
    public int NumShastras;
}
