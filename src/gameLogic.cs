/*
 * Holds the game's shared state in one static instance reached through getLogic, which scene
 * scripts read and call every frame; Start and Update are plain methods that its owner has to
 * call. Start measures the wall distance from the camera and runs menuLoad or gameLoad, and
 * gameLoad picks a starting preset (normal, white, black or continue). Update promotes
 * BEFORE_START to STARTED after half a second, then checkUIinput raycasts taps onto buttons whose
 * tags choose an action. Highscore, level and ticket counts are written to PlayerPrefs beside a
 * hash, and scene changes, presentation and on-screen text go out through three events.
 */
using UnityEngine;
using System;

public class gameLogic {

	//save constants
    private const string FbAppId = "YOUR_FB_APP_ID";
    private const string FbShareUrl = "http://www.facebook.com/dialog/feed";

	//activity constants
	public const int MENU = 0;
	public const int GAME = 1;
    /// <summary>
    /// controlType picks one of these; m_Player reads HOLD as a touch count and TAP through tap().
    /// </summary>
    public const int HOLD = 0;
    public const int TAP = 1;
	
	//loading constants
    public const int LOADED = 0;
    public const int LOADED_PRESENTED = 1;
    public const int LOADING = 2;
	
	//continue constants
	public const int PERMITED_BY_RATE = 0;
	public const int PERMITED_BY_AD = 1;
	public const int PERMITED = 2;
	
	//state constants
	public const int BEFORE_START = 0;
	public const int STARTED = 1;
	public const int OVER = 2;
	
	//general constants
    public const float minSpeed = 6.0f;
	public const float maxSpeed = 14.0f;
    public const float wallOffset = 0.21f;
    /// <summary>
    /// m_Player divides the measured wall distance by this value to scale its push force and top
    /// speed.
    /// </summary>
    public const float DefaultWallDistance = 2.6f;
    public const float wallWidth = 0.64f;
    public const float playerWidth = 0.64f;
    /// <summary>
    /// A press only reaches a button whose sprite alpha is above this value.
    /// </summary>
    public const float activeButtonAlpha = 0.07f;
    public const string VUNGLE_ANDROID = "TO CONFIGURE";
    public const string VUNGLE_IOS = "TO CONFIGURE";
    private const float motionBlurRange = 0.2f;
    private const float blurMin = 0.05f;
    private const float motionBlurDomain = 120.0f;
    private const float extraBlur = 0.1f;
    private const float extraCooldown = 0.4f;

    public static int controlType = gameLogic.TAP;

	//properties
	public bool firstPresenting = true;
	public int cnt_state;
    public int loadingState;
    public float gameSpeed;
    /// <summary>
    /// Static and set in Start from the camera, so every reader sees the value from the latest
    /// Start.
    /// </summary>
    public static float wallDistance;
	public int score;
	public int highscore;
    public int settingPreset;
    /// <summary>
    /// Lowest level reached; it is persisted under "level" and defaults to 20.
    /// </summary>
    public int minLevel;
    public int level;
    public bool levelChanged;
    private bool loadedForFirstTime;
    public bool onMenu;
    public bool mute;
	public int hasrated;
    public GameEvents obj_gameEvents;
    private string hashSalt;
    private double startTime;
    /// <summary>
    /// Set on every press in checkUIinput and read by tap().
    /// </summary>
    private double downTime;
    public int multiplier = 1;
    public int gameState = OVER;
    /// <summary>
    /// Copied from gameSpeed on every checkUIinput call while STARTED, so settingContinue can
    /// resume at the speed of the run that ended.
    /// </summary>
    public float lastSpeed = -minSpeed;

    /// <summary>
    /// Created once, when the type is first used; the constructor is private, so getLogic returns
    /// this same object to every caller.
    /// </summary>
    private static gameLogic logic = new gameLogic();
    public static bool isFullScreenAdLoaded = false;
    
    public delegate void Action();
    /// <summary>
    /// Fired once per Start by Update, as soon as a subscriber exists.
    /// </summary>
    public event Action onPresentEvent;
    public delegate void Function(int level);
    /// <summary>
    /// Receives GAME or MENU from loadLevel and loadMenu.
    /// </summary>
    public event Function onLoadingEvent;
    public delegate void Message(string text, float pause);
    public event Message onMessageEvent;
	
	private static void _InitLeaderboard()
	{
	}

    private static void _ReportScore(int score)
    {
    }

