/*
 * Builds one level's scene in a single call: each object is made through Make, given its
 * components and wired up by assigning their fields, and the level number goes to both setters'
 * InitialLevel and to the counter's Text. Making a GameObject adds it to UnityPlayer's object
 * list, but nothing here runs a script; Awake, OnEnable and Start come on the first UnityPlayer
 * frame. Program calls Build before any frame runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the editor would hold it: every component of src/ on its objects, with the
/// inspector's values. Sprites and prefabs are blank placeholders named for what they stand for.
/// </summary>
public static class Scene {
	/// <summary>
	/// A null parent leaves the object at the root; setting transform.parent also adds it to the
	/// parent's children, which Enable, GetComponentInChildren and the screen printout walk.
	/// </summary>
	static GameObject Make (string sName, GameObject parent = null) {
		GameObject o = new GameObject (sName);
		if (parent != null) {
			o.transform.parent = parent.transform;
		}
		return o;
	}

	/// <summary>
	/// Five sprites numbered from 1, so "target" gives target1 to target5.
	/// </summary>
	static Sprite[] Sprites (string sName) {
		return Enumerable.Range (1, 5).Select (i => new Sprite (sName + i)).ToArray ();
	}

	/// <summary>Builds the scene for a level; the setters' InitialLevel and the section's counter take it.</summary>
	public static void Build (int iLevel) {
		Make ("login").AddComponent<SurrealDORRANOLogin> ();
		Make ("levels map").AddComponent<LevelsMap> ();
		GameObject camera = Make ("Main Camera");
		camera.AddComponent<Camera> ();
		mainscript main = camera.AddComponent<mainscript> ();

		GameObject prefabs = Make ("prefabs");
		// Deactivated before the cubs are made under it, so the cubs are inactive in hierarchy:
		// the player never enables them and component lookups such as FindObjectOfType skip them.
		prefabs.SetActive (false);
		GameObject[] cubs = Enumerable.Range (1, 5).Select (i => Make ("cub" + i, prefabs)).ToArray ();

		GameObject ball = Make ("ball");
		ball.AddComponent<Ball> ();
		BallLevelSetter ballSetter = ball.AddComponent<BallLevelSetter> ();
		ballSetter.cubPrefabs = cubs;
		// The same level number goes to both setters, so the ball and the level start on the same
		// level.
		ballSetter.InitialLevel = iLevel;

		GameObject level = Make ("level");
		LevelSetter levelSetter = level.AddComponent<LevelSetter> ();
		levelSetter.MainScript = main;
		levelSetter.Cubs = cubs;
		levelSetter.targets = Sprites ("target");
		levelSetter.TargetTarget = Make ("target", level).AddComponent<Image> ();
		levelSetter.InitialLevel = iLevel;

		GameObject section = Make ("section");
		GameObject sectionImage = Make ("section image", section);
		SectionImageSetter sectionSetter = sectionImage.AddComponent<SectionImageSetter> ();
		sectionSetter.targets = Sprites ("section");
		sectionSetter.TargetTarget = sectionImage.AddComponent<Image> ();
		GameObject counter = Make ("counter", section);
		counter.AddComponent<Counter> ();
		// The level as text, so level 3 gives "3".
		counter.AddComponent<Text> ().text = iLevel.ToString ();

		GameObject subscribe = Make ("subscription button");
		// The subscription button's Image and Button both start disabled, which the screen shows
		// as (off).
		subscribe.AddComponent<Image> ().enabled = false;
		subscribe.AddComponent<Button> ().enabled = false;
		subscribe.AddComponent<SubscriptionSetter> ();

		GameObject avatar = Make ("avatar");
		SurrealDORRANOAvi avi = avatar.AddComponent<SurrealDORRANOAvi> ();
		avi.sprity = avatar.AddComponent<SpriteRenderer> ();
		avi.sprity.sprite = new Sprite ("avatar placeholder");
		avi.AviImage = avatar.AddComponent<RawImage> ();
		// The avatar starts with the sprite renderer's sprite shown and the RawImage disabled.
		avi.AviImage.enabled = false;
		avi.AviText = Make ("avatar name", avatar).AddComponent<Text> ();

		GameObject badge = Make ("prestige badge");
		badge.AddComponent<Image> ().enabled = false;
		badge.AddComponent<Button> ().enabled = false;
		GameObject badgeVisuals = Make ("badge visuals", badge);
		// With this branch inactive, GetComponentInChildren on the badge finds nothing below it,
		// though PrestigeLevel still holds the Text directly.
		badgeVisuals.SetActive (false);
		badge.AddComponent<PrestigeSetter> ().PrestigeLevel = Make ("prestige level", badgeVisuals).AddComponent<Text> ();

		Make ("last achievement").AddComponent<LastAchievementSetter> ();
		Make ("special pet").AddComponent<SpecialPetSetter> ();
		Make ("move sample").AddComponent<MoveSample> ();
		Make ("rotate sample").AddComponent<RotateSample> ();
		Make ("sample info").AddComponent<SampleInfo> ();
	}
}
