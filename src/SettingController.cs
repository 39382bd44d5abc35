/*
 * Runs the settings panel: it opens and closes the panel, keeps the sound and music AudioSources
 * in step with their toggles and sliders, and flips icons for the shake and notification toggles.
 * The sound toggle works as a master switch, muting both channels and disabling both sliders when
 * off, and the music handler checks it before unmuting music. The sound and music handlers are
 * public and not registered in this file, so they run only when something else calls them. The
 * shake and notification listeners are added in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingController : MonoBehaviour
{
    [SerializeField]
    private Button closeBtn;
    
    [SerializeField]
    private Button settingBtn;
    
    [SerializeField]
    private GameObject settingPanel;

    #region Sound Setting
    
    [Space]
    [Header("SOUND SETTING")]
    [SerializeField]
    private Toggle soundBtn;
    [SerializeField]
    private Slider soundSlider;
    [SerializeField]
    private AudioSource soundControl;
    [SerializeField]
    private Sprite soundOnImage;
    [SerializeField]
    private Sprite soundOffImage;
    [SerializeField]
    private Image soundCurrentImage;

    #endregion

    #region Music Setting

    [Space]
    [Header("MUSIC SETTING")]
    [SerializeField]
    private Toggle musicBtn;
    [SerializeField]
    private Slider musicSlider;
    [SerializeField]
    private AudioSource musicControl;
    [SerializeField]
    private Sprite musicOnImage;
    [SerializeField]
    private Sprite musicOffImage;
    [SerializeField]
    private Image musicCurrentImage;

    #endregion

    #region SHAKE Setting
    
    [Space]
    [Header("SHAKE")]
    [SerializeField]
    private Toggle shakeBtn;
    [SerializeField]
    private Image currentShakeImage;
    [SerializeField]
    private Sprite[] switchShakeImage;

    #endregion

    #region Notification

    [Space]
    [Header("NOTIFICATION")]
    [SerializeField]
    private Toggle notiBtn;
    [SerializeField]
    private Image currentNotiImage;
    [SerializeField]
    private Sprite[] switchNotiImage;

    #endregion

    private void Start()
    {
        _AddEvent();
    }

    private void _AddEvent()
    {
        // The isOn argument is ignored; each handler reads the toggle's own isOn, which holds the
        // same value.
        shakeBtn.onValueChanged.AddListener((isOn) =>
        {
            OnShakeValueChanged();
        });
        notiBtn.onValueChanged.AddListener((isOn =>
        {
            OnNotificationValueChanged();
        }));

        settingBtn.onClick.AddListener((() =>
        {
            settingPanel.SetActive(true);
        }));
        
        closeBtn.onClick.AddListener((() =>
        {
            settingPanel.SetActive(false);
        }));
    }

    /// <summary>
    /// With sound on, the sound slider sets the volume of both sources, both are unmuted and both
    /// sliders re-enabled. The icon shows off when the slider sits at its minimum, such as 0 on a 0
    /// to 1 slider, even though nothing is muted. With sound off, both sources are muted and both
    /// sliders disabled.
    /// </summary>
    public void OnSoundValueChanged()
    {
        if (soundBtn.isOn)
        {
            soundControl.volume = soundSlider.value;
            musicControl.volume = soundSlider.value;
            
            soundControl.mute = false;
            musicControl.mute = false;
            
            soundSlider.enabled = true;
            musicSlider.enabled = true;
            
            soundCurrentImage.sprite = soundOnImage;
            if (soundSlider.value == soundSlider.minValue)
            {
                soundCurrentImage.sprite = soundOffImage;
            }
            else
            {
                soundCurrentImage.sprite = soundOnImage;
            }
        }
        else
        {
            soundSlider.enabled = false;
            soundControl.mute = true;
            soundCurrentImage.sprite = soundOffImage;
            
            musicControl.mute = true;
            musicSlider.enabled = false;
            
        }
    }

    public void OnMusicValueChanged()
    {
        if (musicBtn.isOn)
        {
            musicCurrentImage.sprite = musicOnImage;
            
            // Music plays only when the sound master toggle is also on; with sound off, music
            // stays muted and its slider locked even though its own toggle is on.
            if (soundBtn.isOn)
            {
                musicControl.volume = musicSlider.value;
                
                musicControl.mute = false;
                
                musicSlider.enabled = true;
            }
            else
            {
                musicSlider.enabled = false;
                musicControl.mute = true;
            }

            // The music icon follows its slider the same way as the sound icon, so a slider at its
            // minimum shows the off icon.
            if (musicSlider.value == musicSlider.minValue)
            {
                musicCurrentImage.sprite = musicOffImage;
            }
            else
            {
                musicCurrentImage.sprite = musicOnImage;
            }
        }
        else
        {
            musicSlider.enabled = false;
            musicControl.mute = true;
            musicCurrentImage.sprite = musicOffImage;
        }
    }

    private void OnShakeValueChanged()
    {
        
        // Index 0 of the sprite pair shows when the toggle is on and index 1 when off, so the
        // array needs two entries.
        if (shakeBtn.isOn)
        {
            currentShakeImage.sprite = switchShakeImage[0];
        }
        else
        {
            currentShakeImage.sprite = switchShakeImage[1];

        }
    }
    
    private void OnNotificationValueChanged()
    {
        // Same on/off sprite pair rule as the shake toggle, so switchNotiImage also needs two
        // entries.
        if (notiBtn.isOn)
        {
            currentNotiImage.sprite = switchNotiImage[0];
        }
        else
        {
            currentNotiImage.sprite = switchNotiImage[1];
        }
    }
    
}
