/*
 * Wires two buttons in Start to show and hide the profile panel by toggling its active state; the
 * listeners are added once and never removed.
 */
using UnityEngine;
using UnityEngine.UI;
public class MenuManagement : MonoBehaviour
{
    [SerializeField] private Button profileButton;
    [SerializeField] private Button closeProfile;

    [SerializeField] private GameObject myProfile;
    void Start()
    {
       MenuEvent();
    }
    private void MenuEvent(){
        profileButton.onClick.AddListener(MyProfile);
        closeProfile.onClick.AddListener(CloseMyProfile);
    }
    private void MyProfile(){
        myProfile.SetActive(true);
    }

    private void CloseMyProfile(){
        myProfile?.SetActive(false);
    }
}
