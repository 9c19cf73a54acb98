/*
 * Drives the example's Start and Command in-process on a chosen screen size and reads back what
 * the game wrote to the console, checking the menu's quit path, the background's fit and an
 * EncryptManager round trip.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests {
	// starts the game as the example does on a screen of that size, types the lines and gives what it said
	static string Play(int width, int height, params string[] lines) {
		var output = new StringWriter();
		// Output is redirected before Start so that whatever is written while the first scene
		// loads and runs its first frame is captured too.
		Console.SetOut(output);
		Screen.width = width;
		Screen.height = height;
		Program.Start();
		foreach (var line in lines) Program.Command(line);
		return output.ToString();
	}

	[Fact]
	public void EscapeQuitsTheMenuThatGoesOnAfterItsStartFails() {
		var said = Play(320, 480, "wait 1", "escape");
		Assert.Contains("NullReferenceException: ", said);
		Assert.EndsWith("quit\n", said);
		Assert.True(Player.quit);
	}

	[Fact]
	public void ScaleFitsTheBackgroundToTheScreen() {
		Play(480, 800);
		var background = GameObject.Find("background").transform;
		Assert.Equal(0.9f, background.localScale.x, 3);
		Assert.Equal(1, background.localScale.y, 3);
	}

	[Fact]
	public void EncryptManagerDecodesWhatItEncoded() {
		var crypt = EncryptManager.getInstance();
		var text = "a text of the test's own, longer than the key";
		Assert.NotEqual(text, crypt.encode(text));
		Assert.Equal(text, crypt.decode(crypt.encode(text)));
	}
}
