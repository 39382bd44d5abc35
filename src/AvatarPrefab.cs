/*
 * Holds references to one avatar list item's border, image, button and label.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarPrefab : MonoBehaviour
{
    public GameObject BorderImage;
    public Image avatarItemImage;
    public Button avatarItemButton;
    public Text avatarName;
    
}
