using UnityEngine;

/// <summary>
/// A touch on the table asks the server for a coin; the coin it sends lands where the player touched.
/// </summary>
public class TapAreaController : MonoBehaviour
{
    private GameDataServices gameData = GameDataServices.Instance;

    public void TapSpawn()
    {
        gameData.coinSpawnPos.Value = GameplayViewContainer.Instance.uiView.mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
        SocketService.Instance.EmitPushCoin();
    }

    public void SpawnCoin(Vector3 position)
    {
        GameplayControllerContainer.Instance.tableController.AddCoin(gameData.coinId.Value, (CoinType)gameData.coinType.Value, position);
    }
}
