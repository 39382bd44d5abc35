/*
 * Connects the game to a Socket.IO server. A single persistent instance registers handlers for
 * server events in Start. Each handler deserializes the event payload and then either writes the
 * values into the shared GameDataServices fields or calls a gameplay controller. Outgoing requests
 * go through the Emit methods, which wrap their arguments in a JSONObject and send them on the
 * SocketIOComponent attached to the same GameObject. The LoadGame reply fills in the user data and
 * then switches to GameplayScene.
 */
using SocketIO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public class SocketService : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance; any later duplicate leaves it unchanged.
    /// </summary>
    public static SocketService Instance { get; private set; }


    void Awake()
    {
        // A second SocketService, for example one placed in a scene that loads later, finds
        // Instance already set, so it removes its own component and the first instance stays in
        // charge.
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }
        // Keeps the GameObject, and with it the SocketIOComponent, alive across scene loads such
        // as the switch to GameplayScene in OnLoadGame.
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    void OnEnable()
    {
        Debug.Log("dev OnEnable ");
    }

    void OnDestroy()
    {
        Debug.Log("dev OnDestroy");
    }
    readonly string serverUri = "wss://server.example/socket.io/?EIO=4&transport=websocket";
    readonly string serverTestnetUri = "wss://api-testnet.example/socket.io/?EIO=4&transport=websocket";
    readonly string localUri = "ws://192.168.0.176:8000/socket.io/?EIO=4&transport=websocket";
    private SocketIOComponent socket;
    /// <summary>
    /// Read once when the component is created, so every handler writes into that same data object.
    /// </summary>
    GameDataServices gameData = GameDataServices.Instance;
    void Start()
    {
        // The SocketIOComponent must be on this same GameObject. Every Emit, GetSocketID,
        // CloseSocket and ConnectSocket call uses this field, so none of them can run before Start
        // has assigned it.
        socket = gameObject.GetComponent<SocketIOComponent>();

        socket.On("LoadGame", OnLoadGame);
        socket.On("CoinChanged", OnCoinChanged);
        socket.On("FallItem", OnFallItem);
        socket.On("UseItem", OnUseItem);
        socket.On("LevelUp", OnLevelUp);
        socket.On("ShowPopup", (result) =>
        {
            Debug.Log("[SocketIO] ShowPopUp: " + result);
            JsonUtility.FromJson<ShowPopupRespond>(result.data.ToString());
        });
    }

    void OnLoadGame(SocketIOEvent result)
    {
        if (result == null) return;

        Debug.Log("[SocketIO] LoadGame: " + result);
        // This handler uses Newtonsoft, while the other handlers use JsonUtility, which fills only
        // the serializable fields of the respond class and leaves absent ones at their default
        // values.
        LoadGameRespond userData = JsonConvert.DeserializeObject<LoadGameRespond>(result.data.ToString());
        gameData.userEmail.Value = userData.email;
        gameData.userSpendCount.Value = userData.spendCount;

        gameData.userQuakeCoin.Value = userData.quakeCoin;
        gameData.userTotalItem.Value = userData.totalItem;
        gameData.userDropCount.Value = userData.dropCount;
        gameData.tablePool.Value = userData.pool;
        gameData.isNewPool.Value = userData.isNewPool;

        // Loading is cleared before the scene change, so GameplayScene starts with isLoading
        // already false.
        gameData.isLoading.Value = false;
        SceneManager.LoadScene("GameplayScene");
    }

    void OnCoinChanged(SocketIOEvent result)
    {
        Debug.Log("[SocketIO] CoinChanged: " + result);
        CoinChangedRespond coinData = JsonUtility.FromJson<CoinChangedRespond>(result.data.ToString());
        gameData.userCoin.Value = coinData.coin;
        gameData.userQuakeCoin.Value = coinData.quake;
        gameData.userPotion.Value = coinData.potion;
    }

    void OnFallItem(SocketIOEvent result)
    {
        Debug.Log("[SocketIO] FallItem: " + result);
        FallItemRespond fallItemData = JsonUtility.FromJson<FallItemRespond>(result.data.ToString());
        // The coin id and type are stored in shared data before spawning. The spawn position is
        // whatever coinSpawnPos holds at that moment.
        gameData.coinId.Value = fallItemData.id;
        gameData.coinType.Value = fallItemData.type;
        GameplayControllerContainer.Instance.tapAreaController.SpawnCoin(gameData.coinSpawnPos.Value);
    }

    void OnUseItem(SocketIOEvent result)
    {
        Debug.Log("[SocketIO] UseItem: " + result);
        UseItemRespond useItemData = JsonUtility.FromJson<UseItemRespond>(result.data.ToString());

        // The checks run in priority order and only the first match acts. For example, a payload
        // with wallcoin true and quake 3 starts PirateWall only, and one with quake 0 and
        // quakeLevelUsePotion 2 calls CoinQuake(2).
        if (useItemData.wallcoin)
        {
            // PirateWall is an enumerator, so it is started as a coroutine on the skill controller
            // itself.
            GameplayControllerContainer.Instance.skillController.StartCoroutine(GameplayControllerContainer.Instance.skillController.PirateWall());
            return;
        }

        if (useItemData.quake > 0)
        {
            GameplayControllerContainer.Instance.skillController.CoinQuake(useItemData.quake);
            return;
        }

        if (useItemData.quakeLevelUsePotion > 0)
        {
            GameplayControllerContainer.Instance.skillController.CoinQuake(useItemData.quakeLevelUsePotion);
            return;
        }
    }

    void OnLevelUp(SocketIOEvent result)
    {
        Debug.Log("[SocketIO] LevelUp: " + result);
        LevelUpRespond levelUpData = JsonUtility.FromJson<LevelUpRespond>(result.data.ToString());
        gameData.userLevel.Value = levelUpData.level;
    }

    public void EmitAuth(string token)
    {
        JSONObject json = new JSONObject();
        json.AddField("token", token);
        Debug.Log("[SocketIO] auth");
        socket.Emit("auth", json);
    }

    public void EmitLoadGame()
    {
        Debug.Log("[SocketIO] LoadGame ");
        socket.Emit("LoadGame");
    }

    public void EmitPushCoin()
    {
        Debug.Log("[SocketIO] PushCoin");
        socket.Emit("PushCoin");
    }

    public void EmitDropCoin(int id, bool inFront)
    {
        JSONObject json = new JSONObject();
        // The id and inFront flag are sent as given, with no check here on whether the id belongs
        // to a known coin.
        json.AddField("id", id);
        json.AddField("inFront", inFront);
        Debug.Log("[SocketIO] DropCoin " + json);
        socket.Emit("DropCoin", json);
    }

    public void EmitUseItem(string itemType)
    {
        JSONObject json = new JSONObject();
        json.AddField("type", itemType);
        Debug.Log("[SocketIO] UseItem " + json);
        socket.Emit("UseItem", json);
    }

    public void EmitSaveCoin(int id, string coinPos, string coinRotate)
    {
        Debug.Log(string.Format("Save coin: {0} ---- {1} ---- {2}", id, coinPos, coinRotate));
        JSONObject json = new JSONObject();
        json.AddField("id", id);
        // The position and rotation strings are forwarded unchanged under the keys attr and
        // rotate; any formatting is left to the caller.
        json.AddField("attr", coinPos);
        json.AddField("rotate", coinRotate);
        Debug.Log("[SocketIO] SaveCoin " + json);
        socket.Emit("SaveCoin", json);
    }

    public void EmitSaveGame()
    {
        Debug.Log("[SocketIO] SaveGame");
        socket.Emit("SaveGame");
    }

    public string GetSocketID()
    {
        Debug.Log("[SocketIO] SocketID: " + socket.sid);
        return socket.sid;
    }

    public void CloseSocket()
    {
        Debug.Log("[SocketIO] CloseSocket");
        socket.Close();
    }

    public void ConnectSocket()
    {
        Debug.Log("[SocketIO] ConnectSocket");
        socket.Connect();
    }
}
