/*
 * Wraps the game server's HTTP endpoints for the rest of the game. Each public async method builds
 * a URL from host plus a fixed path, and fills a WWWForm for POST requests or sends none for GET.
 * It then awaits the matching Post or Get call on apiController with a response type and hands the
 * result to an optional callback. One ApiService is exposed through Instance, and apiController is
 * only assigned in Start, so requests must wait until Start has run. Most methods take the access
 * token as an argument, while GetShopList, GetMissionList and GetGameVersion read it, and in one
 * case the email, from GameDataServices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System.Threading.Tasks;


/// <summary>
/// Carries one load-game result; its counters, pool array and isNewPool flag line up with similarly
/// named ReactiveProperty fields in GameDataServices.
/// </summary>
public struct LoadGameRespond
{
    public string email { get; set; }
    public int spendCount { get; set; }
    public int totalItem { get; set; }
    public int quakeCoin { get; set; }
    public int dropCount { get; set; }
    public bool isNewPool { get; set; }
    public string id { get; set; }
    public Pool[] pool { get; set; }
}


public class ApiService : MonoBehaviour
{
    /// <summary>
    /// Computed once when the class is first used. If the GAME_SERVER environment variable is set,
    /// its value followed by /api is the base, so a value of server:8080 yields server:8080/api;
    /// when it is unset, the built-in default is used.
    /// </summary>
    public static readonly string host = Environment.GetEnvironmentVariable("GAME_SERVER") is string server ? server + "/api" : "https://api.game.example/api";

    public static ApiService Instance { get; private set; }
    private ApiController apiController;

    private void Awake()
    {
        // A second ApiService removes only its own component, not its GameObject, and returns
        // before touching Instance, so the first instance stays registered.
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }

        Instance = this;
    }
    void Start()
    {
        apiController = new ApiController(new JsonSerializationOption());
    }   
    public async Task Login(string email, string token = null, Action<LoginRespond> callback = null)
    {
        var endpoint = "/profile/login";
        var url = $"{host}{endpoint}";

        var wwwForm = new WWWForm();
        wwwForm.AddField("email", email);
        // A null token is sent as an empty accessToken field, so the field is always present in
        // the form.
        wwwForm.AddField("accessToken", token ?? "");
        var respond = await apiController.Post<LoginRespond>(url, wwwForm);
        // If the awaited request throws, the exception propagates out of the returned task and the
        // callback is not invoked.
        callback?.Invoke(respond);
    }
    public async Task UpdateUserInfo(string accessToken, string name,string avatar, Action<UpdateUserInfoRespond> callback = null)
    {
        var endpoint = "/profile/updateInfo";
        var url = $"{host}{endpoint}";

        var wwwForm = new WWWForm();
        // A null or empty name is left out of the form, while avatar is added every time.
        if (!string.IsNullOrEmpty(name))
        {
            wwwForm.AddField("name", name);
        }
        wwwForm.AddField("avatar", avatar);
        var respond = await apiController.Post<UpdateUserInfoRespond>(url, wwwForm, accessToken);
        Debug.Log($"%% code: {respond.code}");
        callback?.Invoke(respond);
    }
    public async Task GetUserInfo(string accessToken, Action<GetUserInfoRespond> callback = null)
    {
        var endpoint = "/profile/getUserInfo";
        var url = $"{host}{endpoint}";

        var respond = await apiController.Get<GetUserInfoRespond>(url,accessToken);
        callback?.Invoke(respond);
    }
    public async Task GetShopList(Action<ShopListRespond> callback = null){
        var endpoint = $"/shop/shopList";
        var url = $"{host}{endpoint}";


        var accessToken = AbstractSingleton<GameDataServices>.Instance.accessToken.Value;
        var respond = await apiController.Get<ShopListRespond>(url,accessToken);

        callback?.Invoke(respond);
    }
    public async Task GetItemList(string accessToken,Action<ItemListRespond> callback = null){
        var endpoint = $"/shop/itemList";
        var url = $"{host}{endpoint}";

        var respond = await apiController.Get<ItemListRespond>(url,accessToken);
        // A code of 0 is read as success here; the callback still receives the response in both
        // branches.
        if(respond.code == 0){
            Debug.Log("Get Item List Success");
        }
        else{
            Debug.Log("Get Item List Failed");
        }
        callback?.Invoke(respond);
    }
    public async Task BuyShopItem(string accessToken, string email,string id_item,string socketId ,Action<BuyShopItemDataRespond> callback = null){
        
        var endpoint = $"/shop/buyShopItem/";
        var url = $"{host}{endpoint}";

        var wwwForm = new WWWForm();
        wwwForm.AddField("email", email);
        wwwForm.AddField("id_item", id_item);
        wwwForm.AddField("socket_id", socketId);
        
        var respond = await apiController.Post<BuyShopItemDataRespond>(url,wwwForm,accessToken);

        callback?.Invoke(respond);
    }
    public async Task GetRanking(string accessToken = null, Action<RankingRespond> callback = null){
       
        // The ranking query is fixed to the weekly list with five entries, and accessToken may be
        // left null.
        var endpoint = "/game/getRankingList?date=weekly&limit=5";
        var url = $"{host}{endpoint}";

        var respond = await apiController.Get<RankingRespond>(url,accessToken);

        callback?.Invoke(respond);
    }
    public async Task GetMissionList(Action<MissionRespond> callback = null){
        // The email is escaped for the query string, and paging is fixed to the first ten missions.
        var endpoint = $"/mission/getMissionListShow?email={Uri.EscapeDataString(AbstractSingleton<GameDataServices>.Instance.userEmail.Value)}&page=1&limit=10";
        var url = $"{host}{endpoint}";

        // Both userEmail, which Uri.EscapeDataString rejects when null, and the token are read
        // from GameDataServices at call time, so they must be set before this method runs.
        var accessToken = AbstractSingleton<GameDataServices>.Instance.accessToken.Value;
        var respond = await apiController.Get<MissionRespond>(url,accessToken);

        callback?.Invoke(respond);
    }
    public async Task ClaimMission(string accessToken, string email, int type, string socketId, Action<ClaimMissionRespond> callback = null){
        var endpoint = $"/mission/claimMission";
        var url = $"{host}{endpoint}";

        var wwwForm = new WWWForm();
        wwwForm.AddField("email", email);
        wwwForm.AddField("type", type);
        wwwForm.AddField("socket_id", socketId);
        
        var respond = await apiController.Post<ClaimMissionRespond>(url,wwwForm,accessToken);

        callback?.Invoke(respond);
    }
    public async Task GetGameVersion(Action<CheckGameVersionRespond> callback = null){
        var endpoint = $"/config/getGameVersion";
        var url = $"{host}{endpoint}";

        var accessToken = AbstractSingleton<GameDataServices>.Instance.accessToken.Value;
        var respond = await apiController.Get<CheckGameVersionRespond>(url,accessToken);

        callback?.Invoke(respond);
    }
    public async Task GetNotification(string accessToken, Action<NotificationRespond> callback = null){
        var endpoint = $"/notification/getNotiFromCMS";
        var url = $"{host}{endpoint}";

        var respond = await apiController.Get<NotificationRespond>(url,accessToken);

        callback?.Invoke(respond);
    }
}
