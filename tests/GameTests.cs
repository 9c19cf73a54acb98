using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	const int I = 1, O = 11;
	const float Row = 0.36f;

	static float Top(GameObject[] blocks) => blocks.Max(b => b.transform.position.y);
	static GameObject[] Falling() => Play.Blocks().Where(b => b.transform.position.x < GameObject.Find("box_brick").transform.position.x - 1).ToArray();

	[Fact]
	public void NewGameShowsScoreAndBestThenPiecesFallAndLock() {
		var play = new Play(piece: O, prefs: "soundEnabled\ttrue\nbest\t27");
		Assert.Contains("sound start_game", play.Type("tap start"));
		Assert.Equal("0", Play.Digits("box_score"));
		Assert.Equal("27", Play.Digits("box_best"));
		var brick = GameObject.Find("box_brick").transform.position;
		var next = Play.Blocks().Except(Falling()).ToArray();
		Assert.Equal(4, next.Length);
		Assert.Equal(brick.x, next.Average(b => b.transform.position.x), 3);
		Assert.Equal(brick.y, next.Average(b => b.transform.position.y), 3);
		Assert.Equal(4.02f, Top(Falling()), 3);

		play.Type("wait 1");
		Assert.Equal(4.02f - Row, Top(Falling()), 3);
		Assert.Contains("sound lock", play.Type("wait 18.5"));
		Assert.Equal(8, Falling().Length);
		Assert.Equal(4.02f, Top(Falling()), 3);
		Assert.Contains("sound lock", play.Type("wait 17"));
		Assert.Equal(-2.82f + 3 * Row, Falling().OrderBy(b => b.transform.position.y).ElementAt(7).transform.position.y, 3);
	}

	[Fact]
	public void ControlsMoveThePieceWithinTheWalls() {
		var play = new Play(piece: I);
		play.Type("tap start", "wait 0.2");
		Func<float> x = () => Falling().Min(b => b.transform.position.x);
		var start = x();
		Assert.Equal("sound move\n", play.Type("tap left"));
		Assert.Equal(start - Row, x(), 3);
		play.Type("tap down");
		Assert.Equal(4.02f - Row, Top(Falling()), 3);
		play.Type("tap left", "tap left", "tap left", "tap left", "tap left", "tap left");
		Assert.Equal(-2.82f, x(), 3);
		play.Type("tap right", "tap right", "tap right", "tap right", "tap right", "tap right", "tap right", "tap right", "tap right", "tap right");
		Assert.Equal(0.42f, x(), 3);
		Assert.Equal("sound rotate\n", play.Type("tap circle"));
		Assert.All(Falling(), b => Assert.Equal(Top(Falling()), b.transform.position.y, 3));
		Assert.Equal(0.42f - 3 * Row, x(), 3);
	}

	[Fact]
	public void FullRowsVanishAndScoreTheSquareOfTheirCount() {
		var play = new Play(piece: O);
		play.Type("tap start", "wait 0.2");
		foreach (var moves in new[] { "left,left,left,left,left", "left,left,left", "left", "right" }) {
			play.Type(moves.Split(',').Select(m => "tap " + m).ToArray());
			play.Type("wait 20");
		}
		play.Type("tap right", "tap right", "tap right");
		string said = "";
		for (int i = 0; i < 30 && !said.Contains("sound clear"); i++) said += play.Type("tap down");
		Assert.Contains("sound clear\nsound clear\n", said);
		Assert.Equal(10, Play.Named("partical(Clone)").Length);
		Assert.Equal(8, Play.Blocks().Length);
		Assert.Equal("4", Play.Digits("box_score"));
		Assert.Equal("4", Play.Digits("box_best"));
		Assert.Equal(4, PlayerPrefs.GetInt("best"));
		Assert.Equal(0.9f, GameObject.Find("GameScreen").GetComponent<Manager>().speed, 3);

		var plus = Play.Named("+(Clone)").Single();
		var y = plus.transform.position.y;
		play.Type("wait 1");
		Assert.Equal(y + 0.5f, plus.transform.position.y, 1);
		play.Type("wait 1.1");
		Assert.Empty(Play.Named("+(Clone)"));
		Assert.Empty(Play.Named("4(Clone)").Where(d => d.transform.position.y != GameObject.Find("box_score").transform.position.y
			&& d.transform.position.y != GameObject.Find("box_best").transform.position.y));
	}

	[Fact]
	public void GameOverThenTheTableStartsANewGame() {
		var play = new Play(piece: I);
		play.Type("tap start");
		Assert.DoesNotContain("scene", play.Type("tap background_table"));
		var said = play.Type("wait 60");
		Assert.Contains("sound game_over\nads ShowInterstitialAds", said);
		Assert.Single(Play.Named("gameOver(Clone)"));
		Assert.DoesNotContain("sound move", play.Type("wait 2"));

		Assert.Contains("scene GameScreen\nsound start_game", play.Type("tap background_table"));
		Assert.Empty(Play.Named("gameOver(Clone)"));
		Assert.Equal(4, Falling().Length);
		Assert.Contains("sound move", play.Type("wait 1.1"));
	}

	[Fact]
	public void PauseStopsTheFallAndASecondTapResumes() {
		var play = new Play();
		play.Type("tap start");
		var pause = GameObject.Find("pause_resume");
		Assert.Equal("sound pause\nads ShowInterstitialAds\nads RequestInterstitial\n", play.Type("tap pause_resume"));
		Assert.True(pause.GetComponent<Animator>().GetBool("isPaused"));
		Assert.Equal("play", pause.GetComponent<SpriteRenderer>().sprite.name);
		var top = Top(Falling());
		Assert.DoesNotContain("sound move", play.Type("wait 3"));
		Assert.Equal(top, Top(Falling()));

		Assert.Equal("sound unpause\n", play.Type("tap pause_resume"));
		Assert.Equal("pause_resume", pause.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Contains("sound move", play.Type("wait 1.1"));
	}

	[Fact]
	public void ExitAndEscapeGoBackToAWorkingMenu() {
		var play = new Play();
		play.Type("tap start");
		Assert.Contains("ads ShowInterstitialAds\nads RequestInterstitial\nads ShowBanner\nscene MainScreen\n", play.Type("tap exit"));
		play.Type("tap sound");
		Assert.Equal("false", PlayerPrefs.GetString("soundEnabled"));
		play.Type("tap start");
		Assert.Contains("scene MainScreen", play.Type("escape"));
		Assert.Contains("open url", play.Type("tap SMore"));
	}

	[Fact]
	public void ScreenFitFollowsTheScreenRatio() {
		new Play(480, 800).Type("tap start", "wait 0.1");
		var table = GameObject.Find("background_table").transform;
		Assert.Equal(0.9f, table.localScale.x, 3);
		Assert.Equal(-1.2f * 0.9f, table.localPosition.x, 3);
		Assert.All(Play.Blocks(), b => Assert.Equal(0.9f, b.transform.localScale.x, 3));
		Assert.Equal(-1.08f + 0.18f * 0.9f, Falling().Min(b => b.transform.position.x), 3);
	}
}
