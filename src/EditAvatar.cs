/*
 * Lets the player pick an avatar and saves it. ShowAvatarList adds one item per sprite to
 * avaContent, and clicking an item highlights it and records its position in avatarID. Confirming
 * sends that number to ApiService, stores it in gameDataServices.userAvatar and reloads both
 * avatar images from Resources by it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditAvatar : MonoBehaviour
{
    [SerializeField] private Transform avaContent;
    [SerializeField] private GameObject avatarItemPrefab;
    [SerializeField] private GameObject avatarPanel;
    [SerializeField] private GameObject successPopUp;
    [SerializeField] private Image userAvatar;
    [SerializeField] private Image playerAvatar;
    [SerializeField] private Button closeAvatarBtn;
    [SerializeField] private Button confirmBtn;
    /// <summary>
    /// Both singletons are read when the component is constructed, so their instances must already
    /// exist.
    /// </summary>
    private AudioSceneManager audioManager = AudioSceneManager.Instance;
    private GameDataServices gameDataServices = GameDataServices.Instance;
    [SerializeField] private List<Sprite> avatarSprite;
    /// <summary>
    /// Position of the selected item in avaContent, which stays 0 until an item is clicked.
    /// </summary>
    private int avatarID;

    void Start()
    {
        confirmBtn.onClick.AddListener(() =>
        {
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();
            ConfirmAvatar();
            successPopUp.SetActive(true);
        });

        closeAvatarBtn.onClick.AddListener(() =>
        {
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();
            avatarPanel.SetActive(false);
        });

        ShowAvatarList();
    }

    private void ShowAvatarList()
    {
        //Delete old list
        foreach (Transform avatarItem in avaContent)
        {
            Destroy(avatarItem.gameObject);
        }

        //Create new list
        for (int i = 0; i < avatarSprite.Count; i++)
        {
            Debug.Log($"@@@ avatar index: {i}");
            Debug.Log($"avatar name: {avatarID}");
            // Items are created in sprite order, so an item's sibling index matches its sprite's
            // index in avatarSprite as long as avaContent holds only these items.
            GameObject avatar = Instantiate(avatarItemPrefab, avaContent);
            avatar.GetComponent<AvatarPrefab>().avatarItemImage.sprite = avatarSprite[i];
            
            // avatar is declared inside the loop, so each listener captures its own item rather
            // than the last one created.
            avatar.GetComponent<AvatarPrefab>().avatarItemButton.onClick.AddListener(() =>
            {
                Debug.Log("onclick");
                audioManager.sound.clip = audioManager.clickSound;
                audioManager.sound.Play();

                // Clears every border first so only one item appears selected at a time.
                foreach (Transform avatarItem in avaContent)
                {
                    avatarItem.GetComponent<AvatarPrefab>().BorderImage.SetActive(false);
                }

                avatar.GetComponent<AvatarPrefab>().BorderImage.SetActive(true);
                avatarID = avatar.transform.GetSiblingIndex();
                Debug.Log($"@@@ avatar id: {avatarID}");
            });
        }
    }

    private async void ConfirmAvatar()
    {
        // The click listener does not wait for this async method, so the success pop-up it shows
        // appears before the update finishes.
        await ApiService.Instance.UpdateUserInfo(gameDataServices.accessToken.Value, null, avatarID.ToString(), (result) =>
        {
            Debug.Log($"Update user avatar: {avatarID}");
        });
        gameDataServices.userAvatar.Value = avatarID.ToString();
        // The saved number names the sprite asset, so avatarID 3 loads "Sprite/Avatars/3".
        userAvatar.sprite = Resources.Load<Sprite>("Sprite/Avatars/" + gameDataServices.userAvatar.Value);
        playerAvatar.sprite = Resources.Load<Sprite>("Sprite/Avatars/" + gameDataServices.userAvatar.Value);
        successPopUp.SetActive(true);
    }



}
