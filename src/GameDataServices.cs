/*
 * Holds the player's session and profile state as UniRx ReactiveProperty fields on one shared
 * singleton, reached through AbstractSingleton<GameDataServices>.Instance. Code elsewhere reads
 * .Value, as ApiService does for accessToken and userEmail, and other code can subscribe to be
 * told when a value changes. Every field starts at its type's default until something assigns it:
 * null for strings and the pool array, 0 for ints, false for bools and a zero vector for
 * coinSpawnPos.
 */
using UniRx;
using UnityEngine;

public class GameDataServices : AbstractSingleton<GameDataServices>
{

    /// <summary>
    /// ApiService escapes this value into the mission list query, so it must be non-null before
    /// GetMissionList runs.
    /// </summary>
    public ReactiveProperty<string> userEmail = new ReactiveProperty<string>();
    public ReactiveProperty<string> userWallet = new ReactiveProperty<string>();
    public ReactiveProperty<int> userCoin = new ReactiveProperty<int>();
    public ReactiveProperty<int> userSpendCount = new ReactiveProperty<int>();
    public ReactiveProperty<int> userQuakeCoin = new ReactiveProperty<int>();
    public ReactiveProperty<int> userPotion = new ReactiveProperty<int>();
    public ReactiveProperty<int> userTotalItem = new ReactiveProperty<int>();
    public ReactiveProperty<int> userDropCount = new ReactiveProperty<int>();
    public ReactiveProperty<int> userLevel = new ReactiveProperty<int>();
    public ReactiveProperty<string> userName = new ReactiveProperty<string>();
    public ReactiveProperty<string> userBirth = new ReactiveProperty<string>();
    public ReactiveProperty<string> userGender = new ReactiveProperty<string>();
    public ReactiveProperty<string> userPhone = new ReactiveProperty<string>();
    public ReactiveProperty<string> userAvatar = new ReactiveProperty<string>();
    public ReactiveProperty<int> timeInviteCode = new ReactiveProperty<int>();
    public ReactiveProperty<string> inviteCode = new ReactiveProperty<string>();
    public ReactiveProperty<string> refCode = new ReactiveProperty<string>();
    public ReactiveProperty<string> socketId = new ReactiveProperty<string>();
    public ReactiveProperty<int> exp = new ReactiveProperty<int>();
    public ReactiveProperty<int> nextLevelRequirement = new ReactiveProperty<int>();
    /// <summary>
    /// Read by ApiService's request methods that take no token argument; until it is set, those
    /// requests pass a null token to apiController.
    /// </summary>
    public ReactiveProperty<string> accessToken = new ReactiveProperty<string>();
    public ReactiveProperty<string> userID = new ReactiveProperty<string>();
    public ReactiveProperty<string> IdToken = new ReactiveProperty<string>();
    public ReactiveProperty<string> authCode = new ReactiveProperty<string>();
    public ReactiveProperty<int> coinId = new ReactiveProperty<int>();
    public ReactiveProperty<int> coinType = new ReactiveProperty<int>();
    public ReactiveProperty<Vector3> coinSpawnPos = new ReactiveProperty<Vector3>();
    public ReactiveProperty<Pool[]> tablePool = new ReactiveProperty<Pool[]>();
    public ReactiveProperty<bool> isNewPool = new ReactiveProperty<bool>();
    public ReactiveProperty<bool> isLoading = new ReactiveProperty<bool>();
}
