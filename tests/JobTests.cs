/*
 * Plays the scenes that Host builds, frame by frame, with the player's moves, and checks what the
 * scripts do: lights, sounds, which children are shown, the story segment and the level asked for
 * next. Lookups go by the hierarchy paths that Host gives its objects, and Flickers samples a
 * light once per frame while playing. The engine's state is static, so each test rebuilds a scene
 * through Host.Load, directly or through Host.Main, before playing it, and tests run one at a
 * time.
 */
using System.IO;
using UnityEngine;
using Xunit;

//the engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//Each test loads a scene as the example does and plays it with the player's moves
public class JobTests {

	/// <summary>
	/// The flashlight's full path as Rig builds it; GameObject.Find reaches it only while the
	/// flashlight is active.
	/// </summary>
	const string FLASHLIGHT = "Controllers/[CameraRig]/Controller (right)/mem_Flashlight_Prefab";

	/// <summary>
	/// A missing or inactive object makes Find return null and the lookup throw, which fails the
	/// test as an error rather than a failed assertion.
	/// </summary>
	static T Get<T> (string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	/// <summary>
	/// Transform.Find, unlike GameObject.Find, also returns inactive children, so Shown can report
	/// a hidden child; the parent itself must be active.
	/// </summary>
	static bool Shown (string parent, string child) { return GameObject.Find(parent).transform.Find(child).gameObject.activeSelf; }

	static TimelineManager.StorySegment Story () { return TimelineManager.main.StorySeg; }

	//whether the light was both on and off, frame by frame, for that long
	static bool Flickers (Light light, float seconds) {
		bool on = false, off = false;
		// One sample per frame: over 2 seconds that is about 120 frames, and the result is true
		// only if the light was seen both on and off among them.
		for (float t = 0; t < seconds; t += Host.STEP) {
			Host.Wait(Host.STEP);
			on |= light.enabled;
			off |= !light.enabled;
		}
		return on && off;
	}

	[Fact]
	public void IntroRunsToTheInstructionThenTwoPressesLoadTheRoom () {
		//the engine binds each script to its objects by the script's file name
		foreach (string dir in new[] {"Assets", "Scripts"})
			foreach (string file in Directory.GetFiles("../../../../src/" + dir, "*.cs", SearchOption.AllDirectories))
				Assert.True(typeof(IntroText).Assembly.GetType(Path.GetFileNameWithoutExtension(file)) != null, file);
		Host.Load("intro");
		Host.Wait(2);
		Host.Trigger(); //too early: changes nothing
		Host.Wait(30);
		Assert.True(Shown("Intro", "instruct1"));
		Assert.Equal(IntroText.IntroTimeline.TurnOn, Get<IntroText>("Intro").timeline);
		Host.Trigger();
		Host.Wait(1);
		Assert.False(Shown("Intro", "title")); //the title comes while the player looks away
		// Looking at the flashlight in the right hand turns the player away from the intro text
		// straight ahead.
		Host.Look("mem_Flashlight_Prefab");
		Host.Wait(4.5f);
		Assert.True(Shown("Intro", "title") && Shown("Intro", "instruct2"));
		Host.Trigger();
		Host.Wait(2.5f);
		Assert.NotNull(Get<TimelineManager>("GameManager"));
	}

	[Fact]
	public void FlashlightTurnsOnAndOffFlickersAndStaysOffOnceDisabled () {
		Host.Load("test_newroom");
		Host.Wait(0.1f);
		Light spot = Get<Light>(FLASHLIGHT + "/Spotlight");
		Material glass = Get<Renderer>(FLASHLIGHT + "/flashlight_wTrigger/SGFlashlight/SG_Flashlight_Glass").material;
		Host.Trigger();
		Assert.True(spot.enabled && Get<Light>(FLASHLIGHT + "/Point light").enabled);
		Assert.NotEqual(Color.black, glass.GetColor("_EmissionColor"));
		Assert.True(spot.GetComponent<AudioSource>().isPlaying);
		Get<FlashlightController>(FLASHLIGHT).FlashlightFlicker(true);
		Assert.True(Flickers(spot, 2));
		Host.Trigger();
		Assert.Equal(Color.black, glass.GetColor("_EmissionColor"));
		// Once off, a flicker that is still running must not light the spotlight again.
		Assert.False(Flickers(spot, 2) || spot.enabled);
		Get<FlashlightController>(FLASHLIGHT).DisableFlashlight();
		// After DisableFlashlight a trigger press no longer turns the spotlight on.
		Host.Trigger();
		Assert.False(spot.enabled);
	}

	[Fact]
	public void GazeMarksWhatThePlayerFacesSeenAndUnseenOnceTurnedFrom () {
		Host.Load("test_newroom");
		InteractableObjScript chair = Get<InteractableObjScript>("chair");
		Host.Look("chair");
		Host.Wait(0.1f);
		Assert.True(chair.seen);
		Host.Look("book");
		Host.Wait(0.1f);
		Assert.False(chair.seen);
	}

	[Fact]
	public void IntroSpotlightFlickersUntilTheLightsGoOut () {
		Host.Load("intro");
		Light spotlight = Get<Light>("Intro/spotlight");
		Host.Wait(7.7f);
		Assert.True(Flickers(spotlight, 1));
		Host.Wait(0.5f);
		Assert.False(Flickers(spotlight, 2) || spotlight.enabled);
	}

	[Fact]
	public void BlackOutPutsTheLightsOutAndBringsTheDirectionalLightsBackUp () {
		Host.Load("test_newroom");
		Host.Wait(0.1f);
		Host.Trigger();
		LightManager lights = Get<LightManager>("Lights");
		// From here the test expects the directional light at 0 about 1.4 s on, between 0.1 and
		// 0.15 at 2.5 s and near 0.25 at 4 s.
		lights.BlackOut(0.25f, 2);
		Assert.False(lights.smallLights[0].enabled || Get<Light>(FLASHLIGHT + "/Spotlight").enabled);
		Host.Wait(1.4f);
		Assert.Equal(0, lights.direcLight1.intensity);
		Host.Wait(1.1f);
		Assert.InRange(lights.direcLight1.intensity, 0.1f, 0.15f);
		Host.Wait(1.5f);
		Assert.InRange(lights.direcLight1.intensity, 0.24f, 0.26f);
	}

	[Fact]
	public void DollsHeadTurnsToThePlayerAsTheyMove () {
		Host.Load("test_newroom");
		Host.Wait(0.1f);
		Get<pointDollScript>("dollPointObj").Trigger();
		Transform head = GameObject.Find("dollPointObj/doll/head").transform;
		Transform eye = GameObject.FindGameObjectWithTag("MainCamera").transform;
		foreach (Vector3 place in new[] { new Vector3(1, 1.7f, 0), new Vector3(-1, 0.5f, 1) }) {
			eye.position = place;
			Host.Wait(0.1f);
			// Within one degree: the head must face the eye from each new place after about six
			// frames.
			Assert.InRange(Vector3.Angle(head.forward, eye.position - head.position), 0, 1);
		}
	}

	[Fact]
	public void EnableObjShowsTheFlashlightAndHidesTheLeftController () {
		Host.Load("intro");
		Assert.Null(GameObject.Find(FLASHLIGHT));
		Host.Wait(Host.STEP);
		Assert.NotNull(GameObject.Find(FLASHLIGHT));
		Assert.Null(GameObject.Find("Controller (left)"));
	}

	[Fact]
	public void CreditsQuitAfterThirtySecondsNotBefore () {
		Host.Load("credits");
		// 29.5 s and then 30.5 s bracket the 30 s quit.
		Host.Wait(29.5f);
		Assert.False(Application.hasQuit);
		Host.Wait(1);
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void RoomStoryRunsFromTheClockToTheCredits () {
		Host.Load("test_newroom");
		// Just over a second in, the clock's chime plays while the story is still at Start; when
		// it ends, clockScript moves the story on.
		Host.Wait(1.1f);
		Assert.True(Get<AudioSource>("Room/Props/Clock").isPlaying);
		Assert.Equal(TimelineManager.StorySegment.Start, Story());
		Host.Wait(3.1f);
		Assert.Equal(TimelineManager.StorySegment.Radio, Story());
		Assert.True(Get<BoxCollider>("Room/Props/radio").enabled);
		Assert.False(Shown("Room/Props/picture3", "photo1"));
		Assert.True(Shown("Room/Props/picture3", "photo2"));
		Host.Wait(3.1f);
		Assert.True(Shown("Room/Props/book", "openBook"));
		Assert.Equal(TimelineManager.StorySegment.Radio, Story()); //the clock moves it on once
		TimelineManager.main.NextSegment();
		Assert.True(Get<AudioSource>("GameManager/heartbeat2").isPlaying && Shown("Room/Props/picture3", "photo3"));
		TimelineManager.main.NextSegment();
		Assert.Equal(TimelineManager.StorySegment.Hanging, Story());
		Assert.False(Get<AudioSource>("GameManager/heartbeat2").isPlaying);
		Assert.True(Get<AudioSource>("GameManager/heartbeat3").isPlaying && Shown("Room/Props/picture3", "photo4"));
		TimelineManager.main.NextSegment();
		// The last segment asks for the credits through SteamVR_LoadLevel; loading stays set until
		// Wait reaches loadTime and loads the level.
		Host.Wait(1.6f);
		Assert.Equal("credits", SteamVR_LoadLevel.loading);
	}

	[Fact]
	public void BookOpensUnseenAndLookedAtStartsTheDollThatBlacksTheRoomOutWhenSeen () {
		Host.Load("test_newroom");
		Host.Look("book");
		// Nine seconds of looking at the book leave it shut; it opens while the player faces the
		// radio.
		Host.Wait(9);
		Assert.False(Shown("Room/Props/book", "openBook"));
		Host.Look("radio");
		Host.Wait(3.2f);
		Assert.True(Shown("Room/Props/book", "openBook"));
		Host.Look("book");
		Host.Wait(10.2f);
		Assert.True(Shown("dollPointObj", "doll"));
		Host.Wait(4);
		Assert.Equal(TimelineManager.StorySegment.Radio, Story());
		Host.Look("dollPointObj");
		Host.Wait(3.2f);
		Assert.False(Shown("dollPointObj", "doll") || Get<LightManager>("Lights").smallLights[0].enabled);
		Assert.Equal(TimelineManager.StorySegment.Blackout, Story());
		Host.Wait(5);
		Assert.Equal(TimelineManager.StorySegment.Hanging, Story());
	}

	[Fact]
	public void ChandelierLightsThenTheChairPlaysTheGirlAppearsAndSeenItBringsTheHangingDoll () {
		Host.Load("test_newroom");
		Host.Wait(0.1f);
		// Jumping straight to the Hanging segment skips the earlier story.
		TimelineManager.main.StorySeg = TimelineManager.StorySegment.Hanging;
		Host.Trigger();
		Host.Wait(10.2f);
		Assert.True(Shown("chandelier", "candle1"));
		Host.Wait(4.5f);
		Assert.True(Shown("chandelier", "candle3"));
		Assert.InRange(Get<Light>("chandelier/chandelierLight").intensity, 0.29f, 0.31f);
		Assert.False(Get<AudioSource>("chair").isPlaying);
		Host.Look("chair");
		Host.Wait(3.2f);
		Assert.True(Get<Animation>("chair").isPlaying);
		Host.Wait(2);
		Assert.True(Shown("chandelier", "girl"));
		Assert.True(Flickers(Get<Light>(FLASHLIGHT + "/Spotlight"), 1));
		Host.Look("chandelier");
		Host.Wait(1.7f);
		Assert.False(Shown("chandelier", "girl") || Get<FlashlightController>(FLASHLIGHT).flashlightEnabled);
		Assert.True(Shown("HangingDoll", "doll"));
	}

	[Fact]
	public void HangingDollAppearsWithABlackoutAndSeenEndsTheStory () {
		Host.Load("test_newroom");
		Host.Wait(0.1f);
		TimelineManager.main.StorySeg = TimelineManager.StorySegment.Hanging;
		Host.Look("chandelier");
		// Appear puts the small lights out at once, before any frame plays.
		Get<dollScript>("HangingDoll").Appear();
		Assert.False(Get<LightManager>("Lights").smallLights[0].enabled);
		Host.Wait(2);
		Assert.False(Get<AudioSource>("HangingDoll").isPlaying);
		Host.Look("HangingDoll");
		Host.Wait(1.2f);
		Light lightning = Get<Light>("Lights/Lightning");
		Assert.True(Get<AudioSource>("HangingDoll").isPlaying && lightning.intensity > 0.1f);
		Assert.Equal(1, Get<SteamVR_Overlay>("Overlay").alpha);
		Assert.Equal(TimelineManager.StorySegment.End, Story());
		Host.Wait(2);
		// Lightning keeps 1 - 3 × STEP = 0.95 of its intensity each frame, so after 2 s, about 120
		// frames, about 0.002 of the flash remains.
		Assert.InRange(lightning.intensity, 0, 0.01f);
	}

	[Fact]
	public void PlaythroughPlaysFromTheIntroToTheCreditsQuit () {
		// The playthrough file replaces standard input, so Main reads its moves until the credits
		// quit.
		System.Console.SetIn(new StringReader(File.ReadAllText("../../../../example/playthrough.txt")));
		Host.Main(new string[0]);
		Assert.True(Application.hasQuit);
	}
}
