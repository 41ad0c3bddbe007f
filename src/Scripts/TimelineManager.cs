/*
 * Keeps the story's current segment as a singleton and advances it one step per NextSegment call,
 * from Start through Radio, Blackout and Hanging to End. Setting StorySeg runs that segment's
 * entry actions, such as enabling the radio collider, triggering the book, swapping heartbeat
 * loops and advancing the picture, and resets timer. Update uses timer to trigger the clock one
 * second into Start and to load the credits scene 1.5 seconds into End.
 */
using UnityEngine;

public class TimelineManager : MonoBehaviour {

	public enum StorySegment { Start, Radio, Blackout, Hanging, End }

	public float timer;

	private clockScript clock;
	private GameObject radio;
	private pictureScript picture;

	public AudioSource heartbeat1;
	public AudioSource heartbeat2;
	public AudioSource heartbeat3;

	private bool endCreds;

	private static TimelineManager instance;
	public static TimelineManager main {
		get {
			return instance;
		}
	}

	public StorySegment storySeg;

	public StorySegment StorySeg {
		get {
			return storySeg;
		} set {
			// Assigning the public field storySeg directly skips these entry actions; only this
			// property runs them.
			storySeg = value;

			switch (storySeg) {
			case StorySegment.Start:

				break;

			case StorySegment.Radio:

				// radio and picture are looked up in Start, so this setter must not run before
				// Start has run.
				radio.GetComponent<BoxCollider>().enabled = true;
				GameObject.Find("Room/Props/book").GetComponent<bookScript>().Trigger();
					
				picture.NextPicture();

				timer = 0;
				break;

			case StorySegment.Blackout:

				heartbeat1.Stop();
				heartbeat2.Play();

				picture.NextPicture();

				timer = 0;

				break;

			case StorySegment.Hanging:

				heartbeat2.Stop();
				heartbeat3.Play();

				picture.NextPicture();

				timer = 0;

				break;

			case StorySegment.End:

				timer = 0;

				break;

			default:
				break;
			}
		
		}
	}

	/// <summary>
	/// A second instance destroys only this component, not its GameObject, and still stops its own
	/// heartbeat sources below.
	/// </summary>
	void Awake() {
		//Creates singleton
		if (instance == null) {
			//If there's no instance, make this the instance.
			instance = this;
		} else {
			//If there is, destroy this instance.
			Destroy(this);
		}

		heartbeat2.Stop();
		heartbeat3.Stop();
	}
	
	
	void Start () {

		clock = GameObject.Find("Room/Props/Clock").GetComponent<clockScript>();
		radio = GameObject.Find("Room/Props/radio");
		radio.GetComponent<BoxCollider>().enabled = false;
		picture = GameObject.Find("Room/Props/picture3").GetComponent<pictureScript>();

	}
	

	void Update () {

		timer += Time.deltaTime;

		switch (storySeg) {
		case StorySegment.Start:

			if (timer > 1f) {
				if (!clock.triggered) {
					clock.Trigger();
				}
			}

			break;

		case StorySegment.Radio:
	
			break;

		case StorySegment.Blackout:

			break;

		case StorySegment.Hanging:

			break;

		case StorySegment.End:

			if (timer > 1.5f && !endCreds) {
				SteamVR_LoadLevel.Begin("credits", false, 2.0f, 0, 0, 0, 1);
				// Prevents the level load from being started again on later frames.
				endCreds = true;
			}

			break;

		default:
			break;
		}

	}

	public void NextSegment() {

		switch (storySeg) {
		case StorySegment.Start:
			StorySeg = StorySegment.Radio;
			break;
		case StorySegment.Radio:
			StorySeg = StorySegment.Blackout;
			break;

		case StorySegment.Blackout:
			StorySeg = StorySegment.Hanging;
			break;

		case StorySegment.Hanging:
			StorySeg = StorySegment.End;
			break;

		// End has no next segment, so calling NextSegment here changes nothing.
		case StorySegment.End:

			break;
		
		}

		print (StorySeg);
		
	}
}
