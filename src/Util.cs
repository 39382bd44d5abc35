using UnityEngine;

public class Util : AbstractSingleton<Util>
{
    /// <summary>
    /// Expects "x,y,z" with invariant decimals, as SaveTable writes them; fewer than three parts
    /// throws.
    /// </summary>
    public Vector3 StringToVector3(string str)
    {
        string[] values = str.Split(',');
        float x = float.Parse(values[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
        float y = float.Parse(values[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
        float z = float.Parse(values[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

        Vector3 result = new Vector3(x, y, z);
        Debug.Log($"X: {result.x} --- Y: {result.y} --- Z: {result.z}");
        return result;
    }
}
