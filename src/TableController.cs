using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Keeps the coins now on the table: puts the saved pool back, drops coins and saves the layout.
/// </summary>
public class TableController : MonoBehaviour
{
    private GameDataServices gameData = GameDataServices.Instance;

    public List<CoinComponent> coinsOnTable = new List<CoinComponent>();

    /// <summary>
    /// Puts every pool entry on the table; a new pool is saved at once so the server keeps it.
    /// </summary>
    public void NewGameCoinSpawn(bool isNewPool)
    {
        foreach (Pool pool in gameData.tablePool.Value)
        {
            CoinComponent coin = AddCoin(pool.id, (CoinType)pool.type, Util.Instance.StringToVector3(pool.attr));
            coin.transform.rotation = Quaternion.Euler(Util.Instance.StringToVector3(pool.rotate));
        }

        if (isNewPool)
        {
            SaveTable();
        }
    }

    public CoinComponent AddCoin(int coinId, CoinType coinType, Vector3 position)
    {
        GameObject prefab = GameplayViewContainer.Instance.tableObjectView.GetSpawnObject(coinType);
        GameObject go = Instantiate(prefab, position, Quaternion.identity, GameplayViewContainer.Instance.uiView.coinHolder);
        CoinComponent coin = go.GetComponent<CoinComponent>();
        coin.coinId = coinId;
        coin.coinType = coinType;
        coinsOnTable.Add(coin);
        return coin;
    }

    /// <summary>
    /// A coin that fell in front is a success and adds 1 exp; either way it leaves the table.
    /// </summary>
    public void CoinDropHandle(Collider collider, bool inFront)
    {
        CoinComponent coin = collider.GetComponent<CoinComponent>();
        if (coin == null)
        {
            return;
        }

        SocketService.Instance.EmitDropCoin(coin.coinId, inFront);
        coinsOnTable.Remove(coin);
        Destroy(coin.gameObject);
        if (inFront)
        {
            gameData.exp.Value++;
        }
    }

    /// <summary>
    /// Sends each coin still on the table with its position and rotation as "x,y,z".
    /// </summary>
    public void SaveTable()
    {
        coinsOnTable.RemoveAll(coin => coin == null);
        foreach (CoinComponent coin in coinsOnTable)
        {
            SocketService.Instance.EmitSaveCoin(coin.coinId, ToText(coin.transform.position), ToText(coin.transform.eulerAngles));
        }
    }

    private static string ToText(Vector3 vector)
    {
        return string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###},{2:0.###}", vector.x, vector.y, vector.z);
    }
}
