// The host's part, that Unity and the Vive play in the game: builds the three scenes from the names that the scripts
// look up, plays them frame by frame, loads the level that SteamVR_LoadLevel asks for, and takes the player's moves
// from standard input, one a line: wait S, trigger, look NAME.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Host {

	/// <summary>
	/// Length of every simulated frame: Wait turns seconds into a frame count with it, so
	/// Wait(0.5f) plays about 30 frames and Wait(STEP) exactly one.
	/// </summary>
	public const float STEP = 1f / 60; //one frame

	/// <summary>
	/// Maps each level name that Load and SteamVR_LoadLevel can use to the method that builds that
	/// scene; a name missing here makes Load throw KeyNotFoundException.
	/// </summary>
	static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action> {
		{ "intro", Intro }, { "test_newroom", NewRoom }, { "credits", Credits }
	};

	public static void Main (string[] args) {
		Load(args.Length > 0 ? args[0] : "intro");
		string line;
		// Reads one move per line until standard input ends or a scene sets Application.hasQuit,
		// so the credits quitting also ends the run.
		while (!Application.hasQuit && (line = System.Console.ReadLine()) != null) {
			Move(line);
		}
	}

	public static void Move (string line) {
		// Splitting into at most two parts keeps spaces inside an object name, so "look Controller
		// (right)" gives the name "Controller (right)"; a blank line leaves "" as the only word
		// and is reported as unreadable.
		string[] words = line.Trim().Split(' ', 2);
		float seconds;
		if (words[0] == "trigger" && words.Length == 1) {
			Trigger();
		} else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			Wait(seconds);
		} else if (words[0] == "look" && words.Length == 2) {
			Look(words[1]);
		} else {
			System.Console.Error.WriteLine("can't read: " + line);
		}
	}

	public static void Wait (float seconds) {
		// The quit check runs before every frame, so a wait stops early once the game quits; zero
		// or negative seconds play no frame at all.
		for (int i = 0; i < seconds / STEP && !Application.hasQuit; i++) {
			Engine.Frame(STEP);
			// After each frame, a level asked for through SteamVR_LoadLevel.Begin loads once
			// Time.time reaches its loadTime; Load clears loading, so it loads only once and the
			// rest of the wait plays in the new scene.
			if (SteamVR_LoadLevel.loading != null && Time.time >= SteamVR_LoadLevel.loadTime) {
				Load(SteamVR_LoadLevel.loading);
			}
		}
	}

	//presses and releases the right controller's trigger, a frame each
	public static void Trigger () {
		SteamVR_Controller.Device right = SteamVR_Controller.Input(SteamVR_Controller.GetDeviceIndex(SteamVR_Controller.DeviceRelation.Rightmost, Valve.VR.ETrackedDeviceClass.Controller));
		right.SetTrigger(true);
		// Each Wait(STEP) plays the one frame that sees the change, so press and release land on
		// separate frames and a whole press costs two frames.
		Wait(STEP);
		right.SetTrigger(false);
		Wait(STEP);
	}

	//turns the head to face the object
	public static void Look (string name) {
		// GameObject.Find matches by name and skips inactive objects, so a hidden target is
		// reported as missing and the camera stays put.
		GameObject target = GameObject.Find(name);
		if (target == null) {
			System.Console.Error.WriteLine("no " + name + " in the scene");
		} else {
			GameObject.FindGameObjectWithTag("MainCamera").transform.LookAt(target.transform);
		}
	}

	public static void Load (string level) {
		Engine.Clear();
		// Clearing the request stops the level that asked for this load from loading again on the
		// next frame.
		SteamVR_LoadLevel.loading = null;
		// Resetting hasQuit lets a new level play after the credits have quit in the same process.
		Application.hasQuit = false;
		scenes[level]();
	}

	static GameObject Obj (string name, GameObject parent = null, bool active = true) {
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent != null ? parent.transform : null;
		// Objects built inactive stay out of GameObject.Find until a script shows them.
		obj.SetActive(active);
		return obj;
	}

	//an object that the gaze reaches: on layer 9, with a collider, at x, y, z
	static GameObject Target (string name, float x, float y, float z, GameObject parent = null) {
		GameObject obj = Obj(name, parent);
		obj.layer = 9;
		obj.AddComponent<BoxCollider>();
		obj.transform.position = new Vector3(x, y, z);
		return obj;
	}

	//a sound or an animation: a placeholder with its length
	static T Clip<T> (GameObject obj, float length) where T : Clip, new() {
		T clip = obj.AddComponent<T>();
		clip.length = length;
		return clip;
	}

	static Light Lamp (string name, GameObject parent = null) {
		return Obj(name, parent).AddComponent<Light>();
	}

	//the camera rig, with the flashlight in the right hand; gives the flashlight's spotlight
	static Light Rig () {
		GameObject rig = Obj("[CameraRig]", Obj("Controllers"));
		GameObject eye = Obj("Camera (eye)", Obj("Camera (head)", rig));
		eye.tag = "MainCamera";
		// The eye stands 1.7 high at the origin facing +z, so targets at y 1.7 are at eye height
		// and the intro text at (0, 1.7, 3) lies straight ahead.
		eye.transform.position = new Vector3(0, 1.7f, 0);

		GameObject right = Obj("Controller (right)", rig);
		Obj("Controller (left)", rig);
		// The flashlight starts hidden; EnableObj on the right controller holds it, and the tests
		// expect it shown, and the left controller gone, after one frame.
		GameObject flashlight = Obj("mem_Flashlight_Prefab", right, false);
		flashlight.AddComponent<FlashlightController>();
		right.AddComponent<EnableObj>().obj = flashlight;

		Light spotlight = Lamp("Spotlight", flashlight);
		Clip<AudioSource>(spotlight.gameObject, 0.1f);
		Lamp("Point light", flashlight);
		GameObject model = Obj("flashlight_wTrigger", flashlight);
		GameObject glass = Obj("SGFlashlight", model);
		Obj("SG_Flashlight_Glass", glass).AddComponent<MeshRenderer>();
		Obj("SG_Flashlight_Bulb", glass).AddComponent<MeshRenderer>();
		Clip<Animation>(Obj("triggerGroup", model), 0.2f);
		return spotlight;
	}

	static void Intro () {
		Rig();
		Obj("GameManager").AddComponent<GazeSelectionManager>();

		IntroText words = Target("Intro", 0, 1.7f, 3).AddComponent<IntroText>();
		GameObject intro = words.gameObject;
		words.title = Obj("title", intro);
		words.presents = Obj("presents", intro, false).AddComponent<Renderer>().gameObject;
		words.ow = Obj("ow", intro);
		words.spotlight = Lamp("spotlight", intro);
		words.spotlight.gameObject.AddComponent<LightFlicker>().enabled = false;
		Clip<AudioSource>(words.spotlight.gameObject, 10);
		words.particles = Obj("particles", intro);
		words.instruct1 = Obj("instruct1", intro, false).AddComponent<TextMesh>().gameObject;
		words.instruct2 = Obj("instruct2", intro, false).AddComponent<TextMesh>().gameObject;
		words.music = Clip<AudioSource>(Obj("music", intro), 60);
		words.footsteps = Clip<AudioSource>(Obj("footsteps", intro), 3);
		words.lightsoutSFX = Clip<AudioSource>(Obj("lightsoutSFX", intro), 2);
		words.overlay = Obj("overlay", intro, false);
	}

	static void NewRoom () {
		Light flashlight = Rig();

		GameObject manager = Obj("GameManager");
		TimelineManager timeline = manager.AddComponent<TimelineManager>();
		timeline.heartbeat1 = Clip<AudioSource>(Obj("heartbeat1", manager), 60);
		timeline.heartbeat2 = Clip<AudioSource>(Obj("heartbeat2", manager), 60);
		timeline.heartbeat3 = Clip<AudioSource>(Obj("heartbeat3", manager), 60);
		manager.AddComponent<GazeSelectionManager>();
		manager.AddComponent<HangingDollGazeManager>().enabled = false;

		GameObject props = Obj("Props", Obj("Room"));
		Clip<AudioSource>(Obj("Clock", props), 3).gameObject.AddComponent<clockScript>();
		Target("radio", 3, 1.7f, 0, props).AddComponent<InteractableObjScript>();
		GameObject pictures = Obj("picture3", props);
		pictures.AddComponent<pictureScript>().pictures = new GameObject[] {
			Obj("photo1", pictures), Obj("photo2", pictures, false), Obj("photo3", pictures, false), Obj("photo4", pictures, false)
		};
		// The book at (2.1, 1.7, 2.1) is 45 degrees right of straight ahead, 2.1 across over 2.1
		// forward; the doll's pointing object mirrors it at 45 degrees left.
		bookScript book = Target("book", 2.1f, 1.7f, 2.1f, props).AddComponent<bookScript>();
		book.book = Obj("openBook", book.gameObject, false);
		book.closedBook = Obj("closedBook", book.gameObject);

		GameObject pointing = Target("dollPointObj", -2.1f, 1.7f, 2.1f);
		Clip<AudioSource>(pointing, 2);
		GameObject doll = pointing.AddComponent<pointDollScript>().doll = Obj("doll", pointing, false);
		GameObject head = Obj("head", doll);
		head.transform.position = pointing.transform.position;
		head.AddComponent<DollLook>().dollHead = head;

		chandelierScript chandelier = Target("chandelier", 0, 3.5f, 2).AddComponent<chandelierScript>();
		GameObject lit = chandelier.gameObject;
		Clip<AudioSource>(lit, 3);
		Clip<Animation>(lit, 3);
		chandelier.candles = new GameObject[] { Obj("candle1", lit), Obj("candle2", lit), Obj("candle3", lit) };
		chandelier.chandelierLight = Lamp("chandelierLight", lit);
		chandelier.girl = new GameObject[] { Obj("girl", lit) };
		chandelier.chair = Target("chair", -3, 0.5f, 0);
		chandelier.chair.AddComponent<InteractableObjScript>();
		Clip<AudioSource>(chandelier.chair, 2);
		Clip<Animation>(chandelier.chair, 2);
		chandelier.flashlight = flashlight;

		SteamVR_Overlay overlay = Obj("Overlay").AddComponent<SteamVR_Overlay>();
		dollScript hanging = Obj("HangingDoll").AddComponent<dollScript>();
		Clip<AudioSource>(hanging.gameObject, 2);
		hanging.doll = Obj("doll", hanging.gameObject, false);
		hanging.overlay = overlay;

		GameObject lights = Obj("Lights");
		Clip<AudioSource>(lights, 2);
		LightManager lightManager = lights.AddComponent<LightManager>();
		lightManager.lightning = Obj("Lightning", lights, false);
		// The lightning object gets a Light and an AudioSource because Lightning reads both
		// through GetComponent.
		lightManager.lightning.AddComponent<Light>();
		Clip<AudioSource>(lightManager.lightning, 3);
		lightManager.lightning.AddComponent<Lightning>();
		lightManager.smallLights = new Light[] { Lamp("lamp1", lights), Lamp("lamp2", lights) };
		lightManager.direcLight1 = Lamp("direcLight1", lights);
		lightManager.direcLight2 = Lamp("direcLight2", lights);
		lightManager.pointlight = Lamp("pointlight", lights);
		lightManager.lightPool = Lamp("lightPool", lights);
		lightManager.flashlight = flashlight;
		lightManager.overlay = overlay;
	}

	static void Credits () {
		// The credits need only a camera tagged MainCamera and QuitSisters, which the tests expect
		// to quit after about 30 seconds.
		Obj("Camera").tag = "MainCamera";
		Obj("Credits").AddComponent<QuitSisters>();
	}
}
