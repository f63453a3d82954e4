/*
 * Runs the main menu scene. Start hides the level locks that earlier play unlocked and starts
 * StartApp and AdMob ads; Update ends the loading splash after a countdown and then, every frame,
 * syncs the money text, the sound toggle and the purchase and rate buttons with PlayerPrefs.
 * Button handlers move the player from the main panel to car selection, then to level selection,
 * then to loading. Each handler removes the banners of the panel being left by their string tags
 * and shows the next panel's banners, but only while the "Ads" key is not 1. The choices are saved
 * as "Player", "Enemy" and "Level" before scene 1 loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StartApp;
using admob;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Main_Menu : MonoBehaviour {


	public GameObject MainPanel;
	public GameObject CarSelectionPanel; 
	public GameObject LoadingStart;
	public GameObject loadingFinal;
	public GameObject rateuspanel;
	public GameObject levelselectionpanel;
	public GameObject OptionPanel;
	/// <summary>
	/// Entries 0 to 8 match the keys Level1 to Level9, so the array needs at least nine elements or
	/// Start throws.
	/// </summary>
	public GameObject[] Locks;
	public AudioSource b1;
	public AudioSource b2;
	public AudioSource w1;
	bool splashShowing;
	public Text Money ;
	public bool s;
	public GameObject S_on;
	public GameObject S_Off;

	public static bool Sound;
	public bool temp;
	public float LT = 4f;
	/// <summary>
	/// Holds the car that PlayerCars will show next, from 1 to 4, which is one ahead of the saved
	/// "Player" value. For example, carno 2 means car 1 is on display.
	/// </summary>
	public int carno;
	public int Ecarno;
	public MeshRenderer playercar;
	public MeshRenderer Enemycar;
	/// <summary>
	/// Needs at least eight textures. Car n uses Pcars[n-1] on material 0 and Pcars[n+3] on
	/// material 1, so car 2 uses entries 1 and 5.
	/// </summary>
	public Texture[] Pcars;

	public GameObject Removeads;
	public GameObject Unlockalllevels; 

	// Use this for initialization
	void Start () {
		splashShowing = true;
		carno = 2;
		Ecarno =2;


		// Each lock is hidden only when its level key equals exactly 1. A missing key reads as 0,
		// so the lock stays visible.
		if(PlayerPrefs.GetInt("Level1") == 1)
		{
			Locks[0].SetActive(false);
		}

		if(PlayerPrefs.GetInt("Level2") == 1)
		{
			Locks[1].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level3") == 1)
		{
			Locks[2].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level4") == 1)
		{
			Locks[3].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level5") == 1)
		{
			Locks[4].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level6") == 1)
		{
			Locks[5].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level7") == 1)
		{
			Locks[6].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level8") == 1)
		{
			Locks[7].SetActive(false);
		}
		if(PlayerPrefs.GetInt("Level9") == 1)
		{
			Locks[8].SetActive(false);
		}

	     


		// The splash is shown only when "Ads" is not 1, after StartApp is initialized and an ad is
		// loaded.
		StartAppWrapper.init();
		StartAppWrapper.loadAd ();
		if (PlayerPrefs.GetInt ("Ads") != 1) {
			StartAppWrapper.showSplash ();
		}



		Admob.Instance ().initAdmob ("ADMOB_BANNER_ID", "ADMOB_INTERSTITIAL_ID");
		Admob.Instance ().loadInterstitial ();

		// The last string argument of each banner call is the tag that later handlers pass to
		// removeBanner or removeNativeBanner. LN and BM belong to the main panel.
		Admob.Instance().removeNativeBanner("GP");
		if (PlayerPrefs.GetInt ("Ads") != 1) {
			Admob.Instance ().showNativeBannerRelative (new AdSize (360, 260), AdPosition.TOP_LEFT, 0, "ADMOB_NATIVE_BANNER_ID","LN");
			Admob.Instance ().showBannerRelative (AdSize.Banner, AdPosition.TOP_RIGHT, 0, "BM");
		}

	}

	// Update is called once per frame
	void Update () {

		// LT counts the splash down. After 4 s the loading panel is swapped for the main panel,
		// and splashShowing stops the swap from repeating.
		LT -= Time.deltaTime;

		if(LT<0f && splashShowing )
		{
			LoadingStart.SetActive(false);
			MainPanel.SetActive(true);
			splashShowing=false;
		}

		// Concatenating with string.Empty turns the stored integer into text, so a missing key
		// shows "0".
		Money.text = string.Empty + PlayerPrefs.GetInt("XPs");

		// A value of 1 shows S_Off and hides S_on. Because the static Sound is rewritten from the
		// saved key on every frame, the key is what decides the sound state.
		if(PlayerPrefs.GetInt("Sound")==1)
		{
			S_Off.SetActive(true);
			S_on.SetActive(false);
			Sound=true;
		}
		else
		{
			S_Off.SetActive(false);
			S_on.SetActive(true);
			Sound=false;
		}

		if(PlayerPrefs.GetInt("Rate")==1 )
		{
			rateuspanel.SetActive(false);
		}


		// These keys only hide the purchase buttons. The ad calls in this class check the separate
		// "Ads" key instead.
		if(PlayerPrefs.GetInt("ADSUNLOCK") == 1)
		{
			Removeads.SetActive(false);
		}

		if(PlayerPrefs.GetInt("UNLOCKLEVELS") == 1)
		{
			Unlockalllevels.SetActive(false);
		}



	}



	/// <summary>
	/// Leaving the main panel removes the LN and BM banners and shows BC. Both selections are also
	/// reset to car 1, which is why carno and Ecarno are set to 2.
	/// </summary>
	public void Play()
	{
		Admob.Instance().removeNativeBanner ("LN");
		Admob.Instance().removeBanner ("BM");

		if (PlayerPrefs.GetInt ("Ads") != 1) {
			Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0, "BC");
		}

		MainPanel.SetActive(false);
		CarSelectionPanel.SetActive(true);



		PlayerPrefs.SetInt("Player",1);
		PlayerPrefs.SetInt("Enemy",1);
		carno = 2;
		Ecarno = 2;
		// Writing through sharedMaterials changes the material itself, so every renderer that uses
		// that material shows the new texture.
		playercar.sharedMaterials[0].mainTexture = Pcars[0];
		playercar.sharedMaterials[1].mainTexture = Pcars[4];
		
		Enemycar.sharedMaterials[0].mainTexture = Pcars[0];
		Enemycar.sharedMaterials[1].mainTexture = Pcars[4];
		
	}


	public void PP()
	{
		Application.OpenURL("https://privacy.example/p/privacy-policy.html");
	}


	/// <summary>
	/// Each tap shows the car numbered carno, saves it as "Player" and moves carno on. Case 4 shows
	/// car 4 and wraps carno to 1. A value outside 1 to 4 matches no case and changes nothing.
	/// </summary>
	public void PlayerCars()
	{
		switch(carno)
		{
		case 1: 
			
			playercar.sharedMaterials[0].mainTexture = Pcars[0];
			playercar.sharedMaterials[1].mainTexture = Pcars[4];
			
			PlayerPrefs.SetInt("Player",1);
			carno=2;
			break;
		case 2:
			
			playercar.sharedMaterials[0].mainTexture = Pcars[1];
			playercar.sharedMaterials[1].mainTexture = Pcars[5];
			
			PlayerPrefs.SetInt("Player",2);
			carno=3;
			break;
		case 3:
			
			playercar.sharedMaterials[0].mainTexture = Pcars[2];
			playercar.sharedMaterials[1].mainTexture = Pcars[6];
			
			PlayerPrefs.SetInt("Player",3);
			carno=4;
			break;
		case 4: 
			
			playercar.sharedMaterials[0].mainTexture = Pcars[3];
			playercar.sharedMaterials[1].mainTexture = Pcars[7];
			
			PlayerPrefs.SetInt("Player",4);
			carno=1;
			break;
			
		}
	}



	/// <summary>
	/// Follows the same 1 to 4 cycle as PlayerCars but uses its own counter and the "Enemy" key, so
	/// the two cars can differ.
	/// </summary>
	public void EnemyCars()
	{
		
		switch(Ecarno)
		{
			
		case 1: 
			
			Enemycar.sharedMaterials[0].mainTexture = Pcars[0];
			Enemycar.sharedMaterials[1].mainTexture = Pcars[4];


			PlayerPrefs.SetInt("Enemy",1);
			Ecarno=2;
			break;
		case 2:
			
			Ecarno=3;
			Enemycar.sharedMaterials[0].mainTexture = Pcars[1];
			Enemycar.sharedMaterials[1].mainTexture = Pcars[5];


			PlayerPrefs.SetInt("Enemy",2);
			break;
		case 3:
			
			Ecarno=4;
			Enemycar.sharedMaterials[0].mainTexture = Pcars[2];
			Enemycar.sharedMaterials[1].mainTexture = Pcars[6];
			PlayerPrefs.SetInt("Enemy",3);
			break;
		case 4: 

			Ecarno=1;
			Enemycar.sharedMaterials[0].mainTexture = Pcars[3];
			Enemycar.sharedMaterials[1].mainTexture = Pcars[7];

			PlayerPrefs.SetInt("Enemy",4);
			break;
			
		}
	}

	/// <summary>
	/// Going back to the main panel restores LN and BM and removes BC.
	/// </summary>
	public void CSB()
	{
		if (PlayerPrefs.GetInt ("Ads") != 1) {
			Admob.Instance().showNativeBannerRelative (new AdSize (360, 260), AdPosition.TOP_LEFT, 0, "ADMOB_NATIVE_BANNER_ID","LN");
			Admob.Instance().removeBanner ("BC");
			Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_RIGHT, 0, "BM");
		}
		

		CarSelectionPanel.SetActive(false);
		MainPanel.SetActive(true);
		
		b1.Play();



		if (PlayerPrefs.GetInt ("Ads") != 1) {
			// A new interstitial is requested right after one is shown, so that the next
			// isReadyInterstitial check can succeed. When no ad is ready, nothing is shown or
			// loaded.
			if (Admob.Instance ().isInterstitialReady ()) {
				Admob.Instance ().showInterstitial ();
				Admob.Instance ().loadInterstitial ();
			}
		}
	}
	
	/// <summary>
	/// Two banners are shown for level selection, BL at top left and BL1 at top right, and the
	/// car-selection banner BC is removed.
	/// </summary>
	public void CSNext()
	{
		if (PlayerPrefs.GetInt ("Ads") != 1) {

			Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_LEFT, 0,  "BL");
			Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_RIGHT, 0, "BL1");
			Admob.Instance().removeBanner ("BC");
		}
		CarSelectionPanel.SetActive(false);
		levelselectionpanel.SetActive(true); 
		b1.Play();
	}
	
	
	/// <summary>
	/// Clears every menu banner, shows two 300x300 native banners, tagged LNL and LNL2, over the
	/// loading panel, and starts the level load.
	/// </summary>
	public void Levels()
	{

		Admob.Instance ().removeNativeBanner ("SLS");

		Admob.Instance().removeBanner ("BL");
		Admob.Instance().removeBanner ("BL1");
		Admob.Instance().removeBanner ("BC");


		Admob.Instance().removeBanner ("BM");


		if (PlayerPrefs.GetInt ("Ads") != 1) {
			Admob.Instance().showNativeBannerRelative (new AdSize(300,300), AdPosition.TOP_LEFT, 0,"ADMOB_NATIVE_BANNER_ID","LNL"); 
			Admob.Instance().showNativeBannerRelative (new AdSize(300,300), AdPosition.TOP_RIGHT, 0, "ADMOB_NATIVE_BANNER_ID","LNL2");
		}


		if (PlayerPrefs.GetInt ("Ads") != 1) {
			if (Admob.Instance ().isInterstitialReady ()) {
				Admob.Instance ().showInterstitial ();
				Admob.Instance ().loadInterstitial ();
			}
		}

		loadingFinal.SetActive(true);
		
		// StartCoroutine runs loadlevels up to its first yield at once, so the selected button's
		// name is read while this click is still being handled.
		StartCoroutine(loadlevels());
	}

	/// <summary>
	/// The selected button's GameObject name is saved as "Level" when the button is clicked, so a
	/// tap elsewhere during the 4 s wait changes nothing.
	/// </summary>
	public IEnumerator loadlevels()
	{
		PlayerPrefs.SetString("Level",EventSystem.current.currentSelectedGameObject.name);
		yield return new WaitForSeconds(4f);
		
		// Loads the scene at build index 1 once the 4-second wait ends.
		Application.LoadLevel(1);
		
	}
	/// <summary>
	/// Going back to car selection removes the BL and BL1 banners and shows BC again.
	/// </summary>
	public void LSB() 

	{ 
		Admob.Instance ().removeNativeBanner ("SLS");
		Admob.Instance().removeBanner ("BL");
		Admob.Instance().removeBanner ("BL1");
		if (PlayerPrefs.GetInt ("Ads") != 1) {
			Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_CENTER, 0, "BC");
		}


		if (PlayerPrefs.GetInt ("Ads")  != 1) {
			if (Admob.Instance ().isInterstitialReady ()) {
				Admob.Instance ().showInterstitial ();
				Admob.Instance ().loadInterstitial ();
			}
		}
		
		

		b1.Play();
		levelselectionpanel.SetActive(false);
		CarSelectionPanel.SetActive(true); 
	}

	/// <summary>
	/// The main-panel banners are hidden while the options panel is open, and S_close shows them
	/// again.
	/// </summary>
	public void Setting()
	{
		OptionPanel.SetActive(true);
		Admob.Instance ().removeNativeBanner ("LN");
		Admob.Instance().removeBanner ("BM");

	}


	public void S_close()
	{
		OptionPanel.SetActive(false);
		if (PlayerPrefs.GetInt ("Ads") != 1) {
			Admob.Instance().showNativeBannerRelative (new AdSize (360, 260), AdPosition.TOP_LEFT, 0, "ADMOB_NATIVE_BANNER_ID","LN");

			Admob.Instance().showBannerRelative (AdSize.Banner, AdPosition.TOP_RIGHT, 0, "BM");
		}
	}



	public void SoundOn()
	{

		// Update reads this key on the next frame and switches the toggle objects to match.
		PlayerPrefs.SetInt("Sound",1);
		Sound = true;


	}
	public void SoundOff()
	{ 

		PlayerPrefs.SetInt("Sound",0);
        Sound = false;

	}
	

	public void Rateus()
	{
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
	}
	
	/// <summary>
	/// Hides the rate panel without writing "Rate", the key that Update checks, and shows the LN
	/// banner at 380x280 rather than the 360x260 used elsewhere.
	/// </summary>
	public void NO()
	{
		rateuspanel.SetActive(false);  
		if (PlayerPrefs.GetInt ("Ads") != 1) {
			Admob.Instance ().showNativeBannerRelative (new AdSize (380, 280), AdPosition.TOP_LEFT, 0, "ADMOB_NATIVE_BANNER_ID", "LN");
		}
	} 

}
