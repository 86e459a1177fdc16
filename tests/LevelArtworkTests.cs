/*
 * Checks that the ball, level and section setters pick their band's artwork from the scene's
 * level, or from mainscript's level or the counter text when that level is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelArtworkTests {
	[Fact]
	public void BallTakesTheCubOfItsLevelsBandAndItsInitialLevel () {
		// The pairs sit on each side of the band edges: 20/21, 40/41, 61/62 and 80/81.
		foreach ((int iLevel, string sCub) in new[] { (1, "cub1"), (20, "cub1"), (21, "cub2"), (40, "cub2"), (41, "cub3"), (61, "cub3"), (62, "cub4"), (80, "cub4"), (81, "cub5") }) {
			Game.Start (iLevel, "");
			// The 30 is set before the first frame and is overwritten by the scene's level, which
			// the check after it proves.
			Game.Find<mainscript> ().currentLevel = 30;
			UnityPlayer.Frame ();
			Assert.Equal (sCub, Game.Find<BallLevelSetter> ().currentCubPrefab.name);
			Assert.Equal (iLevel, Game.Find<mainscript> ().currentLevel);
		}
		Game.Start (0, "");
		Game.Find<mainscript> ().currentLevel = 70;
		UnityPlayer.Frame ();
		Assert.Equal ("cub4", Game.Find<BallLevelSetter> ().currentCubPrefab.name);
	}

	[Fact]
	public void LevelWaitsForItsLevelThenSetsCubAndTargetOfItsBand () {
		Game.Start (0, "");
		UnityPlayer.Run (10);
		mainscript main = Game.Find<mainscript> ();
		// With level 0 and no level set yet, ten frames still leave the cub unset.
		Assert.Null (main.cubPrefab);
		main.currentLevel = 62;
		UnityPlayer.Run (2);
		Assert.Equal ("cub4", main.cubPrefab.name);
		Assert.Equal ("target4", Game.Find<LevelSetter> ().TargetTarget.sprite.name);
	}

	[Fact]
	public void SectionTakesItsCountersBandOnEachEnable () {
		Game.Start (90, "");
		UnityPlayer.Run (2);
		Image image = Game.Find<SectionImageSetter> ().TargetTarget;
		Assert.Equal ("section5", image.sprite.name);
		GameObject section = image.transform.parent.gameObject;
		foreach ((string sCounter, string sSprite) in new[] { ("30", "section2"), ("none", "section2"), ("0", "section2"), ("41", "section3") }) {
			Game.Find<Counter> ().GetComponent<Text> ().text = sCounter;
			// The section is toggled off and on because its sprite is taken on each enable; "none"
			// and "0" are expected to give section2, the sprite the previous count left.
			section.SetActive (false);
			section.SetActive (true);
			UnityPlayer.Run (2);
			Assert.Equal (sSprite, image.sprite.name);
		}
	}
}
