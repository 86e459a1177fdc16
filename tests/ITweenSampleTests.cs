/*
 * Plays the level-1 scene and checks the iTween samples through the stub's tweens, then the sample
 * info's drawn text and link, reading the player's clock at set times.
 */
using UnityEngine;
using Xunit;

public class ITweenSampleTests {
	[Fact]
	public void MoveSampleGoesTwoAlongXAfterItsDelayAndBack () {
		Game.Start (1, "");
		Transform t = Game.Find<MoveSample> ().transform;
		// The checks fall a second apart, the stub's default tween time, and the two-decimal
		// tolerance allows for frames that do not land exactly on each time.
		Game.RunUntil (() => Time.time >= 0.09f);
		Assert.Equal (0, t.position.x, 2);
		Game.RunUntil (() => Time.time >= 1.09f);
		Assert.Equal (2, t.position.x, 2);
		Game.RunUntil (() => Time.time >= 2.09f);
		Assert.Equal (0, t.position.x, 2);
	}

	[Fact]
	public void RotateSampleOvershootsAndTurnsAQuarter () {
		Game.Start (1, "");
		Transform t = Game.Find<RotateSample> ().transform;
		float fMin = 0, fMax = 0;
		// Extremes are tracked on every frame from a start of 0, so the dip below the start and
		// the swing past 90 must each be seen while the tween runs.
		Game.RunUntil (() => {
			fMin = System.Math.Min (fMin, t.eulerAngles.x);
			fMax = System.Math.Max (fMax, t.eulerAngles.x);
			return Time.time >= 1.39f;
		});
		Assert.True (fMin < 0 && fMax > 90);
		Assert.Equal (90, t.eulerAngles.x, 1);
	}

	[Fact]
	public void SampleInfoDrawsItsTextAndOpensItsLinkOnAClick () {
		Game.Start (1, "");
		UnityPlayer.Frame ();
		Assert.Contains ("iTween can spin", UnityPlayer.Screen ());
		Assert.Contains ("[http://itween.pixelplacement.com]", UnityPlayer.Screen ());
		// This is checked before the click, so the link is shown to open only on the click.
		Assert.DoesNotContain ("OpenURL", Game.Log);
		UnityPlayer.Click ("http://itween.pixelplacement.com");
		UnityPlayer.Frame ();
		Assert.Contains ("Application.OpenURL opens http://itween.pixelplacement.com", Game.Log);
	}
}
