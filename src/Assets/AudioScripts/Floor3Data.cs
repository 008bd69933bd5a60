/// <summary>
/// Loads floor data by passing the string "3" to the base SetData.
/// </summary>
public class Floor3Data : FloorData
{
    public override void LoadData()
    {
        SetData("3");
    }
}
