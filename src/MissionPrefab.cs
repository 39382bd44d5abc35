/*
 * Holds the parts of one mission row that MissionController fills, toggles and wires at runtime,
 * including two slider fill sprites.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MissionPrefab : MonoBehaviour
{
   public TextMeshProUGUI missionName;
   public TextMeshProUGUI missionDescription;
   public TextMeshProUGUI missionReward;
   public Slider missionSlider;
   public Button claimMissionBtn;
   public GameObject disableMissionBG;
   public Image fillMissionSlider;
   public Image missionImage;
   public Sprite fullFilledSliderSprite;
   public Sprite unFullFilledSliderSprite;

}
