/*
 * Game-screen HUD that shows the coin total and level from GameDataServices, opens and closes the
 * power-up panel, and returns to HomeScene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;
using UnityEngine.Rendering;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    [SerializeField] private GameObject powerUpPanel;
    [SerializeField] private TextMeshProUGUI totalCoin;
    [SerializeField] private TextMeshProUGUI level;
    GameDataServices dataServices = AbstractSingleton<GameDataServices>.Instance;

    [SerializeField]
    private GameObject coinPrefab;

    public static int coinAmount = 0;
    // Start is called before the first frame update
    void Start()
    {
        // These labels are set once without a subscription, so later coin or level changes show
        // only after the scene loads again.
        totalCoin.text = dataServices.userCoin.Value.ToString();
        level.text = dataServices.userLevel.Value.ToString();
        Debug.Log($"Level: {dataServices.userLevel.Value}");
    }


    void Update()
    {
    }

    public void OpenPowerUpPanel() {
        powerUpPanel.SetActive(true);    
    }

    public void ClosePowerUpPanel() {
        powerUpPanel.SetActive(false);    
    }

    public void BackToHomeSceen() {
        SceneManager.LoadScene("HomeScene");
    }
}
