using UnityEngine;

public class Util : AbstractSingleton<Util>
{
    /// <summary>
    /// Expects "x,y,z". AllowDecimalPoint rejects minus signs and exponents, and fewer than three
    /// parts throws.
    /// </summary>
    public Vector3 StringToVector3(string str)
    {
        string[] values = str.Split(',');
        float x = float.Parse(values[0], System.Globalization.NumberStyles.AllowDecimalPoint);
        float y = float.Parse(values[1], System.Globalization.NumberStyles.AllowDecimalPoint);
        float z = float.Parse(values[2], System.Globalization.NumberStyles.AllowDecimalPoint);

        Vector3 result = new Vector3(x, y, z);
        Debug.Log($"X: {result.x} --- Y: {result.y} --- Z: {result.z}");
        return result;
    }
}
