public struct SaveCoinData
{
    public int id;
    public string attr;
    public string rotate;
}
