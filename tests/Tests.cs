/*
 * Each test rebuilds the scene with Scene.Fresh, runs it in Engine's fixed 0.02 s frames, and
 * asserts on the state of the scripts' fields and the stubs. Engine, Time, SceneManager and the
 * SDK events are static and shared, so the assembly turns off parallel tests and every test starts
 * by resetting them.
 */
using System;
using Assets.SyranexAPI.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	// An empty scene at time 0, with no handlers left on the SDKs' static events by earlier tests.
	public static (CabinFear cabin, CallAds ads, MediaPlayerSample screen, StartSwitchScript startSwitch) Fresh()
	{
		// Reset must come before Build, because each new GameObject adds itself to Engine.objects
		// and a later Reset would clear them. Reset also makes scene 0, the ads scene, active.
		Engine.Reset();
		SyranexAPI.TrialChanged = null;
		AndroidInAppPurchaseManager.ActionProductPurchased = null;
		return Program.Build();
	}

	public static int Active => SceneManager.GetActiveScene().buildIndex;
}

public class CabinFearTests
{
	[Fact]
	public void ShakesAfterTheLightChangesAndSettles()
	{
		var cabin = Scene.Fresh().cabin;
		Engine.Run(2);
		Assert.Equal(new Vector3(0, 0, 0), cabin.transform.position);
		cabin.l.color = new Color(1, 0.3f, 0.1f);
		Engine.Run(1);
		Assert.NotEqual(new Vector3(0, 0, 0), cabin.transform.position);
		Engine.Run(60);
		var p = cabin.transform.position;
		// A tolerance is used rather than equality, so any leftover offset below 1e-4 still counts
		// as settled.
		Assert.True(Math.Abs(p.x) + Math.Abs(p.y) + Math.Abs(p.z) < 1e-4);
	}
}

public class MediaPlayerSampleTests
{
	[Fact]
	public void ShowsThePlayersTextureOnceItPlays()
	{
		var scene = Scene.Fresh();
		var material = scene.screen.GetComponent<Renderer>().material;
		Engine.Run(1);
		Assert.Null(material.mainTexture);
		Engine.Run(2);
		// Same checks that the material holds the very Texture instance that the player's first
		// Play created.
		Assert.Same(scene.startSwitch.mediaPlayer.GetVideoTexture(), material.mainTexture);
	}
}

public class StartSwitchScriptTests
{
	[Fact]
	public void GazeHeldForTimeToActionStartsVideo1()
	{
		var startSwitch = Scene.Fresh().startSwitch;
		var head = SyranexController.vrCamera.vrCameraHeading;
		var audio = startSwitch.GetComponent<AudioSource>();
		Engine.Run(1);
		Assert.True(audio.isPlaying);
		// A yaw of 90 turns forward into (1, 0, 0). A ray that way from the origin passes 2 m from
		// the switch's centre at (0, 0, 2), well beyond the 0.5 radius.
		head.localEulerAngles = new Vector3(0, 90, 0);
		Engine.Run(1);
		Assert.False(audio.isPlaying);
		Assert.False(startSwitch.mediaPlayer.isPlaying);
		Assert.Equal(startSwitch.offAngle, startSwitch.switcht.transform.localPosition.z);

		head.localEulerAngles = new Vector3(0, 0, 0);
		// Stepping one frame at a time, for at most 150 frames (3 s), stops the loop on the frame
		// playback starts.
		for (int frame = 0; frame < 150 && !startSwitch.mediaPlayer.isPlaying; frame++)
			Engine.Run(Time.deltaTime);
		Assert.True(startSwitch.mediaPlayer.isPlaying);
		Assert.True(audio.isPlaying);
		Assert.False(startSwitch.lightSwitch.activeSelf);
		Assert.Equal(startSwitch.onAngle, startSwitch.switcht.transform.localPosition.z);
	}

