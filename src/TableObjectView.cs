/*
 * Holds scene references for the table: the pirate wall object and its colliders, the prefabs
 * dropped onto the table, and effect prefabs. GetSpawnObject maps a CoinType to its prefab by a
 * fixed list index.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableObjectView : MonoBehaviour
{
   [Header("Pirate wall")]
   public GameObject pirateWall;
   public MeshCollider pirateWallLeft, pirateWallLeft2, pirateWallRight, pirateWallRight2;
   [Header("Drop object")]
    public List<GameObject> tableObjectList;
    [Header("VFX")]
    public GameObject VFXCoinQuake;
    public GameObject VFXLevelUp;
    public GameObject VFXLeftWall; 
    public GameObject VFXRightWall;
    /// <summary>
    /// Reads the list through the GameplayViewContainer instance, not this object. That list needs
    /// at least nine entries, in this order: Coin, GoldBar, Diamond, Potion, AncientCoin,
    /// PearlNecklake, Crown, MagicCoin, GiantCoin. NONE and any other type return null.
    /// </summary>
    public GameObject GetSpawnObject(CoinType type)
    {
        switch (type)
        {
            case CoinType.Coin: return GameplayViewContainer.Instance.tableObjectView.tableObjectList[0];
            case CoinType.GoldBar: return GameplayViewContainer.Instance.tableObjectView.tableObjectList[1];
            case CoinType.Diamond: return GameplayViewContainer.Instance.tableObjectView.tableObjectList[2];
            case CoinType.Potion: return GameplayViewContainer.Instance.tableObjectView.tableObjectList[3];
            case CoinType.AncientCoin: return GameplayViewContainer.Instance.tableObjectView.tableObjectList[4];
            case CoinType.PearlNecklake: return GameplayViewContainer.Instance.tableObjectView.tableObjectList[5];
            case CoinType.Crown: return GameplayViewContainer.Instance.tableObjectView.tableObjectList[6];
            case CoinType.MagicCoin: return GameplayViewContainer.Instance.tableObjectView.tableObjectList[7];
            case CoinType.GiantCoin: return GameplayViewContainer.Instance.tableObjectView.tableObjectList[8];
            case CoinType.NONE: return null;
            default: return null;
        }
    }
}
