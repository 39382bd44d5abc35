/*
 * Gives a popup prefab one handler that hides its message, warning and failure panels, wired to
 * four close-style buttons on start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NotificationPrefab : MonoBehaviour
{
   public TextMeshProUGUI contentText;

   public Button closeNotiBtn;
   public Button NoBtn;
   public Button YesBtn;
   public Button closeWarningBtn;
   public Button closeFailedPopUPBtn;
   
   [SerializeField]
   private GameObject messagePanel;

   [SerializeField]
   private GameObject warningPanel;
   [SerializeField]
   private GameObject failPanel;

   private void Start()
   {
	   closeNotiBtn.onClick.AddListener(CloseMessagePopUp);
	   NoBtn.onClick.AddListener(CloseMessagePopUp);
	   closeWarningBtn.onClick.AddListener(CloseMessagePopUp);
	   closeFailedPopUPBtn.onClick.AddListener(CloseMessagePopUp);

   }

   /// <summary>
   /// All three panels are hidden together, whichever of the four buttons was pressed.
   /// </summary>
   private void CloseMessagePopUp()
   {
	   messagePanel.SetActive(false);
	   warningPanel.SetActive(false);
	   failPanel.SetActive(false);
   }

}
