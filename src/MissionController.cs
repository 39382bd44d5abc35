/*
 * Fills the mission panel from the mission list API and lets the player claim rewards for finished
 * missions. ShowMission clears old rows, then instantiates one MissionPrefab row per mission and
 * sets its progress slider, texts and reward. It then either wires a claim button or greys the row
 * out. A claim adds the reward to GameDataServices.userCoin at once and calls
 * ApiService.ClaimMission, and the response callback either marks the row done or takes the coins
 * back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MissionController : MonoBehaviour
{
    public Button closeMissionBtn;
    public Transform missionContent;
    public GameObject missionPrefab;
    
    private AudioSceneManager audioManager = AudioSceneManager.Instance;
    [SerializeField]
    private GameObject success_PopUp;

    [SerializeField]
    private List<Sprite> missionIcon;
    
    // Start is called before the first frame update
    void Start()
    {
        // Start runs only once per component, so hiding the panel with the close button and
        // showing it again keeps the rows from this first fetch.
        ShowMission();
        closeMissionBtn.onClick.AddListener((() =>
        {
           audioManager.sound.clip = audioManager.clickSound;
           audioManager.sound.Play();
            // Closing hides this controller's own GameObject rather than a separate panel field.
            gameObject.SetActive(false); 
        }));
    }
    
    private async void ShowMission()
    {
        Debug.Log("ShowMissionList");

        foreach (Transform child in missionContent)
        {
            Destroy(child.gameObject);
        }

        await ApiService.Instance.GetMissionList(
            result =>
            {
                // A failed request returns here after the old rows were destroyed, so the panel is
                // left empty.
                if (result.code != 0)
                {
                    return;
                }
                
                for (int i = 0; i < result.data.Length; i++)
                {
                    GameObject go = Instantiate(missionPrefab, missionContent);
                    Debug.Log($"Name: {result.data[i].name}");
                    
                    //Set Claimed status
                    bool claimed = result.data[i].isClaimed;
                    // These locals are declared inside the loop body, so each row's claim handler
                    // captures its own type, reward and claimed flag rather than the last row's.
                    int type = result.data[i].type;
                    int reward = result.data[i].reward;
                    
                    float minValue = 0f;
                    
                    //Get require values                  
                    float requirement = result.data[i].requirement;
                    Debug.Log($"Requirement: {requirement}");
                    
                    float process = result.data[i].process;
                    Debug.Log($"Process: {result.data[i].process}");
                    
                    //Get the value to display
                    float value = process / requirement;
                    Debug.Log($"Value : {value}");

                    // The value is process divided by requirement: 3 done of 5 required gives 0.6.
                    // A count past the requirement gives more than 1, which the slider clamps to
                    // its range.
                    go.GetComponent<MissionPrefab>().missionSlider.value = value;
                    
                    //Display content
                    
                    go.GetComponent<MissionPrefab>().missionName.text = result.data[i].name;
                    go.GetComponent<MissionPrefab>().missionDescription.text = result.data[i].description;
                    go.GetComponent<MissionPrefab>().missionReward.text = result.data[i].reward.ToString();

                    // Only the first row gets an icon from missionIcon, so the list needs at least
                    // one sprite. Every other row keeps the sprite already on the prefab.
                    if (i == 0)
                    {
                        go.GetComponent<MissionPrefab>().missionImage.sprite = missionIcon[0];
                    }

                    //MIssion has been finished
                    if (process >= requirement && !claimed)
                    {
                        
                        // A finished, unclaimed row hides its disabled overlay and gets a claim
                        // handler.
                        go.GetComponent<MissionPrefab>().disableMissionBG.SetActive(false);
                        go.GetComponent<MissionPrefab>().claimMissionBtn.onClick.AddListener((async () =>
                        {
                            // Coins are added locally before the server answers and taken back if
                            // the claim fails; a row already claimed ignores further clicks.
                            if (claimed) return;
                            // The flag is set before the await, so a second click while the
                            // request is still pending also returns early.
                            claimed = true;
                            GameDataServices.Instance.userCoin.Value += reward;
                            Debug.Log($"%% Type: {type}");
                            Debug.Log($"%% claimed: {claimed}");
                            Debug.Log($"%% User coin after claim: {GameDataServices.Instance.userCoin.Value}");
                            Debug.Log($"%% socketId: {GameDataServices.Instance.socketId.Value}");
                            
                            await ApiService.Instance.ClaimMission(
                                GameDataServices.Instance.accessToken.Value,
                                GameDataServices.Instance.userEmail.Value,
                                type,
                                GameDataServices.Instance.socketId.Value,
                                result =>
                                {
                                    Debug.Log("Claim mission");
                                    if (result.code == 0)
                                    {
                                        // On success the row is reset to an empty bar and greyed
                                        // out. The coins were already added before the request, so
                                        // nothing is added here.
                                        go.GetComponent<MissionPrefab>().missionSlider.value = minValue;
                                        go.GetComponent<MissionPrefab>().disableMissionBG.SetActive(true);
                                        Debug.Log("code ==0");
                                        Debug.Log($"%% Coin after Claim: {GameDataServices.Instance.userCoin.Value}");
                                        
                                        AudioSceneManager.Instance.sound.clip = AudioSceneManager.Instance.missionClaimSound;
                                        AudioSceneManager.Instance.sound.Play();
                                        success_PopUp.SetActive(true);
                                    }
                                    else
                                    {
                                        // On failure both the flag and the coin count are put
                                        // back, so the same row can be claimed again.
                                        claimed = false;
                                        GameDataServices.Instance.userCoin.Value -= reward;
                                    }
                                });
                        }));
                    }
                    
                    //Missions are in process of completing
                    else
                    {
                        Debug.Log("process <= require && claimed == true");
                        // Rows still in progress and rows claimed before this fetch both land
                        // here, greyed out with the unfilled slider sprite.
                        go.GetComponent<MissionPrefab>().disableMissionBG.SetActive(true);
                        go.GetComponent<MissionPrefab>().fillMissionSlider.sprite =
                            go.GetComponent<MissionPrefab>().unFullFilledSliderSprite;
                    }
                }
            });
    }
}
