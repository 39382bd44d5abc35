/*
 * Wires the gameplay HUD to shared game data. Start sets the quake bar and level slider once, then
 * subscribes labels and bars to the coin, potion, level, exp and quake-coin values. Buttons open
 * panels, or store the coin holder position as the spawn point and request an item over the
 * socket. Going home, losing focus or quitting saves the table and emits a save.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIView : MonoBehaviour
{
    private GameDataServices gameData = GameDataServices.Instance;
    [Header("Coin Relate")]
    public GameObject coinPrefab;
    public TextMeshProUGUI coinText;
    public Transform coinHolder;
    [Header("Coin quake bar")]
    public Image coinQuakeBarFill;

    [Header("Camera")]
    public Camera mainCamera;
    [Header("Coin quake button")]
    public Button coinQuakeButton;
    [Header("Potion")] 
    public TextMeshProUGUI potionText;
    public TextMeshProUGUI potionShopText;

    [Header("Level")]
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI levelProgressText;
    public Slider levelProgressSlider;

    [Header("Setting")]
    public Button settingButton;
    public GameObject settingPanel;

    [Header("Mission")]
    public Button missionButton;
    public GameObject missionPanel;

    [Header("Back to home")]
    public Button backToHomeButton;
    [Header("Power up panel")]
    public GameObject powerUpPanel;
    public GameObject potionShopPanel;
    public Button potionPurchaseButton;
    public Button potionQuakeButton;
    public Button giantCoinButton;
    public Button pirateWallButton;

    private void Start()
    {
        // The bar is full at 40 quake coins. For example, 10 gives a fill of 0.25.
        coinQuakeBarFill.fillAmount = gameData.userQuakeCoin.Value / 40f;
        // The float cast keeps the fraction. For example, exp 30 with requirement 100 gives 0.3.
        levelProgressSlider.value = (float)gameData.exp.Value / gameData.nextLevelRequirement.Value;

        gameData.userCoin.ObserveEveryValueChanged(a => a.Value).SubscribeToText(coinText).AddTo(this);
        gameData.userPotion.ObserveEveryValueChanged(a => a.Value).SubscribeToText(potionText).AddTo(this);
        gameData.userPotion.ObserveEveryValueChanged(a => a.Value).SubscribeToText(potionShopText).AddTo(this);

        gameData.userLevel.ObserveEveryValueChanged(a => a.Value).SubscribeToText(levelText).AddTo(this);
        // The selector builds the whole string every polled frame, so a change in either exp or
        // the requirement refreshes the label.
        gameData.exp.ObserveEveryValueChanged(a => a.Value.ToString() + "/" + gameData.nextLevelRequirement.ToString()).SubscribeToText(levelProgressText).AddTo(this);
        // This emits only when exp changes, dividing by the requirement at that moment. A change
        // to the requirement alone does not move the slider.
        gameData.exp.ObserveEveryValueChanged(a => a.Value).Subscribe(a => { levelProgressSlider.value = (float)a / gameData.nextLevelRequirement.Value; }).AddTo(this);

        gameData.userQuakeCoin.ObserveEveryValueChanged(a => a.Value).Subscribe(a =>
        {
            coinQuakeBarFill.fillAmount = a / 40f;
        }).AddTo(this);

        // The position is stored before the request is emitted, so it is already set when the item
        // is used.
        coinQuakeButton.OnClickAsObservable().Subscribe(_ =>
        {
            gameData.coinSpawnPos.Value = coinHolder.transform.position;
            SocketService.Instance.EmitUseItem(ItemType.quake.ToString());
        });


        settingButton.OnClickAsObservable().Subscribe(_ =>
       {
           settingPanel.SetActive(true);
       });

        missionButton.OnClickAsObservable().Subscribe(_ =>
        {
            missionPanel.SetActive(true);
        });

        potionPurchaseButton.OnClickAsObservable().Subscribe(_ =>
        {
            potionShopPanel.SetActive(true);
        });

        backToHomeButton.OnClickAsObservable().Subscribe(_ =>
        {
            // Saves the table locally, emits the save, then loads HomeScene, which tears down this
            // view.
            GameplayControllerContainer.Instance.tableController.SaveTable();
            SocketService.Instance.EmitSaveGame();
            SceneManager.LoadScene("HomeScene");
        });

        potionQuakeButton.OnClickAsObservable().Subscribe(_ =>
        {
            gameData.coinSpawnPos.Value = coinHolder.transform.position;
            SocketService.Instance.EmitUseItem(ItemType.potion4.ToString());
            powerUpPanel.SetActive(false);
        });

        giantCoinButton.OnClickAsObservable().Subscribe(_ =>
        {
            gameData.coinSpawnPos.Value = coinHolder.transform.position;
            SocketService.Instance.EmitUseItem(ItemType.potion2.ToString());
            powerUpPanel.SetActive(false);
        });

        // Unlike the other item buttons, this one sets no spawn position.
        pirateWallButton.OnClickAsObservable().Subscribe(_ =>
        {
            SocketService.Instance.EmitUseItem(ItemType.potion5.ToString());
            powerUpPanel.SetActive(false);
        });


    }
    void OnApplicationFocus(bool focus)
    {
        // Losing focus, as when the app goes to the background, saves the same way as the home
        // button.
        if (!focus)
        {
            GameplayControllerContainer.Instance.tableController.SaveTable();
            SocketService.Instance.EmitSaveGame();
        }
    }
    void OnApplicationQuit()
    {
        GameplayControllerContainer.Instance.tableController.SaveTable();
        SocketService.Instance.EmitSaveGame();
    }
}
