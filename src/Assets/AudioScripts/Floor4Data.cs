/// <summary>
/// Loads floor data by passing the string "4" to the base SetData.
/// </summary>
public class Floor4Data : FloorData
{
    public override void LoadData()
    {
        SetData("4");
    }
}
