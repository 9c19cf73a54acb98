using UnityEngine;
using Xunit;

public class MenuTests {
	const string Music = "sound back";

	static bool SoundEnabled() => GameObject.Find("sound").GetComponent<Animator>().GetBool("soundEnabled");

	[Fact]
	public void OpeningTheMenuSavesSoundOnAtFirstAndFollowsTheSavedSettingLater() {
		var first = new Play().Type();
		Assert.Contains("android vn.com.os.eblib.EBManager.getInstance().init(com.unity3d.player.UnityPlayer.currentActivity)", first);
		Assert.Contains(Music, first);
		Assert.Equal("true", PlayerPrefs.GetString("soundEnabled"));

		Assert.DoesNotContain(Music, new Play(prefs: "soundEnabled\tfalse").Type());
		Assert.False(SoundEnabled());
		Assert.Contains(Music, new Play(prefs: "soundEnabled\ttrue").Type());
		Assert.True(SoundEnabled());
	}

	[Fact]
	public void TappingSoundTurnsItOffAndOn() {
		var play = new Play();
		play.Type();
		Assert.Contains("stop back", play.Type("tap sound"));
		Assert.Equal("false", PlayerPrefs.GetString("soundEnabled"));
		Assert.Equal("sound_off", GameObject.Find("sound").GetComponent<SpriteRenderer>().sprite.name);

		Assert.Contains(Music, play.Type("tap sound"));
		Assert.Equal("true", PlayerPrefs.GetString("soundEnabled"));
		Assert.Equal("sound_on", GameObject.Find("sound").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void StartHidesTheBannerAndPlaysTheGame() {
		var play = new Play();
		Assert.Contains("ads HideBanner\nscene GameScreen", play.Type("tap start"));
		Assert.Equal("GameScreen", Player.scene);
		Assert.Contains("sound move", play.Type("wait 1.1"));
	}

	[Fact]
	public void MoreGamesOpensTheStorePage() {
		Assert.Contains("url https://play.google.com/store/apps/developer?id=OS+Game\nopen url", new Play().Type("tap SMore"));
	}

	[Fact]
	public void ExitAndEscapeQuit() {
		Assert.Contains("quit", new Play().Type("tap exit"));
		Assert.True(Player.quit);
		var play = new Play();
		play.Type();
		Assert.Equal("stop back\nquit\n", play.Type("escape"));
	}

	[Fact]
	public void BigOneStartsThroughTheAndroidBridge() {
		Assert.Contains("android com.unity3d.player.UnityPlayer.currentActivity.startBigOne()", new Play().Type("tap bigone"));
	}

	[Fact]
	public void EncryptManagerDecodesTheScriptsStringsAndEncodesBack() {
		var crypt = EncryptManager.getInstance();
		Assert.Equal("GameScreen", crypt.decode("DxMCFDgMOhcKHw=="));
		Assert.Equal("DxMCFDgMOhcKHw==", crypt.encode("GameScreen"));
		Assert.Equal("any text, longer than its key", crypt.decode(crypt.encode("any text, longer than its key")));
	}
}
