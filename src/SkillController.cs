using System.Collections;
using UnityEngine;

/// <summary>
/// Power-up effects on the table: the coin quake and the pirate wall.
/// </summary>
public class SkillController : MonoBehaviour
{
    private const float PirateWallSeconds = 10f;
    private const float QuakeVFXSeconds = 2f;

    /// <summary>
    /// Pushes every coin toward the front edge when the quake has a reward, straight up when not.
    /// </summary>
    public void QuakeItemOnTable(int shakeNumber, bool haveReward, bool hasVFX)
    {
        Vector3 direction = haveReward ? Vector3.back : Vector3.up;
        foreach (CoinComponent coin in GameplayControllerContainer.Instance.tableController.coinsOnTable)
        {
            if (coin != null)
            {
                coin.GetComponent<Rigidbody>().AddForce(direction * shakeNumber);
            }
        }

        if (hasVFX)
        {
            TableObjectView view = GameplayViewContainer.Instance.tableObjectView;
            Destroy(Instantiate(view.VFXCoinQuake, GameplayViewContainer.Instance.uiView.coinHolder.position, Quaternion.identity), QuakeVFXSeconds);
        }
    }

    public void CoinQuake(int level)
    {
        QuakeItemOnTable(level, true, true);
    }

    public IEnumerator PirateWall()
    {
        SetPirateWall(true);
        yield return new WaitForSeconds(PirateWallSeconds);
        SetPirateWall(false);
    }

    private void SetPirateWall(bool isOn)
    {
        TableObjectView view = GameplayViewContainer.Instance.tableObjectView;
        view.pirateWall.SetActive(isOn);
        view.pirateWallLeft.enabled = isOn;
        view.pirateWallLeft2.enabled = isOn;
        view.pirateWallRight.enabled = isOn;
        view.pirateWallRight2.enabled = isOn;
        view.VFXLeftWall.SetActive(isOn);
        view.VFXRightWall.SetActive(isOn);
    }
}
