/*
 * Plays a sound on a dropped table item's first collision, chosen by its CoinType. A giant coin is
 * first tweened down. On collision it is destroyed, its drop is reported over the socket, a
 * one-second effect spawns and the table is shaken.
 */
using DG.Tweening;
using UnityEngine;

public class CoinComponent : MonoBehaviour
{
    /// <summary>
    /// One shared audio source: each branch swaps its clip and then plays, so a newer sound cuts
    /// off one still playing.
    /// </summary>
    private AudioSceneManager audioManager = AudioSceneManager.Instance;
    public int coinId;
    public CoinType coinType;
    [SerializeField]
    private GameObject coinVFX;
    /// <summary>
    /// Latches after the first handled collision, so later bumps make no sound.
    /// </summary>
    private bool collisonOccured = false;
    private void Start()
    {
        if (coinType == CoinType.GiantCoin)
        {
            // InExpo starts slowly and speeds up, reaching y = -43 after 0.7 seconds.
            gameObject.transform.DOMoveY(-43f, 0.7f).SetEase(Ease.InExpo);
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        if (coinType == CoinType.NONE)
        {
            // A NONE coin also reaches the else branch below, but the flag set here makes it
            // return there, so only the drop sound plays.
            if (collisonOccured)
            {
                return;
            }
            collisonOccured = true;
            audioManager.sound.clip = audioManager.dropOneCoinSound;
            audioManager.sound.Play();
        }
        if (coinType == CoinType.GiantCoin)
        {
            if (collisonOccured)
            {
                return;
            }
            // Destroy takes effect at frame end, so the lines below still run with this object's
            // position.
            Destroy(gameObject);
            SocketService.Instance.EmitDropCoin(coinId, false);
            audioManager.sound.clip = audioManager.giantCoinSound;
            audioManager.sound.Play();
            collisonOccured = true;
            Destroy(Instantiate(coinVFX, transform.position, Quaternion.identity), 1f);
            GameplayControllerContainer.Instance.skillController.QuakeItemOnTable(shakeNumber: 50, haveReward: false, hasVFX: false);
        }
        else
        {
            if (collisonOccured)
            {
                return;
            }
            collisonOccured = true;
            audioManager.sound.clip = audioManager.specialItemsClaimSound;
            Destroy(Instantiate(coinVFX, transform.position, coinVFX.transform.rotation), 2f);
            audioManager.sound.Play();
        }
    }

}
