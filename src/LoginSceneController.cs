/*
 * Signs the player in, either through Google Sign-In or with a fixed email, by way of ApiService.
 * On a successful response it copies the returned user fields and access token into the shared
 * GameDataServices instance. It then authenticates the socket with that token, stores the socket
 * id and loads HomeScene.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using Firebase.Auth;
using UnityEngine.Android;
using Firebase;
using Google;

public class LoginSceneController : MonoBehaviour
{
    [SerializeField]
    private Button loginButton;

    [SerializeField] 
    private Text username;

    public async void LoginGoogle()
    {
        // The Google account's email and ID token go to the server login, which reports back
        // through OnLogin.
        GoogleSignInUser user = await GoogleSignIn.DefaultInstance.SignIn();
        await ApiService.Instance.Login(user.Email, user.IdToken, OnLogin);
    }
    
    public async void doLogin()
    {
        await ApiService.Instance.Login("player@login.example", null, OnLogin);

    }

    private void OnLogin(LoginRespond result)
    {
        // A code of 0 means success; any other code only prints a message, and the player stays on
        // this scene.
        if (result.code == 0)
        {
            print("POPO DAta here" + result.data.user.coin);
            GameDataServices gameData = AbstractSingleton<GameDataServices>.Instance;
            gameData.userCoin.Value = result.data.user.coin;
            gameData.accessToken.Value = result.data.accessToken;
            gameData.userEmail.Value = result.data.user.email;
            gameData.userName.Value = result.data.user.name;
            gameData.userAvatar.Value = result.data.user.avatar;
            gameData.userLevel.Value = result.data.user.level;
            gameData.exp.Value = result.data.user.exp;
            gameData.nextLevelRequirement.Value = result.data.user.nextLevelRequirement;
            gameData.userPotion.Value = result.data.user.potion;
            // The socket is authenticated with the access token just stored, and HomeScene loads
            // only after the data and socket id are set.
            SocketService.Instance.EmitAuth(result.data.accessToken);
            gameData.socketId.Value = SocketService.Instance.GetSocketID();
            SceneManager.LoadScene("HomeScene");
        }
        else
        {
            print("This shit die");
        }
    }
}
