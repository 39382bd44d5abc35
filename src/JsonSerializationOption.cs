using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Turns a JSON reply body into its reply type; a body that can't be read gives the default.
/// </summary>
public class JsonSerializationOption
{
    public T Deserialize<T>(string text)
    {
        try
        {
            return JsonConvert.DeserializeObject<T>(text);
        }
        catch (Exception e)
        {
            Debug.LogError($"Could not parse reply: {e.Message}");
            return default;
        }
    }
}
