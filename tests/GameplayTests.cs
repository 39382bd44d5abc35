using System;
using System.Linq;
using System.Threading;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests
{
    private const string UI = "GameplayViewContainer/UIView/";
    private const string Holder = UI + "coinHolder";

    private static CoinComponent[] Coins() =>
        Program.Find(Holder).transform.Cast<Transform>().Select(t => t.GetComponent<CoinComponent>()).ToArray();

    private static CoinComponent Coin(int id) => Coins().FirstOrDefault(c => c.coinId == id);

    private static string Text(string path) => Game.Get<TextMeshProUGUI>(path).text;

    private static Vector3[] Velocities() => Coins().Select(c => c.GetComponent<Rigidbody>().velocity).ToArray();

    private static void Push(int x, int y, int id)
    {
        Game.Run($"touch {x} {y}");
        Game.Until(() => Coin(id) != null, "coin " + id);
    }

    [Fact]
    public void PlayOpensTheSavedTableAndTheHud()
    {
        Game.Table();
        var coins = Coins();
        Assert.Equal(Enumerable.Range(1, 10), coins.Select(c => c.coinId));
        Assert.Equal(new Vector3(1.5f, 1f, 2f), coins[0].transform.position);
        Assert.Equal(new Vector3(0.5f, 1f, 3f), coins[4].transform.position);
        Assert.Equal(("100", "5", "1"), (Text(UI + "coinText"), Text(UI + "potionText"), Text(UI + "levelText")));
        Assert.Equal(1f, Game.Get<Image>(UI + "coinQuakeBarFill").fillAmount);
    }

    [Fact]
    public void PlayWithoutNetworkShowsTheConnectPopup()
    {
        Game.Home();
        try
        {
            Game.Run("network off");
            Game.Run("click HomeController/playBtn");
            Assert.True(Program.Find("HomeController/connectPopUp").activeSelf);
            Game.Settle(0.5);
            Assert.Equal(("HomeScene", false), (Game.Scene, Game.Data.isLoading.Value));
        }
        finally
        {
            Game.Run("network on");
        }
        Game.Play();
    }

    [Fact]
    public void TouchDropsACoinThereButATouchOnAButtonDoesNot()
    {
        Game.Table();
        Game.Run("touch 3 4 ui");
        Game.Settle(0.5);
        Assert.Equal(10, Coins().Length);
        Assert.Equal(100, Game.Data.userCoin.Value);
        Push(3, 4, 11);
        Assert.Equal(new Vector3(3f, 4f, 0f), Coin(11).transform.position);
        Assert.Equal(11, Coins().Length);
        Assert.Equal("99", Text(UI + "coinText"));
    }

    [Fact]
    public void ACoinFallingInFrontPaysAndOneFallingOffTheSideDoesNot()
    {
        Game.Table();
        Game.Run("trigger FallSuccessView " + Holder + "/Coin(Clone)");
        Assert.Equal(1, Game.Data.exp.Value);
        Game.Until(() => Text(UI + "coinText") == "101", "the pay");
        Assert.Null(Coin(1));
        Game.Run("trigger FallFailView " + Holder + "/Coin(Clone)");
        Game.Settle(0.5);
        Assert.Null(Coin(2));
        Assert.Equal(8, Coins().Length);
        Assert.Equal((1, 101), (Game.Data.exp.Value, Game.Data.userCoin.Value));
    }

    [Fact]
    public void TenCoinsInFrontLevelUp()
    {
        Game.Table();
        for (int i = 0; i < 10; i++) Game.Run($"trigger FallSuccessView {Holder}/Coin(Clone)[{i}]");
        Assert.True(Game.Exists("VFXLevelUp(Clone)"));
        Assert.Equal((2, 0, 60), (Game.Data.userLevel.Value, Game.Data.exp.Value, Game.Data.nextLevelRequirement.Value));
        Game.Until(() => Text(UI + "levelText") == "2" && Game.Data.userCoin.Value == 110, "the server's count");
        Assert.Empty(Coins());
    }

    [Fact]
    public void CoinQuakeAndPotionQuakePushTheCoinsForward()
    {
        Game.Table();
        Game.Run("click " + UI + "coinQuakeButton");
        Game.Until(() => Velocities().All(v => v.z < 0), "the quake");
        Game.Until(() => Game.Get<Image>(UI + "coinQuakeBarFill").fillAmount == 0f, "the bar");
        var before = Velocities();
        Game.Run("click " + UI + "coinQuakeButton");
        Game.Settle(0.5);
        Assert.Equal(before, Velocities());
        Game.Run("click " + UI + "potionQuakeButton");
        Game.Until(() => Text(UI + "potionText") == "1" && Velocities().Zip(before).All(p => p.First.z < p.Second.z), "the potion quake");
        Game.Run("click " + UI + "giantCoinButton");
        Game.Settle(0.5);
        Assert.Equal(10, Coins().Length);
        Assert.Equal("1", Text(UI + "potionText"));
    }

    [Fact]
    public void PirateWallStandsForTenSeconds()
    {
        Game.Table();
        var view = GameplayViewContainer.Instance.tableObjectView;
        var walls = new[] { view.pirateWallLeft, view.pirateWallLeft2, view.pirateWallRight, view.pirateWallRight2 };
        Game.Run("click " + UI + "pirateWallButton");
        Game.Until(() => Program.Find("GameplayViewContainer/TableObjectView/pirateWall").activeSelf, "the wall");
        Assert.All(walls, w => Assert.True(w.enabled));
        Game.Wait(10.5f);
        Assert.False(view.pirateWall.activeSelf);
        Assert.All(walls, w => Assert.False(w.enabled));
    }

    [Fact]
    public void GiantCoinLandsAndThrowsTheCoinsUp()
    {
        Game.Table();
        Game.Run("click " + UI + "giantCoinButton");
        Game.Until(() => Game.Exists(Holder + "/GiantCoin(Clone)"), "the giant coin");
        Game.Run("hit " + Holder + "/GiantCoin(Clone)");
        Game.Wait(0.1f);
        Assert.False(Game.Exists(Holder + "/GiantCoin(Clone)"));
        Assert.Equal(10, Coins().Length);
        Assert.All(Velocities(), v => Assert.True(v.y > 0));
    }

    [Fact]
    public void HudFollowsTheServersPushesButUIManagerKeepsItsStartValues()
    {
        Game.Table();
        for (int id = 101; id <= 110; id++) Game.Run($"call SocketIO EmitDropCoin {id} true");
        Game.Until(() => Text(UI + "levelText") == "2" && Text(UI + "coinText") == "110", "the pushes");
        Assert.Equal(0, Game.Data.exp.Value);
        Assert.Equal(("100", "1"), (Text("UIManager/totalCoin"), Text("UIManager/level")));
    }

    [Fact]
    public void BackToHomeKeepsTheTableForTheNextPlay()
    {
        Game.Table();
        Push(3, 4, 11);
        Game.Run("trigger FallSuccessView " + Holder + "/Coin(Clone)");
        Game.Until(() => Game.Data.userCoin.Value == 100, "the pay");
        Game.Run("click " + UI + "backToHomeButton");
        Game.Until(() => Game.Scene == "HomeScene", "the lobby");
        Game.Play();
        Assert.Null(Coin(1));
        Assert.Equal(new Vector3(3f, 4f, 0f), Coin(11).transform.position);
        Assert.Equal(10, Coins().Length);
    }

    [Fact]
    public void ScreensThatAreLeftStopWritingTheirLabels()
    {
        Game.Home();
        Game.Run("click HomeController/profileBtn");
        Game.Wait(0.1f);
        var labels = new[] { "HomeController/userCoin", "HomeController/profileScreen/userCoin" }.Select(Game.Get<TextMeshProUGUI>).ToList();
        Game.Play();
        labels.Add(Game.Get<TextMeshProUGUI>(UI + "coinText"));
        Game.Run("click " + UI + "backToHomeButton");
        Game.Until(() => Game.Scene == "HomeScene", "the lobby");
        Game.Play();
        Push(3, 4, 11);
        Game.Until(() => Text(UI + "coinText") == "99", "the spent coin");
        Assert.All(labels, label => Assert.Equal("100", label.text));
    }

    [Fact]
    public void LosingFocusAndQuittingSaveTheTable()
    {
        string email = Game.Home();
        Game.Play();
        Push(3, 4, 11);
        Game.Run("focus false");
        Game.Home(email);
        Game.Play();
        Assert.Equal(new Vector3(3f, 4f, 0f), Coin(11).transform.position);
        Push(6, 7, 12);
        PlayerLoop.Broadcast("OnApplicationQuit");
        Game.Home(email);
        Game.Play();
        Assert.Equal(new Vector3(6f, 7f, 0f), Coin(12).transform.position);
    }

    [Fact]
    public void PusherMovesBackAndForthAndTheSpineIdles()
    {
        Game.Table();
        var pusher = Game.Get<Rigidbody>("Pusher");
        var z = Enumerable.Range(0, 900).Select(_ => { Game.Wait(0.05f); return pusher.position.z; }).ToArray();
        Assert.All(z.Zip(z.Skip(1)), p => Assert.NotEqual(p.First, p.Second));
        Assert.All(z, v => Assert.InRange(v, 6f, 8f));
        Assert.True(z.Min() < 6.1f && z.Skip(z.ToList().IndexOf(z.Min())).Max() > 7.9f);
        var track = Game.Get<SkeletonGraphic>("SpineAnimations/UISkeletonAnimation").AnimationState.tracks[0];
        Assert.Equal(("idle", true), (track.animationName, track.loop));
    }
}
