/*
 * Runs a single race scene from load to result. Awake turns on the level named by the stored
 * "Level" string and skins both cars from stored choices, then Start wires up references and ad
 * SDKs and launches the startpoint countdown that holds the AI opponent back. A loss arrives
 * through the static Fail flag, polled in Update, and a win through Complete, started by
 * Level_Complete's trigger; canFail lets only the first of the two take effect. Pause, Resume,
 * Restart and Home handle time scale, panels and ad cleanup, with PlayerPrefs carrying state
 * between scenes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GooglePlayGames;

public class Level_Manager : MonoBehaviour {

    /// <summary>
    /// Used by index: 0 is hidden during the countdown and after a result, 1 is the pause panel, 2
    /// the win panel and 3 the loss panel, so at least four entries are needed.
    /// </summary>
    public GameObject[] Panels;

    /// <summary>
    /// Enabled at speed 2 during the countdown and at speed 10 after a result; disabled while
    /// racing.
    /// </summary>
    RG_RotateAround Camrotate;

    Rigidbody player;
    /// <summary>
    /// Rigidbody on the object carrying the AI controller, found in Start.
    /// </summary>
    Rigidbody Opponent;

    /// <summary>
    /// Static so other scripts can report a loss without a reference; Start clears it because
    /// statics keep their value when the scene reloads.
    /// </summary>
    public static bool Fail;
    /// <summary>
    /// Cleared when the loss sequence starts or Complete begins, so Update starts Failed at most
    /// once per load.
    /// </summary>
    bool canFail;

    /// <summary>
    /// One root per level: stored "1" activates index 0, up to "10" at index 9; Awake never
    /// deactivates any.
    /// </summary>
    public GameObject[] Levels;

    /// <summary>
    /// Reported by Complete: A1 to A5 for levels 2, 4, 6, 8 and 10 in turn.
    /// </summary>
    string A1 = "YOUR_ACHIEVEMENT_ID_1";
    string A2 = "YOUR_ACHIEVEMENT_ID_2";
    string A3 = "YOUR_ACHIEVEMENT_ID_3";
    string A4 = "YOUR_ACHIEVEMENT_ID_4";
    string A5 = "YOUR_ACHIEVEMENT_ID_5";

    /// <summary>
    /// Car choice n (1–4) puts index n-1 on material 0 and n+3 on material 1, so choice 3 uses 2
    /// and 6; eight entries are needed.
    /// </summary>
    public Texture[] Pcarsbody;

    public MeshRenderer playerbody;

    public MeshRenderer Enemybody;

    /// <summary>
    /// While true, Update forces the opponent's brake input to 1 every frame; Complete holds it for
    /// its first 4 seconds.
    /// </summary>
    bool brakeOpponent;
    /// <summary>
    /// failAdsDue and completeAdsDue let the loss and win ads show at most once per level load.
    /// </summary>
    bool failAdsDue;
    bool completeAdsDue;

    public Text Startimage;

    /// <summary>
    /// Runs before any Start, so the chosen level and skins are in place before Start does its own
    /// tag lookups.
    /// </summary>
    void Awake()
    {
        failAdsDue = true;
        completeAdsDue = true;
        // Clears native banners under these keys in case they are still on screen when the race
        // loads.
        admob.Admob.Instance().removeNativeBanner("SNL");
        admob.Admob.Instance().removeNativeBanner("LNL");
        admob.Admob.Instance().removeNativeBanner("LNL2");

        // A missing key or any value other than "1"–"10" leaves every level inactive.
        if (PlayerPrefs.GetString("Level") == "1")
        {
            Levels[0].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "2")
        {
            Levels[1].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "3")
        {
            Levels[2].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "4")
        {
            Levels[3].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "5")
        {
            Levels[4].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "6")
        {
            Levels[5].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "7")
        {
            Levels[6].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "8")
        {
            Levels[7].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "9")
        {
            Levels[8].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "10")
        {
            Levels[9].SetActive(true);
        }

        // FindGameObjectWithTag finds only active objects, so these lookups follow the level
        // activation in case the cars sit inside it.
        playerbody = GameObject.FindGameObjectWithTag("Player").GetComponent<MeshRenderer>();
        Enemybody = GameObject.FindGameObjectWithTag("Enemy").GetComponent<MeshRenderer>();

        // sharedMaterials edits the material assets, so every renderer using them changes too; a
        // stored choice outside 1–4, such as 0 when unset, leaves the textures untouched.
        if (PlayerPrefs.GetInt("Player") == 1)
        {
            playerbody.sharedMaterials[0].mainTexture = Pcarsbody[0];
            playerbody.sharedMaterials[1].mainTexture = Pcarsbody[4];
        }
        if (PlayerPrefs.GetInt("Player") == 2)
        {
            playerbody.sharedMaterials[0].mainTexture = Pcarsbody[1];
            playerbody.sharedMaterials[1].mainTexture = Pcarsbody[5];
        }
        if (PlayerPrefs.GetInt("Player") == 3)
        {
            playerbody.sharedMaterials[0].mainTexture = Pcarsbody[2];
            playerbody.sharedMaterials[1].mainTexture = Pcarsbody[6];
        }
        if (PlayerPrefs.GetInt("Player") == 4)
        {
            playerbody.sharedMaterials[0].mainTexture = Pcarsbody[3];
            playerbody.sharedMaterials[1].mainTexture = Pcarsbody[7];
        }
        if (PlayerPrefs.GetInt("Enemy") == 1)
        {
            Enemybody.sharedMaterials[0].mainTexture = Pcarsbody[0];
            Enemybody.sharedMaterials[1].mainTexture = Pcarsbody[4];
        }
        if (PlayerPrefs.GetInt("Enemy") == 2)
        {
            Enemybody.sharedMaterials[0].mainTexture = Pcarsbody[1];
            Enemybody.sharedMaterials[1].mainTexture = Pcarsbody[5];
        }
        if (PlayerPrefs.GetInt("Enemy") == 3)
        {
            Enemybody.sharedMaterials[0].mainTexture = Pcarsbody[2];
            Enemybody.sharedMaterials[1].mainTexture = Pcarsbody[6];
        }
        if (PlayerPrefs.GetInt("Enemy") == 4)
        {
            Enemybody.sharedMaterials[0].mainTexture = Pcarsbody[3];
            Enemybody.sharedMaterials[1].mainTexture = Pcarsbody[7];
        }
    }

    void Start ()
    {
        Fail = false;
        canFail = true;

        Camrotate = FindObjectOfType<RG_RotateAround>();
        Camrotate.enabled = false;

        // The tagged object holds the body renderer; GetComponentInParent checks it and then its
        // parents for the Rigidbody.
        player = GameObject.FindGameObjectWithTag("Player").GetComponentInParent<Rigidbody>();
        Opponent = FindObjectOfType<RCC_AICarController>().gameObject.GetComponent<Rigidbody>();
        
        StartCoroutine(startpoint());

        // Each ad SDK is initialised and an interstitial preloaded here so ads can be ready when a
        // pause or result screen appears.
        admob.Admob.Instance().initAdmob("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
        admob.Admob.Instance().loadInterstitial();

        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();

        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
        Heyzap.HZInterstitialAd.Fetch();

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }

    void Update ()
    {
        // Fires on the first frame Fail is seen while canFail holds; clearing canFail below stops
        // it from repeating, and a won race has already cleared it.
        if (Fail && canFail)
        {
            StartCoroutine(Failed());
            // Lifts each car 0.4 units and gives it one sharp yaw and roll, the player one way and
            // the opponent the other; it happens only once because this block runs once.
            player.gameObject.GetComponent<Transform>().position = new Vector3(player.gameObject.GetComponent<Transform>().position.x, player.gameObject.GetComponent<Transform>().position.y + 0.4f, player.gameObject.GetComponent<Transform>().position.z);
            player.gameObject.GetComponent<Transform>().Rotate(new Vector3(player.gameObject.GetComponent<Transform>().rotation.x, -450, player.gameObject.GetComponent<Transform>().rotation.z + 70));
            Opponent.gameObject.GetComponent<Transform>().position = new Vector3(Opponent.gameObject.GetComponent<Transform>().position.x, Opponent.gameObject.GetComponent<Transform>().position.y + 0.4f, Opponent.gameObject.GetComponent<Transform>().position.z);
            Opponent.gameObject.GetComponent<Transform>().Rotate(new Vector3(Opponent.gameObject.GetComponent<Transform>().rotation.x, 450, Opponent.gameObject.GetComponent<Transform>().rotation.z - 70));
            canFail = false;
        }
        if (brakeOpponent)
        {
            Opponent.GetComponent<RCC_CarControllerV3>().brakeInput = 1f;
        }
    }

    /// <summary>
    /// Timeline in scaled seconds: blank for 3, "Start Your Engines" for 2, then "3", "2", "1" one
    /// second each, so "Go!" appears at 8 and the AI is released at 9.
    /// </summary>
    public IEnumerator startpoint()
    {
        Panels[0].SetActive(false);
        RCC_AICarController ai = FindObjectOfType<RCC_AICarController>();
        // Only the opponent is held back here; nothing in this method stops the player's car
        // during the countdown.
        ai.enabled = false;

        Startimage.text = string.Empty;

        Camrotate.enabled = true;
        Camrotate.rotationSpeed = 2.0f;

        yield return new WaitForSeconds(3.0f);
        Startimage.text = "Start Your Engines";

        yield return new WaitForSeconds(2.0f);
        Startimage.text = "3";

        yield return new WaitForSeconds(1.0f);
        Startimage.text = "2";

        yield return new WaitForSeconds(1.0f);
        Startimage.text = "1";

        yield return new WaitForSeconds(1.0f);
        Camrotate.enabled = false;

        Startimage.text = "Go!";
        Panels[0].SetActive(true);

        yield return new WaitForSeconds(1.0f);

        Camrotate.rotationSpeed = 10.0f;
        ai.enabled = true;

        Destroy(Startimage.gameObject);
    }

    /// <summary>
    /// Win sequence in scaled seconds: opponent braked at 0, its AI removed and both cars put in
    /// customization mode at 1, brakes released at 4, win panel at 8, then ads and rewards. Rewards
    /// are saved only at that point, so leaving the scene earlier destroys this object and stops
    /// the coroutine before anything is saved.
    /// </summary>
    public IEnumerator Complete()
    {
        // After a loss has started, reaching the finish does nothing; clearing canFail blocks a
        // later loss.
        if (!Fail)
        {
            canFail = false;
            // "Sound" is set to 1 on every pause and result; Resume, Restart and Home put it back
            // to 0 only when Main_Menu.Sound is false.
            PlayerPrefs.SetInt("Sound", 1);
            Panels[0].SetActive(false);
            Camrotate.enabled = true;

            brakeOpponent = true;

            yield return new WaitForSeconds(1.0f);
            Destroy(Opponent.GetComponent<RCC_AICarController>());
            RCC_Customization.SetCustomizationMode(player.GetComponent<RCC_CarControllerV3>(), true);
            RCC_Customization.SetCustomizationMode(Opponent.GetComponent<RCC_CarControllerV3>(), true);
            
            Destroy(Opponent.gameObject.GetComponent<RCC_AICarController>());
            yield return new WaitForSeconds(3.0f);

            brakeOpponent = false;

            yield return new WaitForSeconds(4.0f);
            Panels[2].SetActive(true);

            // An "Ads" value of 1 turns ads off; otherwise one interstitial is tried in the order
            // shown, the latter two refetching after they show, followed by two native banners and
            // two banners under keys C, C1, BC and BC1.
            if(completeAdsDue == true && PlayerPrefs.GetInt("Ads") != 1)
            {
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                }
                else if (Heyzap.HZInterstitialAd.IsAvailable())
                {
                    Heyzap.HZInterstitialAd.Show();
                    Heyzap.HZInterstitialAd.Fetch();
                }
                else
                {
                    StartApp.StartAppWrapper.showAd();
                    StartApp.StartAppWrapper.loadAd();
                }

                admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 135), admob.AdPosition.BOTTOM_LEFT, 0, "YOUR_ADMOB_NATIVE_UNIT_ID", "C");
                admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 135), admob.AdPosition.BOTTOM_RIGHT, 0, "YOUR_ADMOB_NATIVE_UNIT_ID", "C1");
                admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_LEFT, 0, "BC");
                admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_RIGHT, 0, "BC1");
                completeAdsDue = false;
            }

            // Levels 1–8 add level × 1000 XP and levels 9 and 10 add 10000; levels 1–9 set a
            // "LevelN" flag to 1, and even levels report A1–A5. Finishing level 4 with 2500 XP
            // stored leaves 6500.
            if (PlayerPrefs.GetString("Level") == "1")
            {
                PlayerPrefs.SetInt("Level1",1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 1000);
            }
            if (PlayerPrefs.GetString("Level") == "2")
            {
                PlayerPrefs.SetInt("Level2",1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 2000);
                // Progress 100.0 marks the achievement complete on the active social platform; the
                // callback only logs the outcome.
                Social.ReportProgress(A1, 100.0, (bool success) =>
                {
                    if(success)
                    {
                        Debug.Log("1st achievement Success");
                    }
                    else
                    {
                        Debug.Log("1st achievement Failed");
                    }
                });
            }
            if (PlayerPrefs.GetString("Level") == "3")
            {
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 3000);
                PlayerPrefs.SetInt("Level3",1);
            }
            if (PlayerPrefs.GetString("Level") == "4")
            {
                PlayerPrefs.SetInt("Level4",1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 4000);
                Social.ReportProgress(A2, 100.0, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("1st achievement Success");
                    }
                    else
                    {
                        Debug.Log("1st achievement Failed");
                    }
                });
            }
            if (PlayerPrefs.GetString("Level") == "5")
            {
                PlayerPrefs.SetInt("Level5",1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 5000);
            }
            if (PlayerPrefs.GetString("Level") == "6")
            {
                PlayerPrefs.SetInt("Level6",1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 6000);
                Social.ReportProgress(A3, 100.0, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("1st achievement Success");
                    }
                    else
                    {
                        Debug.Log("1st achievement Failed");
                    }
                });
            }
            if (PlayerPrefs.GetString("Level") == "7")
            {
                PlayerPrefs.SetInt("Level7",1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 7000);
            }
            if (PlayerPrefs.GetString("Level") == "8")
            {
                PlayerPrefs.SetInt("Level8",1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 8000);
                Social.ReportProgress(A4, 100.0, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("1st achievement Success");
                    }
                    else
                    {
                        Debug.Log("1st achievement Failed");
                    }
                });
            }
            if (PlayerPrefs.GetString("Level") == "9")
            {
                PlayerPrefs.SetInt("Level9",1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 10000);
            }
            if (PlayerPrefs.GetString("Level") == "10")
            {
                Social.ReportProgress(A5, 100.0, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("1st achievement Success");
                    }
                    else
                    {
                        Debug.Log("1st achievement Failed");
                    }
                });
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 10000);
            }
        }
    }

    /// <summary>
    /// Loss sequence in scaled seconds: HUD hidden and camera orbiting at 0, AI removed at 3, loss
    /// panel at 6, then ads. The interstitial order here tries Heyzap before Unity Ads, the reverse
    /// of Complete.
    /// </summary>
    public IEnumerator Failed()
    {
        PlayerPrefs.SetInt("Sound", 1);
        Panels[0].SetActive(false);
        Camrotate.enabled = true;
        yield return new WaitForSeconds(3.0f);
        Destroy(Opponent.gameObject.GetComponent<RCC_AICarController>());
        yield return new WaitForSeconds(3.0f);
        Panels[3].SetActive(true);

        if (failAdsDue == true && PlayerPrefs.GetInt("Ads") != 1)
        {
            if (Heyzap.HZInterstitialAd.IsAvailable())
                Heyzap.HZInterstitialAd.Show();
            else if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else
            {
                StartApp.StartAppWrapper.showAd();
                StartApp.StartAppWrapper.loadAd();
            }

            // Shown under keys F, F1, BF and BF1, which Restart and Home remove.
            admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 135), admob.AdPosition.BOTTOM_LEFT, 0, "YOUR_ADMOB_NATIVE_UNIT_ID", "F");
            admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 135), admob.AdPosition.BOTTOM_RIGHT, 0, "YOUR_ADMOB_NATIVE_UNIT_ID", "F1");
            admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_LEFT, 0, "BF");
            admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_RIGHT, 0, "BF1");
            failAdsDue = false;
        }
    }

    /// <summary>
    /// With "Ads" not 1, one interstitial is tried in Complete's order before the game slows.
    /// </summary>
    public void Pause()
    {
        if (PlayerPrefs.GetInt("Ads") != 1)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else if (Heyzap.HZInterstitialAd.IsAvailable())
            {
                Heyzap.HZInterstitialAd.Show();
                Heyzap.HZInterstitialAd.Fetch();
            }
            else
            {
                StartApp.StartAppWrapper.showAd();
                StartApp.StartAppWrapper.loadAd();
            }
        }

        // Slowed rather than stopped: at 0.001, one real second advances one millisecond of game
        // time; Resume, Restart and Home restore 1.
        Time.timeScale = 0.001f;
        Panels[1].SetActive(true);
        PlayerPrefs.SetInt("Sound", 1);

        if (PlayerPrefs.GetInt("Ads") != 1)
        {
            admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 135), admob.AdPosition.BOTTOM_LEFT, 0, "YOUR_ADMOB_NATIVE_UNIT_ID", "P");
            admob.Admob.Instance().showNativeBannerRelative(new admob.AdSize(280, 135), admob.AdPosition.BOTTOM_RIGHT, 0, "YOUR_ADMOB_NATIVE_UNIT_ID", "P1");
            admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_LEFT, 0, "BP");
            admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_RIGHT, 0, "BP1");
        }
    }

    /// <summary>
    /// Undoes Pause by removing only the four pause ad keys; any result ads stay on screen.
    /// </summary>
    public void Resume()
    {
        Time.timeScale = 1;
        Panels[1].SetActive(false);
        if (PlayerPrefs.GetInt("Sound") == 1 && Main_Menu.Sound == false)
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        admob.Admob.Instance().removeBanner("BP");
        admob.Admob.Instance().removeBanner("BP1");
        admob.Admob.Instance().removeNativeBanner("P");
        admob.Admob.Instance().removeNativeBanner("P1");
    }

    public void Restart()
    {
        // The reload is not immediate, so the rest of this method still runs; the time scale reset
        // matters because Time.timeScale is global and survives a scene load.
        Application.LoadLevel(Application.loadedLevel);
        if (PlayerPrefs.GetInt("Sound") == 1 && Main_Menu.Sound == false)
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        Time.timeScale = 1;
        // The interstitial shows only if one is already loaded, and the next is requested straight
        // away.
        if (PlayerPrefs.GetInt("Ads") != 1 && admob.Admob.Instance().isInterstitialReady())
        {
            admob.Admob.Instance().showInterstitial();
            admob.Admob.Instance().loadInterstitial();
        }
        // Removes every key that Pause, Failed and Complete may have shown, whether or not each
        // was shown.
        admob.Admob.Instance().removeBanner("BP");
        admob.Admob.Instance().removeBanner("BP1");
        admob.Admob.Instance().removeBanner("BF");
        admob.Admob.Instance().removeBanner("BF1");
        admob.Admob.Instance().removeBanner("BC");
        admob.Admob.Instance().removeBanner("BC1");
        admob.Admob.Instance().removeNativeBanner("P");
        admob.Admob.Instance().removeNativeBanner("P1");
        admob.Admob.Instance().removeNativeBanner("F");
        admob.Admob.Instance().removeNativeBanner("F1");
        admob.Admob.Instance().removeNativeBanner("C");
        admob.Admob.Instance().removeNativeBanner("C1");
    }

    /// <summary>
    /// Same cleanup as Restart but loads scene index 0, with the time scale reset before the load
    /// call.
    /// </summary>
    public void Home()
    {
        Time.timeScale = 1;
        Application.LoadLevel(0);
        if (PlayerPrefs.GetInt("Sound") == 1 && Main_Menu.Sound == false)
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        if (PlayerPrefs.GetInt("Ads") != 1 && admob.Admob.Instance().isInterstitialReady())
        {
            admob.Admob.Instance().showInterstitial();
            admob.Admob.Instance().loadInterstitial();
        }
        admob.Admob.Instance().removeBanner("BP");
        admob.Admob.Instance().removeBanner("BP1");
        admob.Admob.Instance().removeBanner("BF");
        admob.Admob.Instance().removeBanner("BF1");
        admob.Admob.Instance().removeBanner("BC");
        admob.Admob.Instance().removeBanner("BC1");
        admob.Admob.Instance().removeNativeBanner("P");
        admob.Admob.Instance().removeNativeBanner("P1");
        admob.Admob.Instance().removeNativeBanner("F");
        admob.Admob.Instance().removeNativeBanner("F1");
        admob.Admob.Instance().removeNativeBanner("C");
        admob.Admob.Instance().removeNativeBanner("C1");
    }
}
