using Xunit;

public class JobTests
{
    [Fact]
    public void LoginOpensTheLobbyWithTheUsersCoins()
    {
        Game.Home();
        Assert.Equal("100", Game.Get<TMPro.TextMeshProUGUI>("HomeController/userCoin").text);
    }
}
