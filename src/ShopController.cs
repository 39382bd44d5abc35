/*
 * Builds the potion shop from the server list, keeps the shop's coin label in sync and closes the
 * panel from its button. ShowPotionShopList clears old entries, requests the list, and for each
 * item instantiates a prefab, fills its labels and wires a buy button. Buying deducts coins and
 * adds potions locally, sends the purchase to the server, then shows a success popup. Too few
 * coins shows a warning instead.
 */
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    [SerializeField]
    private Button closeShopBtn;
    [SerializeField]
    private Transform shopPotionContent;
    [SerializeField]
    private GameObject shopPotionPrefab;

    [SerializeField]
    private TextMeshProUGUI coinInShop;
    [SerializeField]
    private GameObject success_PopUp;
    [SerializeField]
    private GameObject warning_PopUp;
    [SerializeField]
    private TextMeshProUGUI contentPopUp;

    GameDataServices dataServices = GameDataServices.Instance;
    private void Start()
    {
        ShowPotionShopList();
        // UniRx polls the value every frame and writes it to the label when it changes. AddTo ends
        // the subscription together with this object.
        dataServices.userCoin.ObserveEveryValueChanged(a => a.Value).SubscribeToText(coinInShop).AddTo(this);
        closeShopBtn.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
        });
    }
    private async void ShowPotionShopList()
    {
        Debug.Log("ShowShopList");

        int shopPotionCount = 0;
        // Destroy is deferred to frame end, so destroying children while iterating over them
        // leaves the loop intact.
        foreach (Transform child in shopPotionContent)
        {
            Destroy(child.gameObject);
        }

        await ApiService.Instance.GetShopList(async result =>
        {
            Debug.Log($"code:{result.code}");
            // Any nonzero code leaves the list empty.
            if (result.code == 0)
            {
                for (int i = 0; i < result.data.Length; i++)
                {
                    // Copied into locals on each iteration, so each buy listener keeps its own
                    // item id, price and potion count.
                    string idItem = result.data[i].id;
                    int price = result.data[i].price;
                    int potion = result.data[i].potion;
                    GameObject itemInShopGO = Instantiate(shopPotionPrefab, shopPotionContent);
                    itemInShopGO.GetComponent<PotionShopPrefab>().potionName.text = result.data[i].name;
                    Debug.Log(result.data[i].name);
                    itemInShopGO.GetComponent<PotionShopPrefab>().potionDescription.text = result.data[i].description;
                    itemInShopGO.GetComponent<PotionShopPrefab>().potionPrice.text = result.data[i].price.ToString();
                    shopPotionCount++;
                    Debug.Log(shopPotionCount);
                    // Amount labels by position: item 1 gets no label, items 2 and 3 show X2 and
                    // X3. Item 4 first shows X4, then the branch below bumps the counter to 5 and
                    // writes X5. Item 5 then shows X6.
                    if (shopPotionCount != 1)
                    {
                        itemInShopGO.GetComponent<PotionShopPrefab>().potionAmount.text = "X" + shopPotionCount.ToString();
                    }
                    if (shopPotionCount == 4)
                    {
                        shopPotionCount++;
                        itemInShopGO.GetComponent<PotionShopPrefab>().potionAmount.text = "X" + shopPotionCount.ToString();
                    }

                    itemInShopGO.GetComponent<PotionShopPrefab>().buyPotionBtn.onClick.AddListener(async () =>
                    {
                        if (dataServices.userCoin.Value >= price)
                        {
                            // Balances change before the request is awaited, and the success popup
                            // appears only after the await returns.
                            dataServices.userCoin.Value -= price;
                            dataServices.userPotion.Value += potion;

                            Debug.Log($"User coin after buy Coin: {dataServices.userCoin.Value}");
                            Debug.Log($"@@ user potion after buy: {dataServices.userPotion.Value}");

                            await ApiService.Instance.BuyShopItem(dataServices.accessToken.Value, dataServices.userEmail.Value, idItem, dataServices.socketId.Value, async result =>
                            {
                                Debug.Log(dataServices.userEmail.Value + $" buy {idItem} ");
                            });
                            contentPopUp.text = "Successful!";
                            success_PopUp.SetActive(true);
                        }
                        else if (dataServices.userCoin.Value < price)
                        {
                            Debug.Log("user coin < item price");
                            contentPopUp.text = "You don't have enough coin to buy!";
                            warning_PopUp.SetActive(true);
                        }
                    });
                }
            }
        });
    }
}
