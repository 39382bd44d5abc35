/*
 * Holds the labels and buy button of one potion shop row, including a separate amount label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PotionShopPrefab : MonoBehaviour
{
   public TextMeshProUGUI potionName;
   public TextMeshProUGUI potionDescription;
   public TextMeshProUGUI potionPrice;
   public TextMeshProUGUI potionAmount;

   public Button buyPotionBtn;
}
