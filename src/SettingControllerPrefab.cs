/*
 * Settings panel with music and sound volume sliders and vibration and notification toggles,
 * stored in PlayerPrefs under the keys musicVolume, soundVolume, shake and noti. Start loads the
 * saved values into the controls, using 0.5 volume and toggles on as defaults, and wires the close
 * and save buttons. The volume methods apply slider values to the shared AudioSceneManager sources
 * and swap on/off images, while the toggle methods only swap sprites. Nothing reaches PlayerPrefs
 * until Save.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingControllerPrefab : MonoBehaviour
{
    AudioSceneManager audioManager = AudioSceneManager.Instance;
    [SerializeField] private Button closeButton;
    [SerializeField] private Button saveButton;
    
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
    [SerializeField] private GameObject success_PopUp;
    
    public static SettingControllerPrefab Instance;
    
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
    /// only reads, so the repeats give the same result as one call.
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
        // The slider value becomes the music AudioSource volume directly; only an exact 0 counts
        // as off, so 0.01 still shows the on images.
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
        // Missing keys fall back to 0.5 volume and 1 (on) for the toggles; a stored int converts
        // to true when it is nonzero.
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume", 0.5f);
        soundSlider.value = PlayerPrefs.GetFloat("soundVolume", 0.5f);
        vibrate_Toggle.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("shake", 1));
        noti_Toggle.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("noti", 1));
    }

    public void ChangeSoundVolume()
    {
        // Same rule as music: only an exact 0 selects the off images and handle sprite.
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
        // Only the sprite and the logs change here; the toggle's isOn value is stored later by
        // Save.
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
        
        PlayerPrefs.SetFloat("musicVolume", musicSlider.value);
        PlayerPrefs.SetFloat("soundVolume", soundSlider.value);
        // PlayerPrefs has no bool type, so toggles are stored as 1 for on and 0 for off.
        PlayerPrefs.SetInt("shake", Convert.ToInt32(vibrate_Toggle.isOn));  
        PlayerPrefs.SetInt("noti", Convert.ToInt32(noti_Toggle.isOn));
        
        // The success popup is only activated here; nothing in this class hides it again.
        success_PopUp.SetActive(true);
    }
}
