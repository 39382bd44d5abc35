using UnityEngine;
using Random = System.Random;

/// <summary>
/// Empty Update still makes Unity call this script every frame.
/// </summary>
public class GameManager : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
    }
}
