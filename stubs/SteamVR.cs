// Stand-in for the SteamVR plugin (the HTC Vive for Unity), which no registry serves: only the members that src/ and example/ call.
// The host holds and releases the controllers' triggers, and loads the level that SteamVR_LoadLevel asks for.
using UnityEngine;

namespace Valve.VR {
	public enum ETrackedDeviceClass { Invalid, HMD, Controller }
}

public class SteamVR_Controller {

	public enum DeviceRelation { Leftmost, Rightmost }

	public class ButtonMask {
		public const ulong Trigger = 1ul << 33;
	}

	public class Device {
		float downTime = -1;
		float upTime = -1;

		//the host presses or lets go between two frames: the next frame sees it
		public void SetTrigger (bool down) {
			if (down) downTime = Time.time;
			else upTime = Time.time;
		}

		public bool GetPressDown (ulong buttonMask) { return downTime == Time.time; }
		public bool GetPressUp (ulong buttonMask) { return upTime == Time.time; }
	}

	static Device[] devices = { new Device(), new Device(), new Device() };

	//1 is the left controller, 2 the right
	public static int GetDeviceIndex (DeviceRelation relation, Valve.VR.ETrackedDeviceClass deviceClass) {
		return relation == DeviceRelation.Leftmost ? 1 : 2;
	}

	public static Device Input (int deviceIndex) { return devices[deviceIndex]; }
}

public class SteamVR_LoadLevel : MonoBehaviour {

	//the level asked for, and the time its fade out ends, when the host loads it
	public static string loading;
	public static float loadTime;

	public static void Begin (string levelName, bool showGrid = false, float fadeOutTime = 0.5f, float r = 0, float g = 0, float b = 0, float a = 1) {
		loading = levelName;
		loadTime = Time.time + fadeOutTime;
		print("load " + levelName);
	}
}

public class SteamVR_Overlay : MonoBehaviour {
	public float alpha;
}
