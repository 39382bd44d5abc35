/*
 * Sends one UnityWebRequest per call: Get and Post build the request, Send adds the token, waits
 * for completion without blocking, logs a failed result and passes any body text to the JSON
 * option.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends REST requests with UnityWebRequest, the access token as a Bearer header when given, and
/// turns the reply body into T through the serialization option.
/// </summary>
public class ApiController
{
    private readonly JsonSerializationOption serializationOption;

    public ApiController(JsonSerializationOption serializationOption)
    {
        this.serializationOption = serializationOption;
    }

    public Task<T> Get<T>(string url, string accessToken)
    {
        return Send<T>(UnityWebRequest.Get(url), accessToken);
    }

    public Task<T> Post<T>(string url, WWWForm form, string accessToken = null)
    {
        return Send<T>(UnityWebRequest.Post(url, form), accessToken);
    }

    private async Task<T> Send<T>(UnityWebRequest request, string accessToken)
    {
        // The request is disposed only after its body has been read.
        using (request)
        {
            if (!string.IsNullOrEmpty(accessToken))
            {
                request.SetRequestHeader("Authorization", $"Bearer {accessToken}");
            }

            var operation = request.SendWebRequest();
            while (!operation.isDone)
            {
                // Yielding lets other code keep running while the request is in flight.
                await Task.Yield();
            }

            // A failure is only logged; any body the reply has is still parsed below.
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Request failed: {request.error}");
            }

            // An empty body gives default(T), which is null for the reply classes.
            return string.IsNullOrEmpty(request.downloadHandler.text) ? default : serializationOption.Deserialize<T>(request.downloadHandler.text);
        }
    }
}
