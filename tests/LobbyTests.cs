using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    private static string Text(string path) => Game.Get<TextMeshProUGUI>(path).text;

    private static bool Active(string path) => Program.Find(path).activeInHierarchy;

    private static GetUserInfoRespond ServerUser()
    {
        GetUserInfoRespond reply = null;
        ApiService.Instance.GetUserInfo(Game.Data.accessToken.Value, r => reply = r);
        Game.Until(() => reply != null, "the user info");
        return reply;
    }

    [Fact]
    public void SplashShowsPlayAfterTwoSecondsAndLoadsLoginThroughTheBar()
    {
        Game.Load("SplashScene");
        Assert.False(Active("EnableObject/playButton"));
        Game.Wait(2.1f);
        Assert.True(Active("EnableObject/playButton"));
        Game.Run("click EnableObject/playButton");
        Game.Wait(0.5f);
        Assert.InRange(Game.Get<Slider>("LoadingScript/loadingSlider").value, 0.3f, 0.8f);
        Assert.True(Active("LoadingScript/loadingScene"));
        Game.Until(() => Game.Scene == "LoginScene", "the login scene");
    }

    [Fact]
    public void MusicSurvivesScenesAndASecondCopyIsRemoved()
    {
        Game.Load("SplashScene");
        var music = AudioSceneManager.Instance;
        Game.Load("LoginScene");
        Game.Load("SplashScene");
        Assert.Single(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "Music");
        Assert.Same(music, AudioSceneManager.Instance);
        Assert.True(AudioSceneManager.Instance != null);
    }

    [Fact]
    public void BothLoginsOpenTheLobbyWithTheUsersData()
    {
        Game.Load("LoginScene");
        Game.Run("click LoginSceneController/loginButton");
        Game.Until(() => Game.Scene == "HomeScene", "the lobby");
        Game.Wait(0.1f);
        Assert.Equal("player@login.example", Game.Data.userEmail.Value);
        Assert.Equal(Game.Data.userCoin.Value.ToString(), Text("HomeController/userCoin"));
        Assert.Equal("0", Game.Get<Image>("HomeController/playerAvatar").sprite.name);
        Assert.Equal(SocketService.Instance.GetSocketID(), Game.Data.socketId.Value);

        string email = Game.Home();
        Assert.Equal(email, Game.Data.userEmail.Value);
        Assert.Equal(email.Split('@')[0], ServerUser().data.name);
        Assert.Equal("100", Text("HomeController/userCoin"));
        Assert.Equal("1", Text("HomeController/userLevel"));
        Assert.Equal(0f, Game.Get<Slider>("HomeController/userProgressLevel").value);
    }

    [Fact]
    public void ALoginTheServerRefusesStaysOnTheLoginScene()
    {
        Game.Load("LoginScene");
        Environment.SetEnvironmentVariable("GOOGLE_SIGNIN_EMAIL", "not-an-email");
        Game.Run("call LoginSceneController LoginGoogle");
        Game.Settle(1);
        Assert.Equal("LoginScene", Game.Scene);
    }

    [Fact]
    public void LobbyLabelsFollowTheData()
    {
        Game.Home();
        Game.Data.nextLevelRequirement.Value = 10;
        Game.Data.exp.Value = 5;
        Game.Data.userLevel.Value = 3;
        Game.Data.userCoin.Value = 555;
        Game.Wait(0.1f);
        Assert.Equal("555", Text("HomeController/userCoin"));
        Assert.Equal("555", Text("HomeController/userShopCoin"));
        Assert.Equal("3", Text("HomeController/userLevel"));
        Assert.Equal(0.5f, Game.Get<Slider>("HomeController/userProgressLevel").value);
    }

    [Fact]
    public void RankingShowsTopPlayersWithMedalsByPlace()
    {
        Game.Home();
        Game.Run("click HomeController/rankBtn");
        Game.Until(() => Program.Find("HomeController/rankPanel/RankingContent").transform.childCount > 0, "the ranking");
        var rows = Program.Find("HomeController/rankPanel/RankingContent").transform.Cast<Transform>().Select(t => t.GetComponent<RankPrefab>()).ToList();
        Assert.InRange(rows.Count, 1, 5);
        for (int i = 0; i < rows.Count; i++)
        {
            Assert.Equal("TOP " + (i + 1), rows[i].rankTop.text);
            Assert.Equal(rows[i].medalList[Math.Min(i, 2)], rows[i].topMedal.sprite);
            Assert.Equal(rows[i].textTopColor[Math.Min(i, 2)], rows[i].rankTop.color);
            Assert.True(int.Parse(rows[i].rankCoin.text) > 0);
        }
    }

    [Fact]
    public void NoticeShowsTheServersTextAndTheIntroOpensAndCloses()
    {
        Game.Home();
        Game.Run("click HomeController/notiBtn");
        Game.Wait(0.5f);
        Assert.False(Active("HomeController/contentPopUp"));
        Game.Wait(0.6f);
        Game.Until(() => Text("HomeController/contentPopUp/notiContent") != "", "the notice");
        Assert.Equal("Welcome to the coin pusher!", Text("HomeController/contentPopUp/notiContent"));
        Assert.True(Active("HomeController/contentPopUp"));

        Game.Run("click HomeController/introBtn");
        Game.Wait(1.1f);
        Assert.True(Active("HomeController/introContentPopUp"));
        Game.Run("call HomeController CloseIntro");
        Assert.False(Active("HomeController/introPanel") || Active("HomeController/introContentPopUp"));
    }

    [Fact]
    public void PotionShopSellsPacksWhenTheCoinsReach()
    {
        Game.Home();
        Game.Run("click HomeController/shopBtn");
        string content = "HomeController/shopPanel/potionShopList/shopPotionContent/";
        Game.Until(() => Program.Find(content.TrimEnd('/')).transform.childCount == 4, "the potion list");
        Assert.Equal(new[] { "", "X2", "X3", "X5" }, Program.Find(content.TrimEnd('/')).transform.Cast<Transform>().Select(t => t.GetComponent<PotionShopPrefab>().potionAmount.text));

        Game.Run($"click {content}PotionShopPrefab(Clone)[0]/buyPotionBtn");
        Assert.Equal(50, Game.Data.userCoin.Value);
        Assert.Equal(6, Game.Data.userPotion.Value);
        Game.Data.userPotion.Value = 0;
        Game.Until(() => Game.Data.userPotion.Value == 6, "the server's push to the player's socket");
        Game.Until(() => Active("HomeController/shopPanel/success_PopUp"), "the purchase's answer");
        Assert.Equal((50, 6), (ServerUser().data.coin, ServerUser().data.potion));

        Game.Run($"click {content}PotionShopPrefab(Clone)[3]/buyPotionBtn");
        Assert.True(Active("HomeController/shopPanel/warning_PopUp"));
        Assert.Equal("You don't have enough coin to buy!", Text("HomeController/shopPanel/contentPopUp"));
        Assert.Equal(50, Game.Data.userCoin.Value);
        Assert.Equal(50, ServerUser().data.coin);
    }

    [Fact]
    public void ItemTabListsTheServersItemsAndThePotionTabSwitchesBack()
    {
        Game.Home();
        Game.Run("click HomeController/shopBtn");
        Game.Run("click HomeController/itemShopBtn");
        var items = Program.Find("HomeController/shopPanel/itemShopList/shopItemContent").transform;
        Game.Until(() => items.childCount == 3, "the item list");
        Assert.Equal("Gold bar", items.GetChild(0).GetComponent<ItemShopPrefab>().itemName.text);
        Assert.Equal("5", items.GetChild(0).GetComponent<ItemShopPrefab>().itemPrice.text);
        Assert.True(Active("HomeController/shopPanel/itemShopList") && !Active("HomeController/shopPanel/potionShopList"));

        Game.Run("click HomeController/potionShopBtn");
        Assert.True(Active("HomeController/shopPanel/potionShopList") && !Active("HomeController/shopPanel/itemShopList"));
        Assert.Equal("potionBtnOn", Game.Get<Image>("HomeController/potionBtnSprite").sprite.name);
        Assert.Equal("itemBtnOff", Game.Get<Image>("HomeController/itemBtnSprite").sprite.name);
    }

    /// <summary>A new player who has pushed one coin, in front of the mission list.</summary>
    private static Transform FinishedMission()
    {
        Game.Table();
        Game.Run("touch 3 4");
        Game.Until(() => Game.Data.userCoin.Value == 99, "the pushed coin");
        Game.Run("click GameplayViewContainer/UIView/backToHomeButton");
        Game.Until(() => Game.Scene == "HomeScene", "the lobby");
        Game.Wait(0.1f);
        Game.Run("click HomeController/missionBtn");
        var rows = Program.Find("HomeController/missionPanel/missionContent").transform;
        Game.Until(() => rows.childCount == 3, "the missions");
        return rows;
    }

    [Fact]
    public void AFinishedMissionIsClaimedOnceAndAnUnfinishedOneStaysGrey()
    {
        var rows = FinishedMission();
        var pushed = rows.GetChild(0).GetComponent<MissionPrefab>();
        Assert.Equal(1f, pushed.missionSlider.value);
        Assert.False(pushed.disableMissionBG.activeSelf);
        Assert.True(rows.GetChild(1).GetComponent<MissionPrefab>().disableMissionBG.activeSelf);

        Game.Run("click HomeController/missionPanel/missionContent/MissionPrefab(Clone)[0]/claimMissionBtn");
        Game.Until(() => pushed.disableMissionBG.activeSelf, "the claim");
        Assert.True(Active("HomeController/missionPanel/success_PopUp"));
        Game.Run("click HomeController/missionPanel/missionContent/MissionPrefab(Clone)[0]/claimMissionBtn");
        Game.Wait(0.5f);
        Assert.Equal(119, ServerUser().data.coin);
        Assert.Equal(119, Game.Data.userCoin.Value);
    }

    [Fact]
    public void AClaimTheServerRefusesTakesTheRewardBack()
    {
        var row = FinishedMission().GetChild(0).GetComponent<MissionPrefab>();
        ApiService.Instance.ClaimMission(Game.Data.accessToken.Value, Game.Data.userEmail.Value, 1, Game.Data.socketId.Value);
        Game.Until(() => Game.Data.userCoin.Value == 119, "the claim made elsewhere");
        Game.Run("click HomeController/missionPanel/missionContent/MissionPrefab(Clone)[0]/claimMissionBtn");
        Game.Settle(0.5);
        Assert.Equal(119, Game.Data.userCoin.Value);
        Assert.False(row.disableMissionBG.activeSelf);
    }

    [Fact]
    public void ProfileShowsTheUserAndRenames()
    {
        string other = Game.Home().Split('@')[0];
        Game.Home();
        Game.Run("click HomeController/profileBtn");
        Game.Wait(0.1f);
        Assert.Equal(Game.Data.userName.Value, Text("HomeController/profileScreen/userName"));
        Assert.Equal("100", Text("HomeController/profileScreen/userCoin"));
        Assert.Equal("0", Game.Get<Image>("HomeController/profileScreen/profileAvatar").sprite.name);

        Game.Run("click HomeController/profileScreen/YesEditNameBtn");
        Assert.Equal("Error: UserName cannot be empty", Text("HomeController/profileScreen/errorMessage"));
        Game.Run("set HomeController/profileScreen/inputFieldName " + other);
        Game.Run("click HomeController/profileScreen/YesEditNameBtn");
        Game.Until(() => Text("HomeController/profileScreen/errorMessage").StartsWith("Error: Username"), "the refusal");
        Assert.Equal("Error: Username is already exist", Text("HomeController/profileScreen/errorMessage"));

        string name = "Neo" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Game.Run("set HomeController/profileScreen/inputFieldName " + name);
        Game.Run("click HomeController/profileScreen/YesEditNameBtn");
        Game.Until(() => Text("HomeController/profileScreen/userName") == name, "the new name");
        Assert.Equal(name, ServerUser().data.name);
    }

    [Fact]
    public void APickedAvatarIsSavedAndShownInBothImages()
    {
        Game.Home();
        string name = Game.Data.userName.Value;
        Game.Run("click HomeController/profileBtn");
        Game.Wait(0.1f);
        Game.Run("click HomeController/profileScreen/editAvatarBtn");
        Game.Wait(0.1f);
        Game.Run("click HomeController/profileScreen/EditAvatarPopUp/avaContent/AvatarPrefab(Clone)[2]/avatarItemButton");
        Assert.True(Active("HomeController/profileScreen/EditAvatarPopUp/avaContent/AvatarPrefab(Clone)[2]/BorderImage"));
        Game.Run("click HomeController/profileScreen/EditAvatarPopUp/confirmBtn");
        Game.Until(() => Game.Data.userAvatar.Value == "2", "the avatar");
        Assert.Equal("2", Game.Get<Image>("HomeController/profileScreen/profileAvatar").sprite.name);
        Assert.Equal("2", Game.Get<Image>("HomeController/playerAvatar").sprite.name);
        Assert.Equal(("2", name), (ServerUser().data.avatar, ServerUser().data.name));
    }

    [Fact]
    public void SettingsAreSavedAndANewPanelLoadsThem()
    {
        Game.Home();
        Game.Run("click HomeController/settingBtn");
        Game.Wait(0.1f);
        Game.Run("set HomeController/settingPanel/musicSlider 0.3");
        Game.Run("set HomeController/settingPanel/soundSlider 0.5");
        Game.Run("set HomeController/settingPanel/soundSlider 0");
        Game.Run("set HomeController/settingPanel/vibrate_Toggle true");
        Game.Run("set HomeController/settingPanel/noti_Toggle false");
        Assert.Equal(0.3f, AudioSceneManager.Instance.music.volume);
        Assert.Equal("onMusic_Switch", Game.Get<Image>("HomeController/settingPanel/music_handler").sprite.name);
        Assert.False(Game.Get<Image>("HomeController/settingPanel/sound_On").enabled);
        Assert.Equal("vibrate_On", Game.Get<Image>("HomeController/settingPanel/vibrate_Toggle_image").sprite.name);
        Game.Run("click HomeController/settingPanel/saveButton");
        Assert.True(Active("HomeController/settingPanel/messageNotiPopUpPrefab"));
        Game.Wait(1.6f);
        Assert.False(Active("HomeController/settingPanel/messageNotiPopUpPrefab"));

        Game.Play();
        Game.Run("click GameplayViewContainer/UIView/settingButton");
        Game.Wait(0.1f);
        Assert.Equal(0.3f, Game.Get<Slider>("GameplayViewContainer/settingPanel/musicSlider").value);
        Assert.True(Game.Get<Toggle>("GameplayViewContainer/settingPanel/vibrate_Toggle").isOn);
        Assert.False(Game.Get<Toggle>("GameplayViewContainer/settingPanel/noti_Toggle").isOn);
    }

    [Fact]
    public void TheSoundToggleMutesAndLocksBothSources()
    {
        Game.Load("SplashScene");
        Game.Load("LoginScene");
        Game.Run("set SettingController/soundBtn true");
        Game.Run("set SettingController/soundSlider 0.6");
        Assert.Equal(0.6f, AudioSceneManager.Instance.music.volume);
        Assert.Equal("soundOnImage", Game.Get<Image>("SettingController/soundCurrentImage").sprite.name);
        Game.Run("set SettingController/soundBtn false");
        Assert.True(AudioSceneManager.Instance.sound.mute && AudioSceneManager.Instance.music.mute);
        Assert.False(Game.Get<Slider>("SettingController/musicSlider").enabled);
        Game.Run("set SettingController/shakeBtn true");
        Assert.Equal("shakeOn", Game.Get<Image>("SettingController/currentShakeImage").sprite.name);
        Game.Run("set SettingController/soundBtn true");
    }

    [Fact]
    public void PopupsAndMenusOpenAndClose()
    {
        Game.Home();
        Game.Run("click MenuManagement/profileButton");
        Assert.True(Active("HomeController/profileScreen"));
        Game.Run("click MenuManagement/closeProfile");
        Assert.False(Active("HomeController/profileScreen"));

        Game.Run("call HomeController PopUpLogout");
        Game.Wait(0.1f);
        Game.Run("click HomeController/logoutPopUp/closeNotiBtn");
        Assert.False(Active("HomeController/logoutPopUp/messagePanel"));

        Game.Run("click HomeController/rankBtn");
        Game.Run("click HomeController/shopBtn");
        Game.Run("call HomeController OnClickOutSide");
        Assert.False(Active("HomeController/rankPanel"));
        Assert.True(Active("HomeController/shopPanel"));
        Game.Run("click HomeController/missionBtn");
        Game.Run("call HomeController OnCloseButtonClick");
        Assert.False(Active("HomeController/shopPanel") || Active("HomeController/missionPanel"));
    }

    [Fact]
    public void LogoutAsksThenReturnsToLoginAndLoginWorksAgain()
    {
        Game.Home();
        Game.Run("click HomeController/profileBtn");
        Game.Run("click HomeController/profileScreen/logoutBtn");
        Assert.True(Active("HomeController/logoutPopUp"));
        Game.Run("click HomeController/logoutPopUp/YesBtn");
        Game.Until(() => Game.Scene == "LoginScene", "the login scene");
        Assert.Null(Google.GoogleSignIn.DefaultInstance.CurrentUser);
        Assert.Single(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "SocketIO");
        Game.Wait(0.1f);
        Game.Run("call LoginSceneController LoginGoogle");
        Game.Until(() => Game.Scene == "HomeScene", "the lobby");
    }

    [Fact]
    public void LibraryPiecesFormatInputAndReportTheSelection()
    {
        Game.Load("LoginScene");
        Game.Run("type PhoneInput 5551234567");
        Assert.Equal("(555) 123-4567", Game.Get<TMP_InputField>("PhoneInput").text);
        Game.Run("type DigitInput 12a3");
        Assert.Equal("123", Game.Get<TMP_InputField>("DigitInput").text);
        Game.Run("call DropdownSample OnButtonClick");
        Assert.Equal("Error: Please make a selection", Text("DropdownSample/text"));
        Game.Run("set DropdownSample/dropdownWithPlaceholder 2");
        Game.Run("call DropdownSample OnButtonClick");
        Assert.Equal("Selected values:\n0 - 2", Text("DropdownSample/text"));
        Assert.Equal(new Vector3(1.5f, 2f, 3f), Util.Instance.StringToVector3("1.5,2,3"));
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(new Vector3(-1.5f, 2f, 3f), Util.Instance.StringToVector3("-1.5,2,3"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void UserInfoAndGameVersionAnswerWithTheServersData()
    {
        string email = Game.Home();
        Assert.Equal(email, ServerUser().data.email);
        CheckGameVersionRespond version = null;
        ApiService.Instance.GetGameVersion(r => version = r);
        Game.Until(() => version != null, "the version");
        Assert.Equal((0, "1.0.0"), (version.code, version.data.version));
    }
}
