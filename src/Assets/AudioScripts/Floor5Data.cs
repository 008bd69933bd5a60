/// <summary>
/// Loads floor data by passing the string "5" to the base SetData.
/// </summary>
public class Floor5Data : FloorData
{
    public override void LoadData()
    {
        SetData("5");
    }
}
