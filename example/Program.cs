// The start: plays the engine's and an Android device's part. It builds the first scene and, when the
// scripts load it, ARScene; runs the frames; and turns each line of standard input into a tap, a camera
// report, a press of a dialog button, a wait or a look. Everything the scripts log is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Name to object for every object built through Make, which Find reads; a later object of the
	/// same name replaces the earlier entry. The Analytics and Loader objects made in Start are not
	/// in it.
	/// </summary>
	static Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	public static void Main(string[] args) {
		// Width then height come from exactly two arguments; any other count gives 1920 by 1200,
		// and a non-number argument throws from int.Parse.
		Start(args.Length == 2 ? int.Parse(args[0]) : 1920, args.Length == 2 ? int.Parse(args[1]) : 1200);
		// 1.5 seconds at the stub's 30 frames a second rounds to 45 frames, run before the first
		// input line is read.
		Engine.Run(1.5f);
		string line;
		while((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			// A failing command, such as an unknown object name or a missing word, prints only its
			// message, and the loop reads the next line.
			try {
				Execute(line);
			} catch(Exception e) {
				Console.WriteLine(e.Message);
			}
		}
	}

	/// <summary>
	/// An Android device of that screen size starts the app: the first scene's trigger starts LoadScene.
	/// </summary>
	public static LoadLevel Start(int width, int height) {
		// Reset destroys the objects of any earlier run before the name table is cleared, so Find
		// cannot hand back a destroyed object.
		Engine.Reset();
		objects.Clear();
		Screen.width = width;
		Screen.height = height;
		Application.platform = RuntimePlatform.Android;
		Application.loadedLevelName = "Loader";
		// Once registered, a LoadLevelAsync for ARScene builds it through BuildARScene on a
		// following frame.
		Engine.RegisterScene("ARScene", BuildARScene);
		new GameObject("Analytics").AddComponent<GoogleAnalyticsTracking>();
		LoadLevel loader = new GameObject("Loader").AddComponent<LoadLevel>();
		// This frame awakes and starts both new components before LoadScene is called by name; it
		// runs as a coroutine only if it returns IEnumerator.
		Engine.Frame();
		loader.StartCoroutine("LoadScene");
		return loader;
	}

	public static void Execute(string line) {
		// Trim and single-space split: "tap SCR Logo" gives the command tap and rest "SCR Logo";
		// an empty line gives an empty command and falls to the help text.
		string[] words = line.Trim().Split(' ');
		string rest = string.Join(" ", words.Skip(1));
		switch(words[0]) {
		case "tap":
			GameObject g = Find(rest);
			// The kit's tap event goes out first, then a touch at the object's world x and y,
			// which the stub camera casts straight along +z into its box collider; only the next
			// frame sees that touch.
			MarxentEventManager.ReportTap(g);
			Engine.Tap(new Vector2(g.transform.position.x, g.transform.position.y));
			Engine.Frame();
			break;
		case "track":
			// words[1] is one object name without spaces, as the image targets have, and words[2]
			// a Status name matched case-sensitively, e.g. "track PowerfulImageTarget TRACKED".
			Find(words[1]).GetComponent<TrackableBehaviour>().ReportStatus((TrackableBehaviour.Status)Enum.Parse(typeof(TrackableBehaviour.Status), words[2]));
			Engine.Frame();
			break;
		case "press":
			EtceteraAndroid.PressButton(rest);
			Engine.Frame();
			break;
		case "wait":
			// Invariant culture, so "0.5" parses in any locale; the stub rounds it to whole
			// frames, 15 here.
			Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
			break;
		case "look":
			foreach(Renderer r in UnityEngine.Object.FindSceneObjectsOfType(typeof(Renderer)))
				if(r.enabled) Console.WriteLine("  seen: " + r.name + " " + r.material.color + " angles " + r.transform.eulerAngles);
			break;
		default:
			Console.WriteLine("Commands: tap NAME, track TARGET STATUS, press BUTTON, wait SECONDS, look");
			break;
		}
	}

	public static GameObject Find(string name) {
		if(!objects.ContainsKey(name)) throw new ArgumentException("No object named " + name);
		return objects[name];
	}

	/// <summary>
	/// ARScene, laid out with the names, tags, components and clips the scripts look up. What is seen
	/// has a renderer; what is tapped, a box collider at its own screen spot.
	/// </summary>
	public static void BuildARScene() {
		// Tagged MainCamera so Camera.main finds it; from z -100 a tap's ray enters an 80 by 80 by
		// 1 box at z 0 after 99.5 units.
		GameObject camera = Make("Main Camera", "MainCamera", null, 0, 0);
		camera.transform.position = new Vector3(0, 0, -100);
		camera.AddComponent<Camera>();
		camera.AddComponent<CollisionDetectionController>();
		ObjectVisibilityController visibility = Make("Object Visibility", "Untagged", null, 0, 0).AddComponent<ObjectVisibilityController>();
		// The two targets sit at x 0 and x 600, so one side's tappable objects, reaching at most x
		// 540, never overlap the other's, starting at x 660.
		visibility.powerfulObjectsToHide = Target("Powerful", "SCR Logo", 0);
		visibility.simpleObjectsToHide = Target("Simple", "Case Logo", 600);

		GameObject ui = Make("UI Root", "Untagged", null, 0, 0);
		ui.AddComponent<UIRoot>().manualHeight = 720;
		ResolutionSwitchController resolution = ui.AddComponent<ResolutionSwitchController>();
		resolution.ReferenceAtlas = Make("Reference Atlas", "Untagged", ui, 0, 0).AddComponent<UIAtlas>();
		resolution.ReferenceFont = Make("Reference Font", "Untagged", ui, 0, 0).AddComponent<UIFont>();
		resolution.SDAtlasName = "AtlasSD";
		resolution.HDAtlasName = "AtlasHD";
		resolution.SHDAtlasName = "AtlasSHD";
		resolution.SDFontName = "FontSD";
		resolution.HDFontName = "FontHD";
		resolution.SHDFontName = "FontSHD";
		resolution.InstructionsTextureName = "InstructionsBG";
		resolution.HandPhoneTextureName = "HandAndPhone";
		resolution.screenWidthLabel = Make("Width Label", "Untagged", ui, 0, 0).AddComponent<UILabel>();
		resolution.screenHeightLabel = Make("Height Label", "Untagged", ui, 0, 0).AddComponent<UILabel>();
		Make("Instructions", "InstructionsBG", ui, 0, 0).AddComponent<UITexture>().material = new Material();
		Make("Hand And Phone", "HandAndPhone", ui, 0, 0).AddComponent<UITexture>().material = new Material();

		// Built after both targets, because Find throws for panels and logos not yet made.
		RenderQueueSorter sorter = Make("Render Queue Sorter", "Untagged", null, 0, 0).AddComponent<RenderQueueSorter>();
		sorter.queueGroups = new[] {
			new RenderQueueSorter.QueueGroup { queue = 3000, materials = new[] { Find("Powerful Panel").renderer.material, Find("Simple Panel").renderer.material } },
			new RenderQueueSorter.QueueGroup { queue = 3100, materials = new[] { Find("SCR Logo").renderer.material, Find("Case Logo").renderer.material } }
		};
		Make("Hide Activity View", "Untagged", null, 0, 0).AddComponent<HideActivityView>();
		Make("Scan Frame", "Untagged", null, 0, 0).AddComponent<ScanFrame>();
	}

	/// <summary>
	/// One image target and its content; returns the four highlighted parts of its model.
	/// </summary>
	static GameObject[] Target(string side, string logo, float left) {
		GameObject target = Make(side + "ImageTarget", side + "ImageTarget", null, left, 0);
		target.AddComponent<TrackableBehaviour>().TrackableName = side;
		target.AddComponent<TrackableBehaviourHandler>();
		// Panels and close buttons lie at y 650, myths and logos at 500, models and wheel loaders
		// at 300, the hidden parts at 200.
		GameObject panelObject = Seen(Make(side + " Panel", side, target, left + 150, 650), true);
		Panel panel = panelObject.AddComponent<Panel>();
		panelObject.AddComponent<AudioSource>();
		// Set by field name, as a scene file sets them:
		string[] numbers = { "One", "Two", "Three" };
		AudioClip[] narration = new AudioClip[3];
		for(int i = 0; i < 3; i++) {
			GameObject myth = Seen(Make(side + "Myth" + numbers[i], "Untagged", target, left + 100 + 150 * i, 500), true);
			// Field names are built from the side, e.g. Powerful and Two give powerfulMythTwo;
			// GetField finds only public fields and returns null for a missing one, so SetValue
			// then throws.
			typeof(Panel).GetField(side.ToLower() + "Myth" + numbers[i]).SetValue(panel, myth);
			// Narration clips last 4, 5 and 6 seconds for myths One to Three.
			narration[i] = Sound(myth.name, 4 + i);
		}
		typeof(Panel).GetField(side.ToLower() + "Audio").SetValue(panel, narration);
		Seen(Make(side + " Sub Panel Close Button", "Untagged", target, left + 500, 650), true);
		Seen(Make(logo, "Untagged", target, left + 500, 500), true);
		Seen(Make(side + " Backdrop", "MakeTransparent", target, left + 250, 50), false).AddComponent<FadeObjectInOut>();

		GameObject model = Seen(Make(side + "_Animation", side + "Object", target, left + 150, 300), true);
		model.AddComponent<InteractiveObject>();
		model.AddComponent<FadeObjectInOut>();
		// A 6-second sequence played once: at 3 seconds FadeInObjectsEvent and at 6
		// PlayAnimationLoop go as messages to the model's components.
		AnimationClip sequence = Clip(6, WrapMode.Once);
		sequence.AddEvent(new AnimationEvent { time = 3, functionName = "FadeInObjectsEvent" });
		sequence.AddEvent(new AnimationEvent { time = 6, functionName = "PlayAnimationLoop" });
		Animate(model, sequence, side + "Animation").AddClip(Clip(2, WrapMode.Loop), "PowerfulAnimationLooping");
		model.AddComponent<AudioSource>().clip = Sound(side + "Narration", 8);
		GameObject master = Make(side + "MasterNull", side + "MasterNull", model, left + 150, 300);
		string[] names = { "CSR_Part1_blue_1", "CSR_Part2_Red", "CSR_Part3_Green", "CSRPart3_DEFinjector" };
		GameObject[] parts = new GameObject[4];
		for(int i = 0; i < 4; i++) {
			// Four parts at x left+50, +150, +250 and +350, with no collider and, through the next
			// line, fully transparent at start.
			parts[i] = Seen(Make(names[i], "HighlightedObject", master, left + 50 + 100 * i, 200), false);
			parts[i].renderer.material.color = new Color(1, 1, 1, 0);
			parts[i].AddComponent<VisibilityController>();
			parts[i].AddComponent<FadeObjectInOut>();
			FadeController fader = parts[i].AddComponent<FadeController>();
			fader.delay = 0.5f;
			fader.time = 2.0f;
		}

		GameObject wheelLoader = Seen(Make("WL_" + side + "Animation", "WheelLoader", target, left + 400, 300), true);
		wheelLoader.AddComponent<InteractiveObject>();
		Animate(wheelLoader, Clip(5, WrapMode.Once), "WheelLoader" + side + "Animation");
		wheelLoader.AddComponent<AudioSource>().clip = Sound("WheelLoader" + side, 5);
		return parts;
	}

	static GameObject Make(string name, string tag, GameObject parent, float x, float y) {
		GameObject g = new GameObject(name);
		g.tag = tag;
		// The stub Transform does not move children with a parent, so every position set here is a
		// world position.
		if(parent) g.transform.parent = parent.transform;
		g.transform.position = new Vector3(x, y, 0);
		objects[name] = g;
		return g;
	}

	static GameObject Seen(GameObject g, bool tapped) {
		g.AddComponent<Renderer>().material = new Material { name = g.name };
		// An 80 by 80 box centred on the object: a tap counts within 40 units of its x and y.
		if(tapped) g.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
		return g;
	}

	static AudioClip Sound(string name, float length) {
		return new AudioClip { name = name, length = length };
	}

	static AnimationClip Clip(float length, WrapMode wrapMode) {
		return new AnimationClip { length = length, wrapMode = wrapMode };
	}

	static Animation Animate(GameObject g, AnimationClip clip, string name) {
		Animation animation = g.AddComponent<Animation>();
		animation.AddClip(clip, name);
		// Also set as the default clip, so a Play without a name plays it.
		animation.clip = clip;
		return animation;
	}
}
