/*
 * Survives scene loads, requests a vast3d ad one second after start, and shows it once the ads
 * scene is active and ten seconds have passed. When the ad is destroyed it leaves the ads scene
 * for scene 5 and requests the next ad. Ad listener events drive the flow, and the counter and
 * cached flag are shared between the handlers and Update.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.SyranexAPI.Scripts;
using AirpushSDK;
using TFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CallAds : MonoBehaviour 
{
    public CallAdManager m_adManager;
    public AdListenerManager ListenerManager;

    [SerializeField]
    public int _adsSceneIndex;

    /// <summary>
    /// Set as soon as a request is made rather than when the ad arrives; cleared when the ad is
    /// shown.
    /// </summary>
    private bool IsVideoCashed { get; set; }

    private float _counter;

    private void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    // Use this for initialization
    void Start () 
    {
        SyranexAPI.TrialChanged += TrialChanged;

		ListenerManager.OnErrorOccurred 	+= OnErrorOccurred;
		ListenerManager.OnAdStarted 		+= OnAdStarted;
		ListenerManager.OnAdDestroyed 		+= OnAdDestroyed;
		ListenerManager.OnAdCashed 			+= AdCashed;
        StartCoroutine("waitTime");
    }

    private void TrialChanged(object sender, System.EventArgs e)
    {
        if (!SyranexAPI.Instance.TrialActive)
            return;
        Debug.Log("Start Cash!!!!");
        m_adManager.call_Vast3D();
        IsVideoCashed = true;
    }

	// Update is called once per frame
	void Update () 
    {
        // Counts from startup across scenes, so the first ad waits at least ten seconds; AdCashed
        // jumps it to 10 so a ready ad shows at once.
        _counter += Time.deltaTime;
        if(SceneManager.GetActiveScene().buildIndex == _adsSceneIndex)
	        if (IsVideoCashed && _counter >= 10f)
	        {
	            Debug.Log("Show Cashed Ad");
	            IsVideoCashed = false;
	            m_adManager.call_ShowCachedAd();
	        }
	}

	void OnAdDestroyed()
    {
		DEBUG.Log("Ads Destroyed");
	    if (SceneManager.GetActiveScene().buildIndex == _adsSceneIndex)
		    SceneManager.LoadScene(5);
        DownloadVideoReqest();
    }

	void OnAdStarted()
    {
        Debug.Log("Show Video");
    }

    void OnErrorOccurred(string error)
    {
        Debug.Log("OnErrorOccurred");
        // Errors away from the ads scene are ignored; on it, an ad already in cache is shown, and any
        // other error but a missing cache returns to scene 5.
        if (SceneManager.GetActiveScene().buildIndex != _adsSceneIndex)
            return;
        if (error.Equals("ErrorType: INTEGRATION, Message: vast3d ad available in cache, request ignored."))
        {
            Debug.Log("Show already Cashed Ad");
            m_adManager.call_ShowCachedAd();     
            return;
        }
        Debug.Log(error);
        if (error.Equals("vast3d:INTEGRATION:Video ad is not available in cache"))
        {
            Debug.Log("MAMA MIA");
            // Marks the request as pending again, and once the ten seconds are up moves on to
            // scene 5 instead of waiting.
            IsVideoCashed = true;
            if(_counter >= 10f)
                SceneManager.LoadScene(5);
        }
        else
        {
            Debug.Log("OnErrorOccurred in ads");
            SceneManager.LoadScene(5);
        }
    }

    void AdCashed()
    {
        _counter = 10f;
    }

    IEnumerator waitTime()
    {
        yield return new WaitForSeconds(1f);
        DownloadVideoReqest();
    }

    private void DownloadVideoReqest()
    {
        Debug.Log("Start Cash!!!!");
        m_adManager.call_Vast3D();
        IsVideoCashed = true;
    }

    
}