    private static int _GetScore()
    {
        return 0;
    }

    private static void _ShowLeaderboard()
    {
    }

    private static void _StartAuth()
    {
    }

    private static bool _isReadyToPresent()
    {
        return true;
    }

    private static void _present()
    {
    }

    private static bool _IsGCEnabled()
    {
        return false;
    }
	
    public static void _startIAdView()
    {
    }
    
    private static void _stopIAd()
    {
    }

    private static void _hideIAd()
    {
    }

    private static void _showIAd()
    {
    }
	
    public static void TwitShare()
    {
    		// Reads smessage and slink, which _initWithMessage or _fillWithMessage must set first,
    		// and URL-escapes each query value.
    		Application.OpenURL(TwAddress + "?text="+WWW.EscapeURL(smessage)+"&url="+WWW.EscapeURL(slink)+"&lang="+WWW.EscapeURL("en"));
    }
    public static void FbShare()
    {
    		Application.OpenURL(FbShareUrl + "?app_id=" + FbAppId + "&link=" + WWW.EscapeURL(slink) + "&picture=" + WWW.EscapeURL(simageLink) + "&caption=" + WWW.EscapeURL("Light Up") + "&description=" + WWW.EscapeURL(smessage));
    }
    private const string TwAddress = "http://twitter.com/intent/tweet";
    
    private static string smessage,simageLink,slink,sastring;

     
    /// <summary>
    /// Stores the message and link; the image link is fixed, whatever imageName holds.
    /// </summary>
    private static void _initWithMessage(string message,string imageName,string link,string astring)
    {
    	smessage = message;
    	simageLink = "http://share.example/src/slideLightUp.png";
    	slink = link;
    	sastring = astring;
	}
	
	/// <summary>
	/// Leaves simageLink as _initWithMessage set it.
	/// </summary>
	private static void _fillWithMessage(string message,string imageName,string link,string astring)
    {
    	smessage = message;
    	slink = link;
    	sastring = astring;
	}
	
	private void _showShare()
	{
	}
	
	private static void _releaseShare()
	{
	}
	
	private static void _openUrl(string url)
	{
		Application.OpenURL(url);
	}

    
     public string  ID_BTICKET = "net.vallanor.black_ticket";
     public string  ID_WTICKET = "net.vallanor.white_ticket";   
     public string  ID_NO_ADS = "net.vallanor.light_no_ads";
     

    public static gameLogic getLogic()
    {
        return logic;
    }

    public void initSocial()
    {
    }

    /// <summary>
    /// Polynomial hash over the characters; with multiplier 1000003, "ab" gives 0*1000003+97 = 97,
    /// then 97*1000003+98 = 97000389.
    /// </summary>
    private int computeHash(string text)
    {
        int hash = 0;
        for (int i = 0; i < text.Length; i++)
        {
            hash = hash * hashMultiplier + (int)text[i];
        }
        return hash;
    }

    //secured int-int 
    private void setSecureInt(string name, int value)
    {
        // The hash covers name, value and salt, so the pair only checks out when the value is read
        // back under the same key; for example "level" with 20 hashes the text "level20" plus the
        // salt.
        PlayerPrefs.SetInt("#" + name, computeHash(name + value + hashSalt));
        PlayerPrefs.SetInt(name, value);
    }

    /// <summary>
    /// setLock replaces this value; a hash made before setLock runs uses -1432 and a null salt and
    /// will not match one made after.
    /// </summary>
    int hashMultiplier = -1432;
    /// <summary>
    /// Update pushes this 5 seconds ahead each time the clock passes it while on the menu.
    /// </summary>
    double nextCheckAuth = 5;

    /// <summary>
    /// Must run before getSecureInt or setSecureInt; loadHighscore and saveHighscore both call it
    /// first.
    /// </summary>
    private void setLock(int value, string salt)
    {
    	hashMultiplier = value;
		hashSalt = salt;
    }
    
    /// <summary>
    /// Returns defaultValue when the stored hash does not match. With no saved keys, the value read
    /// is already defaultValue, so the result is defaultValue either way.
    /// </summary>
    private int getSecureInt(string name, int defaultValue)
    {
        int trueValue = PlayerPrefs.GetInt("#" + name, 0);
        int value = PlayerPrefs.GetInt(name, defaultValue);
        
        if (computeHash(name + value + hashSalt) != trueValue)
        {
            return defaultValue;
        }
        return value;
    }

