/*
 * Persistent singleton that runs the game's start-up. It tracks a small state machine, plays the
 * splash fades, and swaps scenes behind the loader clip. It also owns the one music source and
 * places the back arrow. Update moves the state from init to splash on its first frame.
 * FadeInStartSequence and SceneShift then run as coroutines that wait on timers or clip playback.
 * Other scripts reach it through the static main field set in Awake and again in Start.
 */
using UnityEngine;
using System.Collections;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Static handle to the live instance, assigned in both Awake and Start, so other scripts can
    /// call JumpToScene, PlayMusic and the rest without a reference.
    /// </summary>
    public static Main main = null;
    public enum eFenlatiaGameState
    {   init,
        splash,
        doingstuff,
    }

    /// <summary>
    /// When true, the init step skips the async load of the opening scene, the splash sequence and
    /// the analytics session, and just snaps the black fade layer to its last frame.
    /// </summary>
    public static bool isLoadedFromScene;

    public Object[] scenes;

    [SerializeField]
    private FlashMovieClip loader;

    [SerializeField]
    private FlashMovieClip blackFadeLayer;

    [SerializeField]
    private FlashMovieClip greenFadeLayer;

    [SerializeField]
    private FlashMovieClip icons;

    [SerializeField]
    private BackArrow backarrow;

    /// <summary>
    /// Starts at init; the first Update moves it to splash. During FadeInStartSequence it is
    /// doingstuff until the sequence ends and sets splash again. Update takes no action in splash
    /// or doingstuff.
    /// </summary>
    public eFenlatiaGameState state = eFenlatiaGameState.init;

    public Camera mycam;
    public GameBase curGameScene = null;

    void Awake()
    {
        main = this;
    }
	// Use this for initialization
	void Start ()
    {
        main = this;
        // Keeps this object alive across the LoadLevelAsync calls made below, so the coroutines
        // and the music source survive scene changes.
        DontDestroyOnLoad(this);

        // The flag is only set when the device model string matches one of these exact values; any
        // other model leaves isKindle false.
        if ((SystemInfo.deviceModel == "Amazon Kindle Fire") || (SystemInfo.deviceModel == "Amazon KFOT") || (SystemInfo.deviceModel == "Amazon KFTT") ||
            (SystemInfo.deviceModel == "Amazon KFJWI") || (SystemInfo.deviceModel == "Amazon KFJWA") || (SystemInfo.deviceModel == "Amazon KFSOWI"))
        {
            isKindle = true;
        }
	}

    bool isKindle = false;
    bool firstUpdate = true;

    /// <summary>
    /// Restores free rotation two seconds after Update forced the opposite landscape orientation;
    /// the trailing wait has no effect on the result.
    /// </summary>
    IEnumerator kindleBackToAutoRotate()
    {
        yield return new WaitForSeconds(2);
        Screen.orientation = ScreenOrientation.AutoRotation;
        yield return new WaitForSeconds(4);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Runs once, on the first frame, for flagged devices: LandscapeRight becomes LandscapeLeft
        // and vice versa, then the coroutine switches back to AutoRotation. A portrait orientation
        // is left unchanged but still gets the auto-rotate reset.
        if (isKindle && firstUpdate)
        {
            firstUpdate = false;

            if (Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
            else
            if (Screen.orientation == ScreenOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            }
            
            StartCoroutine("kindleBackToAutoRotate");
        }
        switch (state)
        {
            case eFenlatiaGameState.init:
                if (isLoadedFromScene)
                {
                    // gotoAndStop with numFrames parks the fade layer on its final frame, skipping
                    // the fade.
                    blackFadeLayer.gotoAndStop(blackFadeLayer.numFrames);
                    state = eFenlatiaGameState.splash;
                }
                else
                {
                    // Starts loading the first scene in the background while the splash coroutine
                    // plays on top of it.
                    Application.LoadLevelAsync("020_shopOutside");

                    state = eFenlatiaGameState.splash;

                    StartCoroutine("FadeInStartSequence");

                    STFAnalytics.StartSession("YOUR_ANALYTICS_KEY", "YOUR_ANALYTICS_APP_ID", "YOUR_ANALYTICS_APP_ID");
                }
                break;

            case eFenlatiaGameState.splash:
                break;
        }
	}

    /// <summary>
    /// State is doingstuff for the whole sequence. The green layer and icons fade in, then the
    /// black layer plays about 0.3 s in. After about 4 more seconds the green layer and icons fade
    /// out and the state returns to splash.
    /// </summary>
    IEnumerator FadeInStartSequence()
    {
        state = eFenlatiaGameState.doingstuff;
        yield return null;

        yield return new WaitForSeconds(.3f);


        greenFadeLayer.play("fadein");
        icons.play("fadein");
        greenFadeLayer.play("in");
        yield return new WaitForSeconds(1);
        blackFadeLayer.play(string.Empty);
        yield return new WaitForSeconds(2);
        yield return new WaitForSeconds(1f);

        greenFadeLayer.play("out");
        icons.play("fadeout");

        state = eFenlatiaGameState.splash;
    }

    //=======================================================
    public void JumpToScene(string scenename)
    {
        StartCoroutine(SceneShift(scenename));
    }
    //------------------------------------
    IEnumerator SceneShift(string scenename)
    {
        loader.play("close");
        while (loader.isPlaying)
        {
            yield return null;
        }
        
        Application.LoadLevelAsync(scenename);

        while (Application.isLoadingLevel)
        {
            yield return null;
        }

        loader.play("open");
    }

    //------------------------------------
    public void ShowLoader()
    {
        loader.play("close");
    }
    public void HideLoader()
    {
        loader.play("open");
    }
    public void StopMusic()
    {
        // Safe to call before any PlayMusic, since the source only exists once PlayMusic has run.
        if (musicSovs != null)
        {
            musicSovs.Stop();
        }
    }
    private AudioSource musicSovs;

    public void PlayMusic(string name, bool loop = true)
    {
        // The source is created lazily on the first call and kept across scene loads. Later calls
        // reuse it, so a new clip replaces whatever was playing.
        if (musicSovs == null)
        {
            
            GameObject go = new GameObject("MusicSauce");
            go.AddComponent<AudioSource>();
            musicSovs = go.GetComponent<AudioSource>();
            DontDestroyOnLoad(go);
        }

        // Loads the clip by its Resources path; the cast fails if the asset at that path is not an
        // AudioClip.
        AudioClip clip = (AudioClip)Resources.Load(name);
        musicSovs.clip = clip;
        musicSovs.loop = loop;
        musicSovs.Play();
    }

    //------------------------------------
    public void BackArrowShow()
    {
        // Puts the arrow at the top-left corner of the orthographic view, keeping its own z.
        // orthographicSize is half the view height and times aspect gives half the width. With
        // size 384 and aspect 4/3 the arrow sits 512 left and 384 up from the camera centre.
        backarrow.SetVisible(true);
        Vector3 p = mycam.transform.position;
        p.z = backarrow.transform.position.z;
        p.y += mycam.orthographicSize;
        p.x -= mycam.orthographicSize*mycam.aspect;
        backarrow.transform.position = p;
    }

    public void BackArrowHide()
    {
        backarrow.SetVisible(false);
    }


}
