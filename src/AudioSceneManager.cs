using UnityEngine;

/// <summary>
/// Holds the sound and music sources and the clips the scripts play; the first instance stays.
/// </summary>
public class AudioSceneManager : MonoBehaviour
{
    public static AudioSceneManager Instance { get; private set; }

    public AudioSource sound;
    public AudioSource music;

    public AudioClip clickSound;
    public AudioClip giantCoinSound;
    public AudioClip missionClaimSound;
    public AudioClip dropOneCoinSound;
    public AudioClip dropManyCoinSound;
    public AudioClip specialItemsClaimSound;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            return;
        }

        Instance = this;
    }
}
