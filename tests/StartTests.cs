using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void SignsInAsGuestAndOpensTheMainMenuWithItsMusic()
    {
        string dir = Play.Fresh();
        Assert.Equal("MainMenu", Game.Scene);
        Assert.True(PriledexSystem.IdentityManager.Instance.IsGuest);
        Assert.Equal("menu-music", MusicManager.instance.audioMusic.clip.name);
        Assert.True(MusicManager.instance.audioMusic.isPlaying);
        Assert.Equal(100, ResourcesManager.instance.Coins);
    }
}
