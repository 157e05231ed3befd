/*
 * Loads and keeps the UI strings for the current language. StringsSet maps one XML file under
 * Resources "Lang/" to its named strings. LangManager reads the language saved in PlayerPrefs, or
 * else the Android device locale, and falls back to English when no resource matches. It then
 * tells GameController and, if present, LanguageOutline about the change. The strings are kept in
 * a static field, so they outlive scene loads and any manager instance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
[XmlRoot("Strings")]
public class StringsSet
{
	/// <summary>
	/// Not read from XML; setLanguage fills it after deserialising.
	/// </summary>
	[XmlIgnore]
	public string Language
	{
		get;
		set;
	}
	[XmlElement("TapToPlay")]
	public string TapToPlay
	{
		get;
		set;
	}
	[XmlElement("Back")]
	public string Back
	{
		get;
		set;
	}
	[XmlElement("Yes")]
	public string Yes
	{
		get;
		set;
	}
	[XmlElement("No")]
	public string No
	{
		get;
		set;
	}
	[XmlElement("Coins")]
	public string Coins
	{
		get;
		set;
	}
	[XmlElement("GetCoins")]
	public string GetCoins
	{
		get;
		set;
	}
	[XmlElement("AdsWillBeRemoved")]
	public string AdsWillBeRemoved
	{
		get;
		set;
	}
	[XmlElement("CollectCoins")]
	public string CollectCoins
	{
		get;
		set;
	}
	[XmlElement("WatchVideo")]
	public string WatchVideo
	{
		get;
		set;
	}
	[XmlElement("BuyCoins")]
	public string BuyCoins
	{
		get;
		set;
	}
	[XmlElement("NotEnoughCoins")]
	public string NotEnoughCoins
	{
		get;
		set;
	}
	[XmlElement("ShowHintForCoins")]
	public string ShowHintForCoins
	{
		get;
		set;
	}
	[XmlElement("OtherGames")]
	public string OtherGames
	{
		get;
		set;
	}
	[XmlElement("OpenLevelForCoins")]
	public string OpenLevelForCoins
	{
		get;
		set;
	}
	[XmlElement("OpenWorldForCoins")]
	public string OpenWorldForCoins
	{
		get;
		set;
	}
	[XmlElement("UnlockAll")]
	public string UnlockAll
	{
		get;
		set;
	}

	[XmlElement("Congratulations")]
	public string Congratulations
	{
		get;
		set;
	}

	[XmlElement("Menu")]
	public string Menu
	{
		get;
		set;
	}

	[XmlElement("DoYouWantToMainMenu")]
	public string DoYouWantToMainMenu
	{
		get;
		set;
	}

	[XmlElement("CurrentBalance")]
	public string CurrentBalance
	{
		get;
		set;
	}

	[XmlElement("RestorePurchases")]
	public string RestorePurchases
	{
		get;
		set;
	}

	[XmlElement("NoRewardedAvailable")]
	public string NoRewardedAvailable
	{
		get;
		set;
	}

	[XmlElement("YouEarned")]
	public string YouEarned
	{
		get;
		set;
	}

	[XmlElement("Oops")]
	public string Oops
	{
		get;
		set;
	}
}

public class LangManager : MonoBehaviour 
{
	public static StringsSet currentLangStrings;
	public static LangManager Instance;
    public GameObject canvas;
    public GameObject langToggle;
    public Font[] fonts;
    public Sprite[] langIcons;

    /// <summary>
    /// Maps locale codes to the resource names under "Lang/". Both "zh" and "zh_CN" go to Chinese,
    /// and "zh_HK" goes to a separate ChineseT file.
    /// </summary>
    private static readonly Dictionary<string, string> languageNames = new Dictionary<string, string>
    {
        { "az", "Azerbaijani" },
        { "tr", "Turkish" },
        { "en", "English" },
        { "ru", "Russian" },
        { "fr", "French" },
        { "de", "German" },
        { "ko", "Korean" },
        { "ja", "Japanese" },
        { "zh", "Chinese" },
        { "zh_CN", "Chinese" },
        { "zh_HK", "ChineseT" },
        { "es", "Spanish" }
    };

	void Awake () 
	{
        // The newest manager wins: a manager that already exists, and its GameObject, is
        // destroyed.
        if (Instance)
        {
            Destroy(Instance.gameObject);
        }
		Instance = this;
	}

    /// <summary>
    /// The first manager survives the first scene load; a later menu's manager replaces it (see
    /// Awake), so the menu's buttons keep a live manager.
    /// </summary>
    private void Start()
    {
        // The static strings are still null only on the first start after launch, so only that
        // manager is kept across scene loads.
        if (currentLangStrings == null)
        {
            DontDestroyOnLoad(gameObject);
        }
        currentLangStrings = new StringsSet();
        setLanguage(PlayerPrefs.GetString("GameLanguage", GetLanguage()));
    }

	public void setLanguage(string language)
	{
        // A Unity Object converts to false when Resources.Load finds nothing. An unknown name,
        // such as a bare locale code or an exception message from GetLanguage, therefore falls
        // back to "English".
        language = Resources.Load("Lang/" + language) ? language : "English";
        string resourceXmlPath = "Lang/" + language;
		TextAsset xmlFile = Resources.Load<TextAsset>(resourceXmlPath);
		XmlSerializer deserializer = new XmlSerializer(typeof(StringsSet));
		using(TextReader reader = new StringReader(xmlFile.text))
		{
			currentLangStrings = (StringsSet)deserializer.Deserialize(reader);
		}
		// The language is set after deserialising because Deserialize creates a new StringsSet,
		// which would drop a value set earlier.
		currentLangStrings.Language = language;
        // The strings are assigned before this call, so GameController reads the new language.
        GameController.Instance.ChangeLanguage();
        PlayerPrefs.SetString("GameLanguage", language);
        if (LanguageOutline.instance)
        {
            LanguageOutline.LangChanged(language);
        }
    }

    public static string GetLanguage()
    {
        try
        {
            AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");

            // A device locale of "en_US" gives "en" here; the full "en_US" is not a key, so the
            // lookup on "en" gives "English". A code with no entry is returned as it is.
            string language = obj_Locale.Call<string>("getLanguage");

            string name;
            // getLanguage gives only the bare code, so the region keys such as "zh_HK" are
            // matched against the full locale first.
            if (languageNames.TryGetValue(obj_Locale.Call<string>("toString"), out name) || languageNames.TryGetValue(language, out name))
            {
                language = name;
            }
            return language;
        }
        catch (System.Exception e)
        {
            // Where the Android call fails, the exception message is returned in place of a
            // language name.
            return e.Message;
        }
    }

    /// <summary>
    /// Returns the three-letter language code of the device locale, or the exception message if the
    /// call fails.
    /// </summary>
    public static string GetISO3Language()
    {
        try
        {
            AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");

            return obj_Locale.Call<string>("getISO3Language");
        }
        catch (System.Exception e)
        {
            return e.Message;
        }
    }

    public void SetLangIcon(string lang)
    {
        // Names with no case here (Korean, Japanese, Chinese) leave flag null, so the toggle's
        // sprite is cleared. For German the array needs at least 7 icons.
        if (langIcons.Length > 0)
        {
            Sprite flag = null;
            switch (lang)
            {
                case "Azerbaijani":
                    flag = langIcons[0];
                    break;
                case "Turkish":
                    flag = langIcons[1];
                    break;
                case "English":
                    flag = langIcons[2];
                    break;
                case "Russian":
                    flag = langIcons[3];
                    break;
                case "Spanish":
                    flag = langIcons[4];
                    break;
                case "French":
                    flag = langIcons[5];
                    break;
                case "German":
                    flag = langIcons[6];
                    break;
            }
            langToggle.GetComponent<Image>().sprite = flag;
        }
    }
}
