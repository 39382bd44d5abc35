using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using Firebase.Auth;
using UnityEngine.Android;
using Firebase;

/// <summary>
/// Signs in through ApiService and moves to the home scene only when the reply code is 0.
/// </summary>
public class LoginSceneController : MonoBehaviour
{
    [SerializeField]
    private Button loginButton;

    [SerializeField] 
    private Text username;

    public void LoginGoogle()
    {
    }
    
    public async void doLogin()
    {
        await ApiService.Instance.Login("player@login.example", null, result =>
        {
            if (result.code == 0)
            {
                print("POPO DAta here" + result.data.user.coin);
                // Coins must be stored before the scene change, since home screens read userCoin
                // when they start.
                AbstractSingleton<GameDataServices>.Instance.userCoin.Value = result.data.user.coin;
                SceneManager.LoadScene("HomeScene");
            }
            else
            {
                print("This shit die");
            }
        });

    }
}