    public void loadHighscore()
    {
        hasrated = PlayerPrefs.GetInt("Rated", 0);
        setLock(1000003, "csadvadero");
        // Max keeps a score already in memory when it is higher than the stored one.
        highscore = Mathf.Max(highscore, getSecureInt("highscore", 0));
        int w = getSecureInt("whiteTicket", 0);
        int b = getSecureInt("blackTicket", 0);
        
    	// The ticket counts are read and then stored back as zero.
    	w = b = 0;
    	setSecureInt("whiteTicket", w);
        setSecureInt("blackTicket", b);
        
        minLevel = getSecureInt("level", 20);//20
    }
    
    public void saveHighscore()
    {
        int w, b;
        w = b = 0;
        setLock(1000003, "csadvadero");
		
        setSecureInt("highscore", highscore);
        setSecureInt("whiteTicket", w);
    	setSecureInt("blackTicket", b);
        
        setSecureInt("level", minLevel);
        PlayerPrefs.SetInt("Rated", hasrated);
        // The score is reported only on Android or iPhone and only when _IsGCEnabled returns true.
        if (isOnMobile() && _IsGCEnabled())
        {
            _ReportScore(highscore);
        }
    }

    public void checkAuth()
    {
    }
    
    /// <summary>
    /// Extra blur amount; increaseBlur sets it and coolDown lowers it each Update.
    /// </summary>
    float currentExtra = 0;
    
