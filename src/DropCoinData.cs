public struct DropCoinData
{
    public int id;
    public bool inFront;
}
