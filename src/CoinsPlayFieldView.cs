/*
 * On scene start, asks the table controller to spawn coins, passing the new-pool flag.
 */
using UnityEngine;

public class CoinsPlayFieldView : MonoBehaviour
{
    void Start()
    {
        GameplayControllerContainer.Instance.tableController.NewGameCoinSpawn(GameDataServices.Instance.isNewPool.Value);
    }
}
