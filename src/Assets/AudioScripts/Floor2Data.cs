/// <summary>
/// Loads floor data by passing the string "2" to the base SetData.
/// </summary>
public class Floor2Data : FloorData
{
    public override void LoadData()
    {
        SetData("2");
    }
}