	[Fact]
	public void RefusedTrialPausesVideo1AndCancelsTheSwap()
	{
		var startSwitch = Scene.Fresh().startSwitch;
		Engine.Run(61);
		Assert.True(startSwitch.mediaPlayer.isPlaying);
		// The licence stub always refuses, so the trial stays active. By 63 s video 1 is paused
		// after more than 59 s of play.
		Engine.Run(2);
		Assert.False(startSwitch.mediaPlayer.isPlaying);
		Assert.True(startSwitch.mediaPlayer.time > 59);
		Engine.Run(160);
		Assert.False(startSwitch.Ekran.activeSelf);
		Assert.False(startSwitch.mediaPlayer2.isPlaying);
	}

	[Fact]
	public void PurchaseResumesVideo1AndSwapsToVideo2()
	{
		var startSwitch = Scene.Fresh().startSwitch;
		Engine.Run(63);
		// A failed result must leave the video paused; only the successful one that follows
		// resumes it.
		AndroidInAppPurchaseManager.ActionProductPurchased(new BillingResult { isSuccess = false });
		Assert.False(startSwitch.mediaPlayer.isPlaying);
		AndroidInAppPurchaseManager.ActionProductPurchased(new BillingResult { isSuccess = true });
		Assert.True(startSwitch.mediaPlayer.isPlaying);

		// Run times add up to 217.2 s here, then 217.7 s and 237.7 s. Video 2 is 20 s long, so it
		// has ended by the last check.
		Engine.Run(154.2f);
		Assert.True(startSwitch.Ekran.activeSelf && startSwitch.Ekran2.activeSelf && startSwitch.Ekran0.activeSelf);
		Assert.True(startSwitch.mediaPlayer2.isPlaying);
		Engine.Run(0.5f);
		Assert.False(startSwitch.Ekran0.activeSelf || startSwitch.Ekran1.activeSelf);
		// A time of 0 shows that video 1 was stopped, since Stop resets time and Pause does not.
		Assert.Equal(0, startSwitch.mediaPlayer.time);

		Engine.Run(20);
		Assert.False(startSwitch.mediaPlayer2.isPlaying);
		Assert.True(startSwitch.Ekran0.activeSelf && startSwitch.Ekran1.activeSelf);
		Assert.False(startSwitch.Ekran.activeSelf || startSwitch.Ekran2.activeSelf);
	}
}

public class CallAdsTests
{
	[Fact]
	public void ShowsTheCachedAdOnceOnTheAdsSceneThenLoadsScene5()
	{
		var listener = Scene.Fresh().ads.ListenerManager;
		int cached = 0, shown = 0;
		listener.OnAdCashed += () => cached++;
		listener.OnAdStarted += () => shown++;
		Engine.Run(0.9f);
		Assert.Equal(0, cached);
		Engine.Run(0.2f);
		// The show clears the stub's cached flag, so a second request caches again. That gives 2
		// cached, 1 shown.
		Assert.Equal((2, 1, 5), (cached, shown, Scene.Active));
		Engine.Run(20);
		Assert.Equal(1, shown);
	}

	[Fact]
	public void ErrorsLoadScene5OnlyOnTheAdsScene()
	{
		var listener = Scene.Fresh().ads.ListenerManager;
		const string notCached = "vast3d:INTEGRATION:Video ad is not available in cache";
		Engine.Run(0.5f);
		SceneManager.LoadScene(3);
		// An error reported while another scene is active leaves that scene loaded.
		listener.OnErrorOccurred("timeout");
		Assert.Equal(3, Scene.Active);

		SceneManager.LoadScene(0);
		// On the ads scene, the "not available in cache" error alone does not load scene 5.
		listener.OnErrorOccurred(notCached);
		Assert.Equal(0, Scene.Active);
		listener.OnErrorOccurred("timeout");
		Assert.Equal(5, Scene.Active);

		// The trial's change requests an ad; its caching lifts the counter to 10 s.
		SceneManager.LoadScene(0);
		SyranexAPI.Instance.SetTrialLevelEndReached();
		listener.OnErrorOccurred(notCached);
		Assert.Equal(5, Scene.Active);
	}
}
