/// <summary>
/// Loads floor data by passing the string "1" to the base SetData.
/// </summary>
public class Floor1Data : FloorData
{
    public override void LoadData()
    {
        SetData("1");
    }
}
