public struct UseItemData
{
    public string type;
}
