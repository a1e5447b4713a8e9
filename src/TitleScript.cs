using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TapjoyUnity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


/*
 * This is the first script that is run after power-on.  It is mainly used to do setup work.
 */

public class TitleScript : MonoBehaviour
{
    private Transform wheelTransform;
    private bool clickedOnce;


    public TitleScript()
	{


	}

    // called when the Google+ user is authenticated
    public void SignInCallback(bool success)
    {
#if UNITY_ANDROID
        if (success)
        {
            Debug.Log("User Signed in!");
            TextScript.ShowTempLabel("Signed in as: " + Social.localUser.userName, 1.5f);
        }
        else
        {
            Settings.PlayGamesOff = true;
            Settings.SaveGlobalPreferences();
            TextScript.ShowTempLabel("Signed in failed!  Check the options...", 1.5f);

            Debug.Log("Here2 - " + Settings.PlayGamesOff);
        }
#endif
    }

    public void ClickGoogle()
    {
        if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated || clickedOnce == false)
        {
            clickedOnce = true;
            GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);

        }
        else
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            TextScript.ShowTempLabel("Successfully signed out.", 1.5f);
            transform.Find("Image").transform.Find("GoogleButton").transform.Find("Text").transform.GetComponent<Text>().text = "Sign in!";
        }
    }

    /// Awards the currency to the specified player.
    /// @param 	currency	Currency.
    /// @param 	balance	Balance.
    void HandleAwardCurrencyResponse(string currency, int balance)
    {
        Debug.Log("Currency awarded.");
        PrimaryData._gems.AddNumber(balance);
        TextScript.ShowText("Thank you!", "Thank you for your support.  " + balance + " Gems awarded!");
        SaveData _saveData = new SaveData();
        _saveData.Save();
    }

    void HandleConnectFailure()
    {
        Debug.Log("C#: Handle Connect Failure");
        Tapjoy.Connect();
    }

    // Use this for initialization
    void Start ()
	{
        PrimaryData.secondsInRun = 0f;

        Tapjoy.OnConnectFailure += HandleConnectFailure;
        Tapjoy.Connect("YOUR_TAPJOY_SDK_KEY");

        

        if (PrimaryData.BACKGROUND_MODE == true)
        {
            Application.runInBackground = true;
        }

        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        string evnpath = Application.persistentDataPath;
        string langpath = "/language.binary";

        if (System.IO.File.Exists(evnpath + langpath))
        {
            System.IO.FileStream _langfile = null;
            try
            {
                LanguageSave _l;
                BinaryFormatter _lbf = new BinaryFormatter();

                _langfile = System.IO.File.Open(evnpath  + langpath, System.IO.FileMode.Open);
                _l = (LanguageSave)_lbf.Deserialize(_langfile);             
                LocalizationManager.instance.LoadLocalizedText(LocalizationManager.LanguageName(_l.Language));
                transform.Find("Image").transform.Find("LanguageDropdown").transform.GetComponent<Dropdown>().value = _l.Language;
                SetLanguage();
                if (_langfile != null)
                    _langfile.Close();
            }
            catch (System.Exception ex)
            {
                if (_langfile != null)
                    _langfile.Close();
                Debug.Log(ex.ToString());
            }

        }

        PlayGamesClientConfiguration _config = new PlayGamesClientConfiguration
.Builder()
// enables saving game progress.
.EnableSavedGames()
.Build();

        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.InitializeInstance(_config);

// Activate the Google Play Games platform
PlayGamesPlatform.Activate();




        string path = Application.persistentDataPath;

        if (System.IO.File.Exists(path + "/prefs.binary"))
        {
            try
            {
                Preferences _r;
                System.IO.FileStream _file = null;

                BinaryFormatter _bf = new BinaryFormatter();

                _file = System.IO.File.Open(path + "/prefs.binary", System.IO.FileMode.Open);
                _r = (Preferences)_bf.Deserialize(_file);

                Settings.PlayGamesOff = _r.GoogleSignInOff;

                if (_file != null)
                    _file.Close();
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.ToString());
            }

        }

        if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated && Settings.PlayGamesOff == false)
        {
            ClickGoogle();  

        }

         AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("com.SysaRen.WizardsWheel2");
            AppsFlyer.init("YOUR_APPSFLYER_APP_KEY", "AppsFlyerTrackerCallbacks");






    }

    void Awake()
    {

    }

    // Update is called once per frame
    void Update ()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (wheelTransform == null)
        {
            wheelTransform = transform.Find("Image").transform.Find("Image").transform;
        }


        wheelTransform.Rotate(0, 0, -50 * Time.deltaTime);



    }

    public static void SaveGlobalPreferences()
    {
    }

    public void SetLanguage()
    {
        LocalizationManager.instance.currentLanguageID = transform.Find("Image").transform.Find("LanguageDropdown").transform.GetComponent<Dropdown>().value;
        LocalizationManager.instance.LoadLocalizedText(LocalizationManager.LanguageName(LocalizationManager.instance.currentLanguageID));
        if (LocalizationManager.instance.currentLanguageID != 0)
        {

            transform.Find("Image").transform.Find("TitleTranslated").transform.GetComponent<Text>().text = LocalizationManager.instance.GetText("MAIN_TITLE");
        }
        else
        {
            transform.Find("Image").transform.Find("TitleTranslated").transform.GetComponent<Text>().text = string.Empty;
        }
    }

}
