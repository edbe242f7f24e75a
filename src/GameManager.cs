/*
 * Keeps one persistent GameManager that holds game-wide state: settings, level progress,
 * purchases, on-screen control positions, the text loader and the ad timers. Awake loads this
 * state from PlayerPrefs, and the setters below write it back under the same keys. Awake runs in a
 * fixed order: AdMob start-up, claiming the singleton, reading screen size from the main camera,
 * loading settings, then language text (which needs the language setting), then Facebook start-up.
 * Update counts seconds of play while gameMode is set. The ad methods check that count, a per-call
 * counter and premiumUnlocked before showing anything. Other scripts, such as IAPManager, reach
 * this state through getInstance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.Advertisements;

using TMPro;
using Facebook.Unity;

public class GameManager : MonoBehaviour
{
    public AudioSource clickSound;
    public AudioSource menuMusic;
    public TextMeshProFont secondaryFont;

    [HideInInspector]
    public float screenHalfWidth;
    [HideInInspector]
    public float screenHalfHeight;

    [HideInInspector]
    public string levelToLoad;
    [HideInInspector]
    public int worldID;

    /// <summary>
    /// Set by the first GameManager whose Awake runs, and null before that, so callers must not use
    /// it any earlier.
    /// </summary>
    public static GameManager getInstance = null;
    /// <summary>
    /// Stops pokazBaner from requesting a second banner while one is up; schowajBaner clears it.
    /// </summary>
    [HideInInspector]
    bool banerWidoczny;

    /// <summary>
    /// Counts calls to pokazReklameVideo since the last ad. While it is below 1 a call only
    /// increments it, so at most every second call can show an ad.
    /// </summary>
    [HideInInspector]
    int iloscLeveliOdOstatniejReklamy;
    [HideInInspector]
    public bool gameMode;
    // USTAWIENIA
    [HideInInspector]
    public string SETTING_LANGUAGE;
    [HideInInspector]
    public bool SETTING_MUSIC_ENABLED;
    [HideInInspector]
    public bool SETTING_SOUND_ENABLED;
    [HideInInspector]
    public bool SETTINGS_CUTOM_CONTROLLERS;
    [HideInInspector]
    public bool languageSelected;

    [HideInInspector]
    public Vector3 helpButtonData;
    [HideInInspector]
    public Vector3 switchButtonData;
    [HideInInspector]
    public Vector3 deleteButtonData;
    [HideInInspector]
    public Vector3 catchButtonData;
    [HideInInspector]
    public Vector3 pauseButtonData;
    [HideInInspector]
    public Vector3 leftRightData;
    [HideInInspector]
    public Vector3 upDownData;
    [HideInInspector]
    public Vector3 digitalControllerData;

    [HideInInspector]
    public int world1MaxUnlockedLevel;
    [HideInInspector]
    public int world2MaxUnlockedLevel;

    [HideInInspector]
    public bool bonusLevel1Unlocked;
    [HideInInspector]
    public bool bonusLevel2Unlocked;
    [HideInInspector]
    public bool bonusLevel3Unlocked;
    [HideInInspector]
    public bool premiumUnlocked;

    [HideInInspector]
    public int skipLevelCount;

    /// <summary>
    /// Counts only gameMode time, since Update adds to it only while gameMode is set. It starts at
    /// 1000 so the first eligible call passes the 360-second check at once.
    /// </summary>
    [HideInInspector]
    float sekundOdOstatniejReklamy = 1000;

    private void Awake()
    {
        // These defaults let pokazReklameVideo parse levelToLoad before setLevelWorldID is first
        // called.
        levelToLoad = "1";
        worldID = 1;
        admob.Admob.Instance().initAdmob("YOUR_ADMOB_AD_UNIT_ID", null);
        createSingleton();
        calculateConstants();
        
        // loadSettings must run before loadLanguage, which reads SETTING_LANGUAGE.
        loadSettings();
        loadLanguage();

        if (!FB.IsInitialized)
        {
            // Start-up is asynchronous and InitCallback activates the app once it ends; if the SDK
            // is already initialized, the app is activated directly.
            FB.Init(InitCallback, OnHideUnity, null);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Freezes game time while the Facebook UI hides the game and restores it on return. A
    /// timeScale of 0 also stops the ad timer, because Time.deltaTime becomes 0.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }


    // Use this for initialization
    void Start()
    {
        // Music is started only here; setMusicEnabled changes the flag and the preference but does
        // not start or stop playback.
        if(SETTING_MUSIC_ENABLED && menuMusic != null)
        {
            menuMusic.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gameMode)
        {
            sekundOdOstatniejReklamy += Time.deltaTime;
        }
    }

    /// <summary>
    /// Raises the unlock only when the finished level is the highest unlocked one, so replaying
    /// earlier levels changes nothing. In world 2 the ID is compared with the stored value plus 24:
    /// with world2MaxUnlockedLevel 3, finishing level 27 raises it to 4. Any other worldID is
    /// ignored.
    /// </summary>
    public void unlockNextLevel(int currentLevelID)
    {
        switch (worldID)
        {
            case 1:
                if(currentLevelID == world1MaxUnlockedLevel)
                {
                    world1MaxUnlockedLevel++;
                    PlayerPrefs.SetInt("prefsWorld1", world1MaxUnlockedLevel);
                }
                break;
            case 2:
                if (currentLevelID == world2MaxUnlockedLevel+24)
                {
                    world2MaxUnlockedLevel++;
                    PlayerPrefs.SetInt("prefsWorld2", world2MaxUnlockedLevel);

                }
                break;
        }
    }

    #region SETUP

    void calculateConstants()
    {
        // The orthographic size is half the view height in world units, and scaling it by the
        // aspect ratio gives half the width. For example, size 5 at 1920x1080 gives 5 × 1.78 ≈
        // 8.89. This needs a main camera; if Camera.main is null, this line throws.
        float aspectRatio = (float)Screen.width / (float)Screen.height;

        screenHalfHeight = Camera.main.orthographicSize;
        screenHalfWidth = screenHalfHeight * aspectRatio;
    }

    /// <summary>
    /// The first instance claims getInstance and survives scene loads, while a later one destroys
    /// its GameObject. Destroy takes effect at the end of the frame, so the rest of Awake still
    /// runs on that duplicate.
    /// </summary>
    void createSingleton()
    {
        //Check if instance already exists
        if (getInstance == null)
            //if not, set instance to this
            getInstance = this;

        //If instance already exists and it's not this:
        else if (getInstance != this)

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
            Destroy(gameObject);

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);
    }

    void loadSettings()
    {
        // Each key here matches the one its setter writes, so values carry over between sessions.
        // On first launch both unlocked-level counts start at 1 and skips at 2.
        SETTING_LANGUAGE = PlayerPrefs.GetString("prefLanguage", "gb");

        SETTING_MUSIC_ENABLED = Utils.getPrefsBool("prefMusic", 1);
        SETTING_SOUND_ENABLED = Utils.getPrefsBool("prefSound", 1);
        SETTINGS_CUTOM_CONTROLLERS = Utils.getPrefsBool("prefCustom", 0);
        languageSelected = Utils.getPrefsBool("prefLangSelected", 0);

        world1MaxUnlockedLevel = PlayerPrefs.GetInt("prefsWorld1", 1);
        world2MaxUnlockedLevel = PlayerPrefs.GetInt("prefsWorld2", 1);

        bonusLevel1Unlocked = Utils.getPrefsBool("bon1", 0);
        bonusLevel3Unlocked = Utils.getPrefsBool("bon3", 0);
        premiumUnlocked = Utils.getPrefsBool("prem", 0);

        skipLevelCount = PlayerPrefs.GetInt("skips", 2);

        // Every control position defaults to Vector3.one until saveControllersData stores a
        // layout.
        pauseButtonData = Utils.getPrefsVector3("prefPause", Vector3.one);
        helpButtonData = Utils.getPrefsVector3("prefHelp", Vector3.one);
        switchButtonData = Utils.getPrefsVector3("prefSwitch", Vector3.one);
        deleteButtonData = Utils.getPrefsVector3("prefDelete", Vector3.one);
        catchButtonData = Utils.getPrefsVector3("prefCatch", Vector3.one);
        leftRightData = Utils.getPrefsVector3("prefLeftright", Vector3.one);
        upDownData = Utils.getPrefsVector3("prefUpdown", Vector3.one);
        digitalControllerData = Utils.getPrefsVector3("prefDigital", Vector3.one);
    }
    #endregion   
    #region FUNCTIONS
    /// <summary>
    /// Shows a Unity video ad only when not premium, more than 360 seconds of gameMode time have
    /// passed, an ad is ready and the level number is above 2. Example: with the counter at 0, the
    /// first call only sets it to 1. The next call checks the conditions and, if an ad shows,
    /// resets the counter and timer to 0. If no ad shows, the counter stays at 1 and every later
    /// call checks again.
    /// </summary>
    public void pokazReklameVideo()
    {
        if (!premiumUnlocked)
        {
            if (iloscLeveliOdOstatniejReklamy < 1)
            {
                iloscLeveliOdOstatniejReklamy++;
            }
            else
            {
                // int.Parse throws if levelToLoad is not integer text; Awake and setLevelWorldID
                // store integer text.
                if (sekundOdOstatniejReklamy > 360 && Advertisement.IsReady() && int.Parse(levelToLoad) > 2)
                {
                    Advertisement.Show();
                    iloscLeveliOdOstatniejReklamy = 0;
                    sekundOdOstatniejReklamy = 0;
                }
            }
        }
    }

    public void pokazReklameVideoPoWyjsciu()
    {
        // This skips the call counter and the level check, but still needs 360 seconds and a ready
        // ad, and it resets both counters when an ad is shown.
        if(!premiumUnlocked && sekundOdOstatniejReklamy > 360 && Advertisement.IsReady())
        {
            Advertisement.Show();
            iloscLeveliOdOstatniejReklamy = 0;
            sekundOdOstatniejReklamy = 0;
        }
    }

    public void pokazBaner(admob.AdSize size, int position)
    {
        if (!premiumUnlocked && !banerWidoczny)
        {
            admob.Admob.Instance().showBannerRelative(size, position, 0);
            banerWidoczny = true;
        }
    }

    public void schowajBaner()
    {
        // The flag is cleared even when no banner was shown, so the next pokazBaner call can show
        // one.
        if (!premiumUnlocked)
        {
            admob.Admob.Instance().removeBanner();
            banerWidoczny = false;
        }
    }

    /// <summary>
    /// Marks the layout as custom and writes all eight positions under the keys loadSettings reads.
    /// </summary>
    public void saveControllersData()
    {
        SETTINGS_CUTOM_CONTROLLERS = true;
        Utils.setPrefsBool("prefCustom", true);
        Utils.setPrefsVector3("prefPause", pauseButtonData);
        Utils.setPrefsVector3("prefHelp", helpButtonData);
        Utils.setPrefsVector3("prefSwitch", switchButtonData);
        Utils.setPrefsVector3("prefDelete", deleteButtonData);
        Utils.setPrefsVector3("prefCatch", catchButtonData);
        Utils.setPrefsVector3("prefLeftright", leftRightData);
        Utils.setPrefsVector3("prefUpdown", upDownData);
        Utils.setPrefsVector3("prefDigital", digitalControllerData);
    }

    public void saveSkipLevelCount(int valueToBeAdded)
    {
        // The compound assignment updates the field first and stores the new total. For example, 2
        // skips plus 10 bought gives 12; a negative argument uses up skips.
        PlayerPrefs.SetInt("skips", skipLevelCount += valueToBeAdded);
    }

    public void savePremiumUnlocked()
    {
        premiumUnlocked = true;
        Utils.setPrefsBool("prem", true);
    }
    #endregion

    #region LANGUAGE SUPPORT

    TextLoader textLoader;
    void loadLanguage()
    {
        textLoader = new TextLoader();
        textLoader.loadLanguageData(SETTING_LANGUAGE);
    }

    /// <summary>
    /// The secondary font is dropped and the selection flag saved on every call. The text is
    /// reparsed and the preference rewritten only when the language code differs.
    /// </summary>
    public void reloadLanguage(string newLanguage)
    {
        unloadSecondaryFontIfExists();
        languageSelected = true;
        Utils.setPrefsBool("prefLangSelected", true);
        if (SETTING_LANGUAGE != newLanguage)
        {
            SETTING_LANGUAGE = newLanguage;
            loadLanguage();
            PlayerPrefs.SetString("prefLanguage", newLanguage);
        }
    }

    public void playButtonClickSound()
    {
        if (SETTING_SOUND_ENABLED)
           clickSound.Play();
    }

    public void loadSecondaryFont(string fontName)
    {
        // Resources.Load returns null when no asset exists at that path, and the as cast gives
        // null for any other asset type, so secondaryFont may end up null.
        secondaryFont = Resources.Load("fonts/" + fontName) as TextMeshProFont;
    }

    public void unloadSecondaryFontIfExists()
    {
        secondaryFont = null;
    }
    #endregion

    #region GETTERS AND SETTERS
    public TextLoader getTextLoader()
    {
        return textLoader;
    }

    /// <summary>
    /// The level is stored as text, and pokazReklameVideo parses it back.
    /// </summary>
    public void setLevelWorldID(int levelToLoad, int worldID)
    {
        this.levelToLoad = levelToLoad.ToString();
        this.worldID = worldID;
    }

    public void setSoundEnabled(bool enabled)
    {
        SETTING_SOUND_ENABLED = enabled;
        Utils.setPrefsBool("prefSound", enabled);
    }

    public void setMusicEnabled(bool enabled)
    {
        SETTING_MUSIC_ENABLED = enabled;
        Utils.setPrefsBool("prefMusic", enabled);
    }

    public void unlockBonus1()
    {
        bonusLevel1Unlocked = true;
        Utils.setPrefsBool("bon1", true);
        // PlayerPrefs.Save writes to disk at once, so this unlock is not lost if the app ends
        // abnormally. Most other setters rely on Unity saving PlayerPrefs on quit.
        PlayerPrefs.Save();
    }

    public void unlockBonus3()
    {
        bonusLevel3Unlocked = true;
        Utils.setPrefsBool("bon3", true);
        PlayerPrefs.Save();
    }
    #endregion
}
