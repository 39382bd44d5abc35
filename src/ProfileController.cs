/*
 * Drives the profile screen from the shared GameDataServices values. Start subscribes to name,
 * experience, level and coin so that each change redraws its label or the progress slider, then
 * wires the edit buttons and loads the avatar sprite. The name editor checks the input field and
 * sends the new name, the current access token and the avatar to ApiService. It writes the name
 * back to GameDataServices only when the server replies with code 0, and the name subscription
 * then shows it. Each button click plays the giant coin clip through the shared AudioSceneManager
 * before acting.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ProfileController : MonoBehaviour
{
    /// <summary>
    /// Both references are taken in field initializers, so these shared instances must already
    /// exist when this component is created.
    /// </summary>
    private GameDataServices dataServices = AbstractSingleton<GameDataServices>.Instance;
    private AudioSceneManager audioManager = AudioSceneManager.Instance;
    private int avatarID;

    [Space]
    [Header("Proflie SCREEN")]
    [SerializeField] private TextMeshProUGUI userName;
    [SerializeField] private TextMeshProUGUI userCoin;
    
    [SerializeField] private Button logoutBtn;
    [SerializeField] private Button shareBtn;
    
    [SerializeField] private GameObject SuccessPopUp;
    
    [Header("LEVEL")]
    [SerializeField] private TextMeshProUGUI userLevel;
    [SerializeField] private Slider userProgressLevel;
    
    [Header("EDIT USER NAME")]
    [SerializeField] private GameObject EditNamePopUp;
    [SerializeField] private Button editNameBtn;
    [SerializeField] private Button YesEditNameBtn;
    [SerializeField] private Button CloseEditBtn;
    [SerializeField] private TMP_InputField inputFieldName;
    [SerializeField] private TextMeshProUGUI errorMessage;
    
    [Header("EDIT USER AVATAR")]
    [SerializeField] private GameObject EditAvatarPopUp;
    [SerializeField] private GameObject AvatarPrefab;
    [SerializeField] private Button editAvatarBtn;
    [SerializeField] private Image profileAvatar; 
    [SerializeField] private List<Sprite> avatarList;

    private void Start()
    {
        // ObserveEveryValueChanged polls the value each frame, and AddTo(this) disposes each
        // subscription together with this GameObject.
        dataServices.userName.ObserveEveryValueChanged(a => a.Value).Subscribe(_ =>
        {
            userName.text = dataServices.userName.Value.ToString();
        }).AddTo(this);
        dataServices.exp.ObserveEveryValueChanged(a => a.Value).Subscribe
            (a =>
        {
            // The fill is experience divided by the level requirement; for example, 30 experience
            // against a requirement of 120 gives 0.25.
            userProgressLevel.value = (float)a / dataServices.nextLevelRequirement.Value;
        }).AddTo(this);
        dataServices.userLevel.ObserveEveryValueChanged(a => a.Value).Subscribe(_ =>
            {
                userLevel.text = dataServices.userLevel.Value.ToString();
            }).AddTo(this);
        
        dataServices.userCoin.ObserveEveryValueChanged(a => a.Value).Subscribe(
            a =>
            {
                userCoin.text = a.ToString();
            }).AddTo(this);
        
        ButtonEvent();
        UserName();
      
        ChangeAvatar();
    }

    private void ButtonEvent()
    {
        // These handlers only open the popups; closing the name popup is wired in UserName.
        editAvatarBtn.onClick.AddListener(() =>
        {
            audioManager.sound.clip = audioManager.giantCoinSound;
            audioManager.sound.Play();
            EditAvatarPopUp.SetActive(true);
        });
        editNameBtn.onClick.AddListener(() =>
        {
            audioManager.sound.clip = audioManager.giantCoinSound;
            audioManager.sound.Play();
            EditNamePopUp.SetActive(true);
        });
    }

    private void UserName()
    {
        YesEditNameBtn.onClick.AddListener(() =>
        {
            audioManager.sound.clip = audioManager.giantCoinSound;
            audioManager.sound.Play();
            ChangeUserName();
        });
        CloseEditBtn.onClick.AddListener(() =>
        {
            audioManager.sound.clip = audioManager.giantCoinSound;
            audioManager.sound.Play();
            EditNamePopUp.SetActive(false);
        });
    }
    
    async void ChangeUserName()
    {
        // Null or empty input stops here with an error message and no server call.
        if (String.IsNullOrEmpty(inputFieldName.text))
        {
            errorMessage.text = "Error: UserName cannot be empty";
            Debug.Log("Error: UserName cannot be empty");
            return;
        }
        // The callback stores the new name only on code 0; any other code is shown as a name that
        // is already taken.
        await ApiService.Instance.UpdateUserInfo(dataServices.accessToken.Value, inputFieldName.text, dataServices.userAvatar.Value, result =>
        {
            Debug.Log($"code b4 {result.code}");
            if (result.code == 0)
            {
                dataServices.userName.Value = inputFieldName.text;
                Debug.Log("Update name successfully: " + dataServices.userName.Value);
                errorMessage.text = "Update name successful";
            }
            else
            {
                Debug.Log($"code {result.code}");
                errorMessage.text = "Error: Username is already exist";
                Debug.Log("Username is already exist");
            }
        });
    }
    
    private void ChangeAvatar()
    {
        // The stored avatar value must parse as an integer or Int32.Parse throws; the same string
        // also names the sprite under a Resources folder's Sprite/Avatars path.
        avatarID = Int32.Parse(dataServices.userAvatar.Value);
        profileAvatar.sprite =  Resources.Load<Sprite>("Sprite/Avatars/" + dataServices.userAvatar.Value);
        Debug.Log("profile avatar: " + dataServices.userAvatar.Value);
    }
    
}
