/*
 * A trigger for successful drops: it hands each entering collider to the table controller, plays
 * the coin-drop sound, then checks for a level-up.
 */
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class FallSuccessView : MonoBehaviour
{
    private GameDataServices gameData = GameDataServices.Instance;
    [SerializeField]
    private TextMeshProUGUI level;
    [SerializeField]
    private Slider levelSlider;
    [SerializeField]
    private float coinNeedToNextLevel;
    private AudioSceneManager audioManager = AudioSceneManager.Instance;
    private void OnTriggerEnter(Collider collider)
    {
        GameplayControllerContainer.Instance.tableController.CoinDropHandle(collider, true);
        audioManager.sound.clip = audioManager.dropManyCoinSound;
        audioManager.sound.Play();
        UpdateLevelProgress();
    }
    public void UpdateLevelProgress()
    {
        // Only an exact match levels up. For example, with requirement 100 and exp 100, exp resets
        // to 0, the level rises by one and the next requirement becomes 150.
        if (gameData.exp.Value == gameData.nextLevelRequirement.Value)
        {
            gameData.exp.Value = 0;
            gameData.userLevel.Value++;
            gameData.nextLevelRequirement.Value += 50;
            // The level-up effect spawns at the HUD coin holder and is removed after four seconds.
            Destroy(Instantiate(GameplayViewContainer.Instance.tableObjectView.VFXLevelUp, GameplayViewContainer.Instance.uiView.coinHolder.transform.position, GameplayViewContainer.Instance.tableObjectView.VFXLevelUp.transform.rotation), 4f);
        }
    }
}
