// The game's one scene, as the Unity editor holds it: named objects with the scripts' public fields set.
// It is built under an inactive root and activated at once, so Awake, OnEnable and Start run in Unity's order.
using System.Linq;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// The GameObject constructor registers the object with Engine, and parenting it under the
	/// inactive root keeps any script added to it from waking yet.
	/// </summary>
	static GameObject Make(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g;
	}

	/// <summary>
	/// Returns the new component so Build can store it straight into a script's field.
	/// </summary>
	static T Add<T>(string name, GameObject parent) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	// Blank clips: the art and the sounds are not part of the scripts.
	static AudioClip[] Clips(params string[] names)
	{
		return names.Select(n => new AudioClip { name = n }).ToArray();
	}

	public static void Build()
	{
		Application.loadedLevelName = "GameScene";
		GameObject scene = new GameObject("GameScene");
		// The root stays inactive until the last line, so every field below is filled before any
		// Awake or OnEnable runs; a script added to an active object would wake at once with its
		// fields still null.
		scene.SetActive(false);

		GameObject cam = Make("Main Camera", scene);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		Camera camera = cam.AddComponent<Camera>();
		camera.pixelWidth = 640;
		camera.pixelHeight = 960;
		// A single override is left at the enum default, FitWidth, and the camera test expects the
		// scripts to set FitHeight at this exact 2:3 size.
		cam.AddComponent<tk2dCamera>().resolutionOverride = new[] { new tk2dCameraResolutionOverride() };
		cam.AddComponent<CameraController>();

		Title title = Make("Title", scene).AddComponent<Title>();
		title.title = Make("TitlePanel", scene);
		title.classic_btn = Add<tk2dUIItem>("ClassicButton", title.title);
		title.streets_btn = Add<tk2dUIItem>("StreetButton", title.title);
		title.limit_btn = Add<tk2dUIItem>("LimitButton", title.title);
		title.share_btn = Add<tk2dUIItem>("ShareButton", title.title);
		title.top_btn = Add<tk2dUIItem>("TopButton", title.title);
		title.voice_btn = Add<tk2dUIItem>("VoiceButton", title.title);
		title.noVoice_btn = Add<tk2dUIItem>("NoVoiceButton", title.title);
		title.double_btn = Add<tk2dUIItem>("DoubleButton", title.title);
		title.tag = Add<tk2dSprite>("Tag", title.title);
		title.btn_sounds = Clips("classic", "limit", "street", "share", "top", "voice");

		Guide guide = Make("Guide", scene).AddComponent<Guide>();
		guide.guide = Make("GuidePanel", scene);
		// These sprites are tied to no field, so they are known only by name, which the guide test
		// also reads off the screen.
		foreach (string n in new[] { "Fingure", "RightTextBlack", "RightTextRed", "ErrorTextBlack", "ErrorTextRed", "Start" })
			Add<tk2dSprite>(n, guide.guide);
		guide.guideText = Add<tk2dSprite>("GuideText", guide.guide);
		// Activating the root skips hidden panels, so their sprites first wake when the panel is
		// shown.
		guide.guide.SetActive(false);

		EndGame end = Make("EndGame", scene).AddComponent<EndGame>();
		end.endgame = Make("EndPanel", scene);
		end.bg_sprite = Add<tk2dSprite>("Background", end.endgame);
		Add<tk2dSprite>("Failed", end.endgame);
		Add<tk2dSprite>("NewRecord", end.endgame);
		end.score = Add<tk2dTextMesh>("Score", end.endgame);
		end.history = Add<tk2dTextMesh>("History", end.endgame);
		end.share_btn = Add<tk2dUIItem>("ShareButton", end.endgame);
		end.again_btn = Add<tk2dUIItem>("AgainButton", end.endgame);
		end.home_btn = Add<tk2dUIItem>("HomeButton", end.endgame);
		end.chrees = new AudioClip { name = "cheer" };
		end.btn_sounds = Clips("share", "home", "again");
		end.endgame.SetActive(false);

		GameObject panel = Make("GamePanel", scene);
		MainGame game = Make("MainGame", scene).AddComponent<MainGame>();
		game.mainGame = panel;
		game.title = title.title;
		game.end = end;
		game.text = Add<tk2dTextMesh>("Counter", panel);
		// The template is kept outside the scene and inactive, so it never wakes or prints;
		// Object.Instantiate copies this inactive state to each clone.
		GameObject arrow = new GameObject("Arrow");
		arrow.SetActive(false);
		game.prefab = arrow.AddComponent<tk2dSprite>();
		// Twenty-four clips, piano0 to piano23, which are the notes the music test expects right
		// swipes to print.
		game.sound = Clips(Enumerable.Range(0, 24).Select(i => "piano" + i).ToArray());
		game.error = new AudioClip { name = "error" };
		panel.SetActive(false);

		scene.SetActive(true);
	}
}
