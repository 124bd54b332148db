/*
 * Runs a gaze-activated start switch: while the VR camera's forward ray hits this object's
 * collider, a press timer fills, the attached AudioSource plays and the switch model slides toward
 * its on position. When the timer reaches timeToAction, the first media player starts, the switch
 * hides and a cooldown of timeToPauseAction begins. Timed Invoke calls later swap the screen
 * objects over to the second player and check whether the application is available, pausing
 * playback if not. A successful purchase resumes playback and schedules the swap again.
 */
using Assets.SyranexAPI.Scripts;
using UnityEngine;

public class StartSwitchScript : MonoBehaviour
{
    public MediaPlayerCtrl mediaPlayer;
    public MediaPlayerCtrl mediaPlayer2;
    public float timeToAction;
    public float timeToPauseAction;
    private float lastActionTime;
    public float onAngle;
    public float offAngle;
    private float pressingTime;
    public GameObject startSwitchSound;
    public GameObject lightSwitch;
    public GameObject switcht;
    private GameObject plr;

    public GameObject Ekran;
    public GameObject Ekran2;

    public GameObject Ekran0;
    public GameObject Ekran1;

    private void Start()
    {
        // Backdating by one cooldown lets the switch respond from the first frame instead of
        // waiting out a pause.
        lastActionTime = Time.time - timeToPauseAction;
        mediaPlayer2.OnEnd = HandleVideoEnd;

        mediaPlayer.OnReady = HandleVideoReady;

        Ekran.SetActive(false);
        Ekran2.SetActive(false);

        AndroidInAppPurchaseManager.ActionProductPurchased += ActionProductPurchased;
    }

    private void NextSlide()
    {
        Ekran.SetActive(true);
        Ekran2.SetActive(true);
        mediaPlayer2.Play();

        // The second screens are shown first, and the first set is hidden half a second later.
        Invoke("NextSlide2", 0.5f);
    }

    private void NextSlide2()
    {
        Ekran0.SetActive(false);
        Ekran1.SetActive(false);
        mediaPlayer.Stop();
    }
    
    /// <summary>
    /// Restores the first screen set once the second video finishes.
    /// </summary>
    private void HandleVideoEnd()
    {
        print("video stopped");

        Ekran0.SetActive(true);
        Ekran1.SetActive(true);

        Ekran.SetActive(false);
        Ekran2.SetActive(false);
    }

    private void HandleVideoReady()
    {
        print("video is ready");
    }

    private void Update()
    {
        // Cooldown gate: with timeToPauseAction 10 and an action at t=5, gaze is ignored until t
        // passes 15.
        if (Time.time - lastActionTime > timeToPauseAction)
        {
            if (!lightSwitch.activeSelf)
            {
                lightSwitch.SetActive(true);
            }

            Ray ray = new Ray(SyranexController.vrCamera.vrCameraHeading.position, SyranexController.vrCamera.vrCameraHeading.TransformDirection(Vector3.forward));
            RaycastHit hit;
            // The ray only tests this object's own collider, up to 100 units away.
            if (GetComponent<Collider>().Raycast(ray, out hit, 100.0f))
            {
                pressingTime += Time.deltaTime;

                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Play();
                }

                if (pressingTime >= timeToAction)
                {
                    Ekran0.SetActive(true);
                    Ekran1.SetActive(true);

                    Ekran.SetActive(false);
                    Ekran2.SetActive(false);

                    mediaPlayer.Play();

                    lightSwitch.SetActive(false);
                    lastActionTime = Time.time;

                    // Both delays are in seconds and run from this activation.
                    Invoke("NextSlide", 214);
                    Invoke("TrialCheck", 60);

                    Instantiate(startSwitchSound);
                }
                else
                {
                    lightSwitch.SetActive(true);
                }
                // Clamping keeps the fill fraction below at most 1.
                pressingTime = Mathf.Min(pressingTime, timeToAction);
            }
            else
            {
                if (GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Stop();
                }

                // Drains five times faster than it fills; with timeToAction 2, a full timer
                // empties in 0.4 s.
                pressingTime -= 5.0f * Time.deltaTime;
                pressingTime = Mathf.Max(pressingTime, 0.0f);
            }
        }
        else
        {
            if (GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Stop();
            }

            pressingTime -= 5.0f * Time.deltaTime;
            pressingTime = Mathf.Max(pressingTime, 0.0f);
        }

        // Fill fraction drives the switch's local z; pressingTime 1 of timeToAction 2 gives 0.5,
        // halfway from offAngle to onAngle.
        float angle = pressingTime / timeToAction;
        switcht.transform.localPosition = new Vector3(-0.1156f, 0.094f, Mathf.Lerp(offAngle, onAngle, angle));
    }

    private void TrialCheck()
    {
        SyranexAPI.Instance.SetTrialLevelEndReached();

        if (!SyranexAPI.Instance.CheckIsApplicationAvailable())
        {
            mediaPlayer.Pause();
            // Cancelling the pending NextSlide keeps the screens from switching while playback is
            // paused.
            CancelInvoke("NextSlide");
        }
    }

    void ActionProductPurchased(BillingResult obj)
    {
        if (obj.isSuccess)
        {
            mediaPlayer.Play();
            // Resumes the first video and reschedules the screen swap 154 seconds later.
            Invoke("NextSlide", 154);
            AndroidInAppPurchaseManager.ActionProductPurchased -= ActionProductPurchased;
        }
    }
}
