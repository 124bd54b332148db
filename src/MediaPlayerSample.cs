/*
 * Puts the video texture from MediaPlayerComponent's MediaPlayerCtrl onto this object's material,
 * trying at start and then each frame until the texture is non-null.
 */
using UnityEngine;

public class MediaPlayerSample: MonoBehaviour {
	
	private bool loaded;
	
	public GameObject MediaPlayerComponent;
	
	// Use this for initialization
	void Start () {
		if( MediaPlayerComponent.GetComponent<MediaPlayerCtrl>().GetVideoTexture() != null ) {
			GetComponent<Renderer>().material.mainTexture =
				MediaPlayerComponent.GetComponent<MediaPlayerCtrl>().GetVideoTexture();
			loaded = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Once loaded is set, the texture is never fetched again, so a different texture returned
		// later is not applied.
		if( !loaded && MediaPlayerComponent.GetComponent<MediaPlayerCtrl>().GetVideoTexture() != null ) {
			GetComponent<Renderer>().material.mainTexture =
				MediaPlayerComponent.GetComponent<MediaPlayerCtrl>().GetVideoTexture();
			loaded = true;
		}
	}
}
