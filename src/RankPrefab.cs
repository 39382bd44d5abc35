/*
 * Holds one ranking row's widgets; ShowRanking indexes medalList and textTopColor from 0 to 2, so
 * each needs three entries.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RankPrefab : MonoBehaviour
{

    public TextMeshProUGUI rankName;
    public TextMeshProUGUI rankCoin;
    public TextMeshProUGUI rankTop;
    public Image topMedal;
    public Image rankAvatar;
    public List<Sprite> medalList;
    public List<Color> textTopColor;

}
