/*
 * Drives the home scene's menu. It wires button listeners that open and close panels, and keeps
 * the coin, level and experience widgets in step with GameDataServices through UniRx polling. It
 * fills the ranking and item-shop lists from ApiService callbacks. Every panel is a pre-placed
 * GameObject toggled with SetActive, and a list screen is rebuilt by destroying the old children
 * of a content Transform and instantiating one prefab per record in the response. Notification and
 * introduction popups appear after a one-second coroutine delay, and a static Instance points at
 * the first live copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Google;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeController : MonoBehaviour
{
    private RankingRespond rankingRespond;

    #region Home Screen

    [Space]
    [Header("HOME SCREEN")]
    [SerializeField]
    private Button bagBtn;
    [SerializeField] 
    private Button rankBtn;
    [SerializeField]
    private Button shopBtn;
    [SerializeField]
    private Button itemShopBtn;
    [SerializeField]
    private Button potionShopBtn;
    [SerializeField]        
    private Button playBtn;
    [SerializeField]
    private Button settingBtn;
    [SerializeField]
    private Button profileBtn;
    [SerializeField]
    private Button notiBtn;
    [SerializeField]      
    private Button missionBtn;

    [SerializeField] 
    private GameObject settingPanel;
    
    [SerializeField] 
    private GameObject notiPanel;

    [SerializeField]
    private Button introBtn;

    [SerializeField] 
    private GameObject introPanel;
    
    [SerializeField] 
    private Button closeNotiBtn;

    [SerializeField] 
    private GameObject profileScreen;

    [SerializeField]
    private GameObject messageNotiPopUpPrefab;

    [SerializeField]
    private Image playerAvatar;

    #endregion

    #region Rank Screen

    [Space]
    [Header("RANK SCREEN")]
    [SerializeField]
    private GameObject rankPanel;
    [SerializeField] 
    private Button closeBtn;
    [SerializeField]
    private Transform RankingContent;
    [SerializeField]
    private GameObject rankPrefab;

    #endregion

    #region Shop Screen

    [Space]
    [Header("SHOP SCREEN")]
    [SerializeField]
    private GameObject shopPanel;
    [SerializeField]
    private TextMeshProUGUI userShopCoin;
    [SerializeField]
    private GameObject itemShopList;
    [SerializeField]
    private Image itemBtnSprite;
    [SerializeField]
    private Sprite itemBtnOn;
    [SerializeField]
    private Sprite itemBtnOff;

    [SerializeField]
    private GameObject potionShopList;
    [SerializeField]
    private Image potionBtnSprite;
    [SerializeField]
    private Sprite potionBtnOn;
    [SerializeField]
    private Sprite potionBtnOff;
    [SerializeField]
    private Transform shopPotionContent;
    [SerializeField]
    private GameObject shopPotionPrefab;
    [SerializeField]
    private Transform shopItemContent;
    [SerializeField]
    private GameObject shopItemPrefab;

    #endregion
    
    [SerializeField]
    private Button backBtn;

    #region Mission

    [Space]
    [Header("MISSION")]
    [SerializeField]
    private GameObject missionPanel;
    [SerializeField]
    private GameObject missionPrefab;

    #endregion

    #region Profile Screen

    [Space]
    [Header("Proflie SCREEN")]
    [SerializeField]
    private GameObject logoutPopUp;
    [SerializeField]
    private TextMeshProUGUI userName;
    [SerializeField]
    private TextMeshProUGUI userCoin;
    [SerializeField]
    private TextMeshProUGUI userLevel;
    [SerializeField]
    private Slider userProgressLevel;

    #endregion

    #region Introduction

    [SerializeField]
    private TextMeshProUGUI introContent;
    
    [SerializeField]
    private GameObject introContentPopUp;


    #endregion

    #region Notification

    [Space]
    [Header("Notification")]
    [SerializeField]
    private TextMeshProUGUI notiContent;

    [SerializeField]
    private GameObject contentPopUp;

    #endregion

    /// <summary>
    /// These three references are read once, when the component is constructed, so the singletons
    /// must already exist by then. If one is still null, the field stays null, and a later
    /// replacement of a singleton is not seen here.
    /// </summary>
    private AudioSceneManager audioManager = AudioSceneManager.Instance;  
    private GameDataServices dataServices = GameDataServices.Instance;
    private UserService userService = UserService.Instance;

    [SerializeField]
    private GameObject connectPopUp;

    #region Init

    /// <summary>
    /// Stays null until the first HomeController runs Awake, then points at that copy.
    /// </summary>
    public static HomeController Instance { get; private set; }

    private void Awake()
    {
        // A second copy destroys its own GameObject and leaves Instance pointing at the first one.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }
    
    #endregion

    private void Start()
    {
        
        Debug.Log("Socket ID: " + SocketService.Instance.GetSocketID());
       
        _AddEvent();

        // ObserveEveryValueChanged checks the value each frame and emits when it differs,
        // including once for the starting value, so both coin labels are filled from the start.
        // AddTo(this) ends the subscription when this GameObject is destroyed.
        dataServices.userCoin.ObserveEveryValueChanged(a => a.Value).Subscribe(a =>
        {
            userCoin.text = a.ToString();
            Debug.Log($"@@^^User coin start: {dataServices.userCoin.Value}");
            userShopCoin.text = a.ToString();
            Debug.Log($"@@^^User shop coin start: {dataServices.userCoin.Value}");
            
        }).AddTo(this);
        

        dataServices.exp.ObserveEveryValueChanged(a => a.Value).Subscribe(a =>
        {
            // The cast makes this a float division: 30 exp against a requirement of 120 gives
            // 0.25, where integer division would give 0. The slider clamps the result to its own
            // range, so exp past the requirement shows a full bar.
            userProgressLevel.value = (float)a/dataServices.nextLevelRequirement.Value;
            Debug.Log("Progress is: " + ((float)a/dataServices.nextLevelRequirement.Value));
        }).AddTo(this);

        // The emitted value is ignored and the label rereads userLevel.Value, which holds the same
        // number at that moment.
        dataServices.userLevel.ObserveEveryValueChanged(a => a.Value).Subscribe(_ =>
        {
            userLevel.text = dataServices.userLevel.Value.ToString();
        }).AddTo(this);

        
        // Loaded once at start from Resources by the stored avatar name, so a later avatar change
        // is not picked up. A name with no matching sprite leaves the image with a null sprite.
        playerAvatar.sprite = Resources.Load<Sprite>("Sprite/Avatars/" + dataServices.userAvatar.Value);

    }

    /// <summary>
    /// Registers every home-screen click handler and runs once from Start. A second call would add
    /// each listener again, so one click would run its handler twice.
    /// </summary>
    private void _AddEvent() {

        rankBtn.onClick.AddListener(() =>
        {
            // Each handler swaps the shared AudioSource's clip to the click sound and calls Play,
            // which restarts it, so a rapid second click cuts the first one short.
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();

            rankPanel.SetActive(true);
            // The panel is shown first and the list is rebuilt on every open, so it reflects the
            // latest ranking rather than the one from the first visit.
            ShowRanking();
        });
    
        closeBtn.onClick.AddListener(() =>
        {
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();
            
            rankPanel.SetActive(false);
        });
        
        missionBtn.onClick.AddListener((() =>
        {
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();
            
            missionPanel.SetActive(true);
        }));

        notiBtn.onClick.AddListener((() =>
        {
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();
            notiPanel.SetActive(true);
            // The panel appears at once, while the text popup waits for the coroutine's delay.
            StartCoroutine(PopUpNotiContent());
        }));
        
        introBtn.onClick.AddListener((() =>
        {
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();
            
            introPanel.SetActive(true);
            StartCoroutine(PopUpIntroContent());
        }));

        shopBtn.onClick.AddListener(() =>
        {
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();
            
            shopPanel.SetActive(true);
            Debug.Log($"User Shop coin: {dataServices.userCoin.Value}");
        });

        itemShopBtn.onClick.AddListener((() =>
        {
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();
            
            // Switching to the item tab shows its list and swaps both tab sprites so only this tab
            // looks selected. It also hides the potion list and refetches the items.
            itemShopList.SetActive(true);
            itemBtnSprite.sprite = itemBtnOn;
            potionBtnSprite.sprite = potionBtnOff;
            potionShopList.SetActive(false);
            ShowItemShopList();
        }));

        potionShopBtn.onClick.AddListener((() =>
        {
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();
            
            // The potion tab only swaps visibility and sprites; no list is fetched here.
            potionShopList.SetActive(true);
            potionBtnSprite.sprite = potionBtnOn;
            itemBtnSprite.sprite = itemBtnOff;
            itemShopList.SetActive(false);
        }));
        
        profileBtn.onClick.AddListener((() =>
        {
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();
            
            profileScreen.SetActive(true);
        }));        
        
        settingBtn.onClick.AddListener((() =>
        {
            audioManager.sound.clip = audioManager.clickSound;
            audioManager.sound.Play();
            
            settingPanel.SetActive(true);
        }));
        
    }
    
    /// <summary>
    /// Rebuilds the ranking list: old rows are removed, the ranking is requested with the stored
    /// access token, and the callback adds one row per entry with more than zero coins. As async
    /// void, it returns to the click handler at the first await, and the handler cannot catch its
    /// exceptions.
    /// </summary>
    private async void ShowRanking()
        {

            // Destroy is deferred to the end of the frame, so the children can be removed while
            // the Transform is being enumerated.
            foreach (Transform child in RankingContent)
            {
                Destroy(child.gameObject);
            }

            // Counts only the rows actually shown, so the TOP labels stay consecutive when entries
            // are skipped.
            int rankTopCount = 0;
            
            await ApiService.Instance.GetRanking(
                dataServices.accessToken.Value,
                result =>
            {
                // A code of 0 is treated as success. Any other code, or an empty list, leaves the
                // panel empty after the clearing above.
                if (result.code == 0 && result.data.data.Length > 0)
                {
                    for (int i = 0; i < result.data.data.Length; i++)
                    {
                        if (result.data.data[i].coin > 0 )
                        {
                            GameObject go = Instantiate(rankPrefab, RankingContent);
                            go.GetComponent<RankPrefab>().rankName.text = result.data.data[i].name;
                            go.GetComponent<RankPrefab>().rankCoin.text = result.data.data[i].coin.ToString();
                            go.GetComponent<RankPrefab>().rankAvatar.sprite = Resources.Load<Sprite>("Sprite/Ranking/RankingAvatars/" + result.data.data[i].avatar);
                    
                            // rankTopCount is incremented before use, so the first shown row reads
                            // TOP 1 and the second TOP 2.
                            go.GetComponent<RankPrefab>().rankTop.text = "TOP " + (rankTopCount+=1);
                            // Medal and colour are picked by the raw response index i, not by
                            // rankTopCount, and every entry from the fourth on uses index 2. If
                            // entry 0 has zero coins and is skipped, entry 1 shows TOP 1 with
                            // medalList[1]. Both lists on the prefab need at least three items.
                            if (i >= 3)
                            {
                                go.GetComponent<RankPrefab>().topMedal.sprite = go.GetComponent<RankPrefab>().medalList[2];
                                go.GetComponent<RankPrefab>().rankTop.color = go.GetComponent<RankPrefab>().textTopColor[2];
                            }
                            else
                            {
                                go.GetComponent<RankPrefab>().topMedal.sprite = go.GetComponent<RankPrefab>().medalList[i];
                                go.GetComponent<RankPrefab>().rankTop.color =
                                    go.GetComponent<RankPrefab>().textTopColor[i];
                            }
                        }
                    }
                }

                
            });
        }
        
        /// <summary>
        /// Uses the same clear-then-refill pattern as ShowRanking for the item shop. Every item in
        /// a successful response gets a row with its name, description and coin price, with no
        /// filtering.
        /// </summary>
        private async void ShowItemShopList()
        {
            // Clear the data
            Debug.Log("ShowItemShopList");

            foreach (Transform child in shopItemContent)
            {
                Destroy(child.gameObject);
            }
            
            await ApiService.Instance.GetItemList(
                dataServices.accessToken.Value,
                result =>
                {
                    Debug.Log($"{result.code}");

                    if (result.code == 0)
                    {
                        Debug.Log($"{result.data.Length}");
                        
                        for (int i = 0; i < result.data.Length; i++)
                        {
                            GameObject go = Instantiate(shopItemPrefab, shopItemContent);
                            go.GetComponent<ItemShopPrefab>().itemName.text = result.data[i].name;
                            Debug.Log(result.data[i].name);
                            go.GetComponent<ItemShopPrefab>().itemDescription.text = result.data[i].description;
                            Debug.Log(result.data[i].description);
                            go.GetComponent<ItemShopPrefab>().itemPrice.text = result.data[i].coin.ToString();
                            Debug.Log(result.data[i].coin);
                        }
                    }
                });
        }

        /// <summary>
        /// Hides only the rank, notification and setting panels; the shop, profile, mission and
        /// popup objects stay as they are.
        /// </summary>
        public void OnClickOutSide()
        {
            rankPanel.SetActive(false);
            notiPanel.SetActive(false);
            settingPanel.SetActive(false);
        }

        /// <summary>
        /// Hides all seven panels and popups listed below in one call, whichever was open. The
        /// intro panel and its popup are closed by CloseIntro instead.
        /// </summary>
        public void OnCloseButtonClick()
        {
            rankPanel.SetActive(false);
            notiPanel.SetActive(false);
            shopPanel.SetActive(false);
            profileScreen.SetActive(false);
            settingPanel.SetActive(false);
            contentPopUp.SetActive(false);
            missionPanel.SetActive(false);
        }

        /// <summary>
        /// The load request is sent only when CheckConnection finds a network.
        /// </summary>
        public void PlayGame()
        {

            if (!CheckConnection()) return;
            // The loading flag is raised before the socket request goes out, and only after the
            // connection check passes, so a failed check leaves it unchanged.
            dataServices.isLoading.Value = true;

            SocketService.Instance.EmitLoadGame(); // Load the game

        }

        /// <summary>
        /// Checks only whether the device reports no reachability at all, so any carrier or
        /// local-network state counts as connected. On success it also hides the connection popup,
        /// clearing one left over from an earlier failed attempt.
        /// </summary>
        private bool CheckConnection()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                connectPopUp.SetActive(true);
                return false;
            }
            else
            {
                connectPopUp.SetActive(false);
            }
            return true;
        }


        public void PopUpLogout()
        {
            logoutPopUp.SetActive(true);
        }

        public void DisablePopUpLogout()
        {
            logoutPopUp.SetActive(false);
        }

        /// <summary>
        /// Tears the session down in this order: Google sign-out, socket close, then destruction of
        /// the object named SocketIO, before loading LoginScene. The lookup must find that object,
        /// since a null result makes the Destroy line throw and the scene never changes.
        /// </summary>
        public void Logout()
        {

            GameObject go = GameObject.Find("SocketIO");
            GoogleSignIn.DefaultInstance.SignOut();
            logoutPopUp.SetActive(false);
            SocketService.Instance.CloseSocket();
            Destroy(go.gameObject);
            SceneManager.LoadScene("LoginScene");
        }

        private IEnumerator PopUpNotiContent()
        {
            float timeToWait = 1f;
            yield return new WaitForSeconds(timeToWait);
            // NotificationContent is async void and not awaited, so the popup below appears
            // straight away. Its text changes only when the response arrives, and until then it
            // shows whatever it held before.
            NotificationContent();

            contentPopUp.SetActive(true);

        }

        /// <summary>
        /// Copies the notification text from a successful response into the popup label; on any
        /// non-zero code the previous text stays.
        /// </summary>
        private async void NotificationContent()
		{

			 await ApiService.Instance.GetNotification(
				 dataServices.accessToken.Value,

				 result =>
					{
						if (result.code == 0)
						{
							notiContent.text = result.data.Notification;
							Debug.Log(result.data.Notification);
						}
						

					});
		}

        /// <summary>
        /// Shows the introduction popup one second after the intro panel opens.
        /// </summary>
        private IEnumerator PopUpIntroContent()
        {
            float timeToWait = 1f;
            yield return new WaitForSeconds(timeToWait);
            introContentPopUp.SetActive(true);

        }

        /// <summary>
        /// Shows the message popup for one and a half seconds, then hides it again.
        /// </summary>
        private IEnumerator PopUpMessage()
        {
            messageNotiPopUpPrefab.SetActive(true);
            
            float timeToWait = 1.5f;
            yield return new WaitForSeconds(timeToWait);
            messageNotiPopUpPrefab.SetActive(false);

        }

        /// <summary>
        /// Closes both the intro panel and its delayed popup, so the next open shows only the panel
        /// until PopUpIntroContent's delay ends.
        /// </summary>
        public void CloseIntro()
        {
            introPanel.SetActive(false);
            introContentPopUp.SetActive(false);
        }

        
}
