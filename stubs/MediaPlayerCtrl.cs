// Stand-in for the video player plug-in: it decodes nothing; a video of the scene's length plays on
// Time, and its texture is a blank placeholder made by the first Play.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public delegate void VideoEnd();
	public delegate void VideoReady();

	public VideoEnd OnEnd;
	public VideoReady OnReady;
	public float length;
	public float time { get; private set; }
	public bool isPlaying { get; private set; }
	Texture texture;

	public Texture GetVideoTexture() => texture;

	public void Play()
	{
		if (texture == null)
		{
			texture = new Texture();
			OnReady?.Invoke();
		}
		isPlaying = true;
	}

	public void Pause() => isPlaying = false;

	public void Stop()
	{
		isPlaying = false;
		time = 0;
	}

	void Update()
	{
		if (!isPlaying)
			return;
		time += Time.deltaTime;
		if (time >= length)
		{
			Stop();
			OnEnd?.Invoke();
		}
	}
}
