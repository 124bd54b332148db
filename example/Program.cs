// The engine's part: builds the scene as the editor would, wires the fields as the scene does,
// then runs 70 seconds of frames with the VR head aimed at the start switch.
using AirpushSDK;
using Assets.SyranexAPI.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static (CabinFear cabin, CallAds ads, MediaPlayerSample screen, StartSwitchScript startSwitch) Build()
	{
		// The head sits at the origin looking along +z, at the switch 2 m ahead.
		SyranexController.vrCamera.vrCameraHeading = new GameObject().transform;

		var cabin = new GameObject().AddComponent<CabinFear>();
		cabin.l = new GameObject().AddComponent<Light>();
		cabin.l.color = new Color(1, 1, 1);

		// The starting scene, 0, is the ads scene.
		var adObject = new GameObject();
		var ads = new GameObject().AddComponent<CallAds>();
		ads.m_adManager = adObject.AddComponent<CallAdManager>();
		ads.ListenerManager = adObject.AddComponent<AdListenerManager>();
		ads._adsSceneIndex = 0;

		var switchObject = new GameObject();
		switchObject.transform.position = new Vector3(0, 0, 2);
		switchObject.AddComponent<Collider>();
		switchObject.AddComponent<AudioSource>();
		var startSwitch = switchObject.AddComponent<StartSwitchScript>();
		startSwitch.mediaPlayer = new GameObject().AddComponent<MediaPlayerCtrl>();
		startSwitch.mediaPlayer.length = 300;
		startSwitch.mediaPlayer2 = new GameObject().AddComponent<MediaPlayerCtrl>();
		startSwitch.mediaPlayer2.length = 20;
		startSwitch.Ekran = new GameObject();
		startSwitch.Ekran2 = new GameObject();
		startSwitch.Ekran0 = new GameObject();
		startSwitch.Ekran1 = new GameObject();
		startSwitch.lightSwitch = new GameObject();
		startSwitch.switcht = new GameObject();
		startSwitch.startSwitchSound = new GameObject();
		startSwitch.startSwitchSound.SetActive(false);
		startSwitch.timeToAction = 2;
		startSwitch.timeToPauseAction = 1000;
		startSwitch.onAngle = 0.03f;
		startSwitch.offAngle = -0.03f;

		var screenObject = new GameObject();
		screenObject.AddComponent<Renderer>();
		var screen = screenObject.AddComponent<MediaPlayerSample>();
		screen.MediaPlayerComponent = startSwitch.mediaPlayer.gameObject;

		return (cabin, ads, screen, startSwitch);
	}

	static void Main()
	{
		var scene = Build();
		Engine.Run(5);
		// The light's animation flickers it once.
		scene.cabin.l.color = new Color(1, 0.3f, 0.1f);
		Engine.Run(65);

		var pose = scene.cabin.transform.position;
		var video = scene.startSwitch.mediaPlayer;
		Debug.Log($"t={Time.time:F0} s: cabin at ({pose.x:F4}, {pose.y:F4}, {pose.z:F4}), screen texture set: " +
			$"{scene.screen.GetComponent<Renderer>().material.mainTexture != null}, scene {SceneManager.GetActiveScene().buildIndex}, " +
			$"video 1 {(video.isPlaying ? "playing" : "paused")} at {video.time:F1} s");
	}
}
