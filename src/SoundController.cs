/*
 * Settings panel for music and sound volume and vibration and notification toggles, kept in
 * PlayerPrefs under musicVolume, soundVolume, shake and noti. Start reads the stored values into
 * the controls and wires the close and save buttons. The volume methods push slider values into
 * the shared AudioSceneManager sources and swap on/off visuals. Save writes all four values and
 * shows a message popup for 1.5 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundController : MonoBehaviour
{
    AudioSceneManager audioManager = AudioSceneManager.Instance;
    [SerializeField] private Button closeButton;
    [SerializeField] private Button saveButton;
    [SerializeField]
    private GameObject messageNotiPopUpPrefab;
    
    [Header("Music")]
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Image music_On;
    [SerializeField] private Image music_Off;
    [SerializeField] private Sprite onMusic_Switch;
    [SerializeField] private Sprite offMusic_Switch;
    [SerializeField] private Image music_handler;

    [Header("Sound")]
    [SerializeField] private Slider soundSlider;
    [SerializeField] private Image sound_On;
    [SerializeField] private Image sound_Off;
    [SerializeField] private Sprite onSound_Switch;
    [SerializeField] private Sprite offSound_Switch;
    [SerializeField] private Image sound_handler;

    [Header("Vibration")]
    [SerializeField] private Toggle vibrate_Toggle;
    [SerializeField] private Image vibrate_Toggle_image;
    [SerializeField] private Sprite vibrate_On;
    [SerializeField] private Sprite vibrate_Off;

    [Header("Notification")]
    [SerializeField] private Toggle noti_Toggle;
    [SerializeField] private Image noti_Toggle_image;
    [SerializeField] private Sprite noti_On;
    [SerializeField] private Sprite noti_Off;

    [Header("Pop up")]
    public static SoundController Instance;
    
    // Start is called before the first frame update
    void Start()
    {
        HasKey();
        closeButton.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
        saveButton.onClick.AddListener(() =>
        {
            Save();
        });

    }

    /// <summary>
    /// Load runs once, plus once more for each missing musicVolume, soundVolume or shake key; Load
    /// only reads, so the outcome matches a single call.
    /// </summary>
    private void HasKey()
    {
        
        if (!PlayerPrefs.HasKey("musicVolume"))
        {
           Load();
        }
        if (!PlayerPrefs.HasKey("soundVolume"))
        {
            Load();
        }
        if (!PlayerPrefs.HasKey("shake"))
        {
            Load();
        }
        if (!PlayerPrefs.HasKey("noti"))
        {
            Load();
         return;
        }
        Load();
    }

    public void ChangeMusicVolume()
    {
        // The slider value becomes the music AudioSource volume directly; only an exact 0 switches
        // to the off images, so any small positive value still shows on.
        audioManager.music.volume = musicSlider.value;

        if (musicSlider.value == 0)
        {
            music_Off.enabled = true;
            music_On.enabled = false;
            music_handler.sprite = offMusic_Switch;
        }
        else {
            music_Off.enabled = false;
            music_On.enabled = true;
            music_handler.sprite = onMusic_Switch;
        }
    }
    private void Load() {
        // No defaults are passed, so a missing key reads as 0: volumes start at 0 and both toggles
        // start off.
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume");
        soundSlider.value = PlayerPrefs.GetFloat("soundVolume");
        vibrate_Toggle.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("shake"));
        noti_Toggle.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("noti"));
    }

    public void ChangeSoundVolume()
    {
        // Applies the same exact-zero rule as ChangeMusicVolume to the sound effects source.
        audioManager.sound.volume = soundSlider.value;

        if (soundSlider.value == 0)
        {
            sound_Off.enabled = true;
            sound_On.enabled = false;
            sound_handler.sprite = offSound_Switch;
        }
        else {
            sound_Off.enabled = false;
            sound_On.enabled = true;
            sound_handler.sprite = onSound_Switch;
        }
    }

    public void Vibaration()
    {
        // Only the toggle sprite and the logs change here; isOn reaches PlayerPrefs through Save.
        if (vibrate_Toggle.isOn)
        {
            vibrate_Toggle_image.sprite = vibrate_On;
            Debug.Log("Vibration on");
            Debug.Log("Shaking");
        }
        else {
            vibrate_Toggle_image.sprite = vibrate_Off;
            Debug.Log("Vibration off");
            
        }
    }

    public void Notification()
    {
        if (noti_Toggle.isOn)
        {
            noti_Toggle_image.sprite = noti_On;

        }
        else {
            noti_Toggle_image.sprite = noti_Off;
        }
    }

    public void Save() {
        Debug.Log("SAVE SETTING");
        PlayerPrefs.SetFloat("musicVolume", musicSlider.value);
        PlayerPrefs.SetFloat("soundVolume", soundSlider.value);
        // Toggles are stored as 1 for on and 0 for off, which matches the nonzero-is-true
        // conversion in Load.
        PlayerPrefs.SetInt("shake", Convert.ToInt32(vibrate_Toggle.isOn));  
        PlayerPrefs.SetInt("noti", Convert.ToInt32(noti_Toggle.isOn));
        Debug.Log("Saved Change On Setting");
        // The popup runs in a coroutine, so Save returns at once and the popup hides itself later.
        StartCoroutine(PopUpMessage());
    }

    IEnumerator PopUpMessage()
    {
      // Shows the message for popUpTime seconds (1.5) and then hides it; the coroutine runs on
      // this component, so it needs this GameObject to stay active.
      messageNotiPopUpPrefab.SetActive(true);
      float popUpTime = 1.5f;
      yield return new WaitForSeconds(popUpTime);
      messageNotiPopUpPrefab.SetActive(false);

    }
}