    public void menuLoad()
    {
        // Needs a scene object named "GameEvents" that carries a GameEvents component.
        obj_gameEvents = GameObject.Find("GameEvents").GetComponent<GameEvents>();
        obj_gameEvents.setReference();
        obj_gameEvents.settingUpSoundStatus(mute);
        // Resetting the counter restarts the interstitial cadence that gameOver checks.
        gamePlayedCounter = 0;
        loadHighscore();
        // Zero speed with OVER keeps the player logic idle on the menu.
        gameSpeed = 0;
        gameState = OVER;
        checkAuth();
        AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.Bottom);
    }

    /// <summary>
    /// With hasrated 6 or more the continue is free (PERMITED); otherwise the first continue press
    /// goes through the rate link.
    /// </summary>
    private void newCntState()
    {
        cnt_state = PERMITED_BY_RATE;
        if (hasrated > 5)
        {
            cnt_state = PERMITED;
        }
    }

    /// <summary>
    /// Normal start: speed -6, level 19, 1 point per addScore.
    /// </summary>
    private void settingNormal()
    {
        gameSpeed = -minSpeed;
        gameState = BEFORE_START;
        score = 0;
        level = 19;
        multiplier = 1;
        newCntState();
    }

    /// <summary>
    /// White start: faster speed -9.5, a head start of 85 points, level 13 and double points.
    /// </summary>
    private void settingWhite()
    {
        gameSpeed = -9.5f;
        gameState = BEFORE_START;
        score = 85;
        level = 13;
        multiplier = 2;
        newCntState();
    }

    /// <summary>
    /// Black start: speed -15, 255 points, level 7 and triple points.
    /// </summary>
    private void settingBlack()
    {
        gameSpeed = -15;
        gameState = BEFORE_START;
        score = 255;
        level = 7;
        multiplier = 3;
        newCntState();
    }

    /// <summary>
    /// gameLoad reaches this for presets of 3 or more. The continue button adds 4, so subtracting 4
    /// restores the preset (for example 0 → 4 → 0). Score and level are not reset, so the run
    /// carries on from where it ended.
    /// </summary>
    private void settingContinue()
    {
        settingPreset = settingPreset - 4;
        gameSpeed = lastSpeed;
        gameState = BEFORE_START;
        cnt_state = 3;
    }
    
    public void gameLoad()
    {
    	// gameOver reads this counter for its ad cadence.
    	gamePlayedCounter++;
        loadHighscore();
        switch (settingPreset)
        {
            case 0:
                settingNormal();
                break;
            case 1:
                settingWhite();
                break;
            case 2:
                settingBlack();
                break;
            default:
                settingContinue();
                break;
        }
        firstPresenting = false;
    }

	gameLogic()
    {
        mute = false;
        settingPreset = 0;
    }

    public static Color playerColor = new Color(1.0f, 0.6f, 0.0f);

    public void Start()
    {
        isFullScreenAdLoaded = false;
        levelChanged = false;
        startTime = Time.time;
        // Half the visible width minus wallOffset; for example, aspect 0.5625 and orthographic
        // size 5 give 2.8125 - 0.21 = 2.6025.
        wallDistance = Camera.main.aspect * Camera.main.orthographicSize - wallOffset;
        loadingState = LOADED;
        // Relies on the main camera carrying a camera component whose isMenu flag picks the menu
        // or the game path.
        onMenu = Camera.main.GetComponent<camera>().isMenu;
        if (!onMenu)
        {
            gameLoad();
        }
        else
        {
            menuLoad();
        }
    }

    public bool isOnMobile()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public int touchCount()
    {
        if (!isOnMobile())
        {
            // On desktop, left and right mouse buttons each count as one touch, so the result
            // ranges from 0 to 2.
            return (Input.GetMouseButton(0) ? 1 : 0) + (Input.GetMouseButton(1) ? 1 : 0);
        }
        else
        {
            int count = 0;
            for (int i = 0; i < Input.touchCount; i++)
            {
                // Touches in their Ended phase are left out of the count, so a finger lifted this
                // frame no longer counts.
                if (Input.GetTouch(i).phase != TouchPhase.Ended)
                {
                    count++;
                }
            }
            return count;
        }
    }
    
    public bool touchUp()
    {
        if (!isOnMobile())
        {
            return Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1);
        }
        else
        {
             // On mobile only the first touch is checked.
             return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended;
        }
    }
    
    public bool touchDown()
    {
        if (!isOnMobile())
        {
            return Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1);
        }
        else
        {
            return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
        }
    }
    
    public bool tap()
    {
        // Also true while still touching within -1/gameSpeed seconds of the last press: at speed
        // -8 that window is 0.125 s. At speed 0 the bound is negative infinity, so only a fresh
        // press counts.
        if (touchDown() || (touchCount() != 0 && Time.time - downTime < -1.0f / gameSpeed))
        {
            return true;
        }
        return false;
    }
    
    public Vector3 touch(int i)
    {
        if (!isOnMobile())
        {
            return Input.mousePosition;
        }
        else
        {
            return Input.GetTouch(i).position;
        }
    }

    bool areButtonsEnable()
    {
        // Buttons respond only outside active play and while no scene load is pending.
        if (gameState != gameLogic.STARTED && loadingState != LOADING)
        {
            return true;
        }
        return false;
    }

    void checkUIinput()
    {
        if (gameState == gameLogic.STARTED)
        {
            lastSpeed = gameSpeed;
        }

        if (touchUp())
        {
            Ray ray = Camera.main.ScreenPointToRay(touch(0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                button_effects button = hit.collider.GetComponent<button_effects>();
                // The Up check keeps a release from firing a button twice.
                if (button != null && !button.Up)
                {
                    button.buttonUp();
                    AudioSource source = button.GetComponent<AudioSource>();
                    if (source && source.enabled)
                    {
                        source.Play();
                    }
                    string tag = hit.collider.tag;
                    if (areButtonsEnable())
					{
						int w, b;
						// Both counts are zero here, so the white and black buttons always show
						// their "No tickets" messages.
						w = b = 0;
						
						switch(tag)
						{
                            case "play_button":
                                // With both counts at zero, this loads only when settingPreset is
                                // neither 1 nor 2.
                                if ((settingPreset != gameLogic.GAME || w > 0) && (settingPreset != gameLogic.OVER || b > 0))
                                {
                                    loadLevel();
                                }
                                else
                                {
                                    triggerMessage("No tickets", 1.0f);
                                }
                                break;
							case "leaderboard_button":
								_ShowLeaderboard();
								break;
							
							case "play_normal_button":
								// MENU is 0, the preset that gameLoad maps to settingNormal.
								settingPreset = gameLogic.MENU;
                                loadLevel();
                                break;
                                	                            
                            case "play_white_button":
								if (w > 0)
								{
                                    settingPreset = gameLogic.GAME;
                                    saveHighscore();
                                    loadLevel();
								}
								else
								{
                                    triggerMessage("No white tickets", 1.0f);
								}
                                break;

                            case "play_black_button":
								if (b > 0)
								{
                                    settingPreset = gameLogic.OVER;
                                    saveHighscore();
                                    loadLevel();
								}
								else
								{
                                    triggerMessage("No black tickets", 1.0f);
								}
                                break;
							
							case "exit_button":
								saveHighscore();
								loadMenu();
								break;
							
							case "share_button":
								GameObject.FindGameObjectWithTag("share_menu").GetComponent<shop_menu>().shopMenu();
								break;

                            case "rate_button":
								if (isOnMobile())
								{
								}
								Debug.Log("Rate My App:");
								GameObject.FindGameObjectWithTag("share_menu").GetComponent<shop_menu>().shopMenu();
								break;
							
							case "cnt_button":
								// Rate-permitted continues open the store and switch to PERMITED,
								// so the next press continues; PERMITED adds 4 for
								// settingContinue; state 3 means the continue is spent.
								if (cnt_state == gameLogic.PERMITED_BY_RATE)
								{
									cnt_state = gameLogic.PERMITED;
									hasrated ++;
									Application.OpenURL("market://details?id=com.example.ShadowOfLights");
								}
								else if (cnt_state == gameLogic.PERMITED_BY_AD)
								{
									triggerMessage("Out of ads :(\nBuy *No Ads*\nto play anyway!", 2.0f);
								}
								else if (cnt_state == gameLogic.PERMITED)
								{
									settingPreset += 4;
									saveHighscore();
									loadLevel();
								}
								else if (cnt_state == 3)
								{
									triggerMessage("You've already used it!", 2.0f);
								}
								break;
                        
                            case "shop_button":
                                GameObject.FindGameObjectWithTag("shop_menu").GetComponent<shop_menu>().shopMenu();
                                break;
                                
                            case "back_button":
                                GameObject.FindGameObjectWithTag("shop_menu").GetComponent<shop_menu>().mainMenu();
                                break;
                                
                            case "share_back_button":
                                GameObject.FindGameObjectWithTag("share_menu").GetComponent<shop_menu>().mainMenu();
                                break;
                    
                            case "wt_shop_button":
                                if (Application.platform == RuntimePlatform.Android)
                                {
                                }
                                break;
                                
                            case "bt_shop_button":
                                // Levels count down, so minLevel below 10 means level 9 or lower
                                // has been reached.
                                if (minLevel < 10)
                                {
                                    settingPreset = gameLogic.GAME;
                                    if (Application.platform == RuntimePlatform.Android)
                                    {
                                        
                                    }
                                }
                                else
                                {
                                    triggerMessage("item is lock \n reach level 9 to unlock", 2.0f);
                                }
                                
                                break;
                    
                            case "na_shop_button":
                                _hideIAd();
                                break;
                    
                            case "restore_button":
                                break;
                        
                            case "audio_button":
                                mute = !mute;
                                // Applies the new mute state to the GameEvents object at once;
                                // listener also pauses audio from the same flag.
                                obj_gameEvents.settingUpSoundStatus(mute);
                                break;
                    
                            case "fb_button":
                                FbShare();
                                break;
                    
                            case "tw_button":
                                TwitShare();
                                break;
                    
                            case "Btn_Rate_Redevelopment":
                                Application.OpenURL("market://details?id=com.example.ShadowOfLights");
                                break;
                    
                            case "Btn_Open_FcebookLike":
                                GameObject.FindGameObjectWithTag("shop_menu").GetComponent<shop_menu>().shopMenu();
                                break;
                    
                            case "Btn_GoLike_FaceBook":
                                Application.OpenURL("https://www.facebook.com/examplestudio");
                                break;
                    
                            case "Btn_MoreByPririRen":
                                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
                                break;
						default:
							break;
						}
					}
                }
            }
        }
        if (touchDown())
        {
            // Stores the press time that tap() measures from.
            downTime = Time.time;
            Ray ray = Camera.main.ScreenPointToRay(touch(0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                button_effects button = hit.collider.GetComponent<button_effects>();
                if (button != null)
                {
                    // Faded buttons at or below activeButtonAlpha ignore presses.
                    if (hit.collider.GetComponent<SpriteRenderer>().color.a > gameLogic.activeButtonAlpha)
                    {
                        button.buttonDown();
                    }
                }
            }
        }
	}

	/// <summary>
	/// gameOver loads an interstitial when gamePlayedCounter is a multiple of this value.
	/// </summary>
	int showAdRepeateCounter = 5;
    public void Update()
    {
        if (isOnMobile())
        {
            if (gameState != STARTED)
            {
                _showIAd();
            }
            else
            {
                _hideIAd();
            }
        }
        if (onMenu && Time.time > nextCheckAuth)
        {
            nextCheckAuth = Time.time + 5;
            checkAuth();
        }
        // Without a subscriber, the state stays LOADED and the event is tried again on every
        // Update.
        if (loadingState == LOADED && onPresentEvent != null)
        {
            onPresentEvent();
            loadingState = LOADED_PRESENTED;
        }
        // Half a second after Start, the BEFORE_START pause ends and play begins.
        if (Time.time - startTime > 0.5 && gameState == BEFORE_START)
        {
            gameState = STARTED;
        }
        coolDown();
        checkUIinput();
    }

    public void addScore()
    {
        // Each point adds multiplier, so a black run gains 3 per call; highscore follows the
        // running score.
        score += multiplier;
        highscore = Mathf.Max(score, highscore);
    }

    void checkAd()
    {
    }
    
    int gamePlayedCounter = 0;
    public void gameOver()
    {
        // Shake and ad run only on the first call after play; later calls still save and zero the
        // speed.
        if (gameState != OVER)
        {
            camera c = Camera.main.GetComponent<camera>();
            c.shake();
            // With a counter of 5, the 5th and 10th game trigger a load, and so on.
            if (gamePlayedCounter % showAdRepeateCounter == 0)
            {
                AdmobAd.Instance().LoadInterstitialAd();
            }
        }
        checkAuth();
        saveHighscore();
        gameState = OVER;
        gameSpeed = 0;
    }
    
    public bool checkCollider(float x, float y, string tag)
    {
        // Only the topmost collider at the point is tested, so a different tag over a wall at that
        // point gives false.
        Collider2D collider = Physics2D.OverlapPoint(new Vector2(x, y));
        if (collider && collider.tag == tag)
        {
            return true;
        }
        return false;
    }
	
	private void loadLevel()
	{
        // LOADING disables buttons until Start runs again.
        loadingState = LOADING;
        if (onLoadingEvent != null)
        {
            onLoadingEvent(GAME);
        }
	}
	
	private void loadMenu()
	{
        loadingState = LOADING;
        if (onLoadingEvent != null)
        {
            onLoadingEvent(MENU);
        }
	}
	
    public static Color[] keySpeedColors = {new Color(0.8f, 1f, 0), new Color(1.0f, 1.0f, 0.0f), new Color(0.9f, 0.9f, 0.9f), new Color(1.0f, 1.0f, 1.0f), new Color(1.0f, 0f, 0f), new Color(0f, 0f, 0f)
                    , new Color(0f, 0f, 0f), new Color(0.8f, 1f, 1f)};
    public static float[] keySpeeds = {6.0f, 7.0f, 9.0f, 9.5f, 13.0f, 15.0f, 17.0f, 18f};

    /// <summary>
    /// Speed is negated to a magnitude and blended between neighbouring keys. Example: gameSpeed -8
    /// falls between 7 and 9, giving a blend of (8-7)/(9-7) = 0.5, halfway between (1,1,0) and
    /// (0.9,0.9,0.9), which is (0.95,0.95,0.45). Below about 6 the first colour is returned; from
    /// about 18 up, the last.
    /// </summary>
    public static Color colorBySpeed(float speed)
    {
        speed = -speed;
        float eps = 1.0f / 100.0f;
        if (speed > keySpeeds[keySpeeds.Length - 1] - eps)
        {
            return keySpeedColors[keySpeedColors.Length - 1];
        }
        for (int i = keySpeeds.Length - 2; i >= 0; i--)
        {
            if (speed > keySpeeds[i] - eps)
            {
                return keySpeedColors[i] + (keySpeedColors[i + 1] - keySpeedColors[i]) * ((speed - keySpeeds[i]) / (keySpeeds[i + 1] - keySpeeds[i]));
            }
        }
        return keySpeedColors[0];
    }

    private void coolDown()
    {
        // Lowers the extra by 0.4 per second without going below 0, so the 0.1 set by increaseBlur
        // fades in 0.25 s.
        currentExtra = Mathf.Max(0f, currentExtra - Time.deltaTime * extraCooldown);
    }

    public void increaseBlur()
    {
        currentExtra = extraBlur;
    }

    public void triggerMessage(string text, float pause)
    {
        if (onMessageEvent != null)
        {
            onMessageEvent(text, pause);
        }
    }
    
    public void triggerNextLevel(int level)
    {
        this.level = level;
        // Level counts down as play goes on, so Min keeps the deepest level reached for saving.
        minLevel = Mathf.Min(level, minLevel);
        levelChanged = true;
    }
}
