/*
 * Registers a new install once with a remote server. Start launches nuevaInstalacion until
 * PlayerPrefs holds a positive "registrada". The coroutine gathers the product name, a platform
 * label, the device locale's country and language and the Android device id, then sends them as a
 * GET query. It sets "registrada" only when the reply body is exactly "recibido", so any failure
 * leads to another try on a later start. Get2LetterISOCodeFromSystemLanguage separately maps
 * Unity's system language to a two-letter code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class InAnaliticaController : MonoBehaviour
{
    public int AppID;
    public int VersionCode = 1;
    // Address of the tracking server the URL is built from.
    public string servidor = "https://analytics.example";

    // Start is called before the first frame update
    void Start()
    {
        // A missing key and a stored value of 0 or less both count as unregistered.
        if (!PlayerPrefs.HasKey("registrada") || PlayerPrefs.GetInt("registrada") <= 0) {
            StartCoroutine(nuevaInstalacion());
        }
    }

    public IEnumerator nuevaInstalacion()
    {

        // Spaces are removed, e.g. "Cannon Duel" becomes "CannonDuel".
        string nombre = Application.productName.Replace(" ",string.Empty);
        string so = "-";
        string pais = "00";
        string lenguaje = "00";
        string deviceid = "" + UnityEngine.Random.Range(0, 99999999);

        so = "Android";

        // Reads country and language from Java's default Locale; the using blocks release both
        // Java references once they are read.
        using (AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale")) {
            using (AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault"))
            {
                pais = defaultLocale.Call<string>("getCountry");
                lenguaje = defaultLocale.Call<string>("getLanguage");
            }
        }

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
        // Overwrites the random value set above with Android's "android_id" secure setting, read
        // through the current activity's ContentResolver.
        deviceid = secure.CallStatic<string>("getString", contentResolver, "android_id");
        // The Java handles are released in the reverse order they were acquired, once the id has
        // been read.
        secure.Dispose();
        contentResolver.Dispose();
        currentActivity.Dispose();
        unityPlayer.Dispose();

        // The parameters i, n, p, c, l, d and v carry the app id, name, platform, country,
        // language, device id and version code.
        string url = servidor + "/analytic-recieve?"
                + "i=" + AppID + "&n=" + nombre + "&p=" + so + "&c=" + pais + "&l=" + lenguaje + "&d=" + deviceid + "&v=" + VersionCode;

        Debug.Log("aaa: url: " + url);

        UnityWebRequest myWr = UnityWebRequest.Get(url);
        yield return myWr.SendWebRequest();
        // On a network or HTTP error only the message is logged and "registrada" stays unset, so
        // the next Start tries again.
        if (myWr.isNetworkError || myWr.isHttpError) { Debug.Log("aaa:" + myWr.error);
        }
        else {
            // The comparison is exact and case-sensitive, so any other body, including one with
            // extra whitespace, counts as not registered.
            if (myWr.downloadHandler.text == "recibido")
            {
                PlayerPrefs.SetInt("registrada", 1);
                Debug.Log("aaa: instalación registrada");
            }
            else {
                Debug.Log("aaa: instalación NO registrada: " + myWr.downloadHandler.text);

            }
        }
        // Disposed after the response is handled, on success and failure alike.
        myWr.Dispose();
    }



    /// <summary>
    /// Any language missing from the switch, as well as Unknown, keeps the default "EN"; e.g.
    /// Spanish gives "ES" and Hebrew gives "IW".
    /// </summary>
    public static string Get2LetterISOCodeFromSystemLanguage()
    {
        // Uses the language Unity reports, a separate source from the Java Locale read in
        // nuevaInstalacion.
        SystemLanguage currentLanguage = Application.systemLanguage;

        string currentLanguageIn2LetterIsoCode = "EN"; // default a CODE EN

        switch (currentLanguage)
        {
            case SystemLanguage.Afrikaans: currentLanguageIn2LetterIsoCode = "AF"; break;
            case SystemLanguage.Arabic: currentLanguageIn2LetterIsoCode = "AR"; break;
            case SystemLanguage.Basque: currentLanguageIn2LetterIsoCode = "EU"; break;
            case SystemLanguage.Belarusian: currentLanguageIn2LetterIsoCode = "BE"; break;
            case SystemLanguage.Bulgarian: currentLanguageIn2LetterIsoCode = "BG"; break;
            case SystemLanguage.Catalan: currentLanguageIn2LetterIsoCode = "CA"; break;
            case SystemLanguage.Chinese: currentLanguageIn2LetterIsoCode = "ZH"; break;
            case SystemLanguage.Czech: currentLanguageIn2LetterIsoCode = "CS"; break;
            case SystemLanguage.Danish: currentLanguageIn2LetterIsoCode = "DA"; break;
            case SystemLanguage.Dutch: currentLanguageIn2LetterIsoCode = "NL"; break;
            case SystemLanguage.English: currentLanguageIn2LetterIsoCode = "EN"; break;
            case SystemLanguage.Estonian: currentLanguageIn2LetterIsoCode = "ET"; break;
            case SystemLanguage.Faroese: currentLanguageIn2LetterIsoCode = "FO"; break;
            case SystemLanguage.Finnish: currentLanguageIn2LetterIsoCode = "FI"; break;
            case SystemLanguage.French: currentLanguageIn2LetterIsoCode = "FR"; break;
            case SystemLanguage.German: currentLanguageIn2LetterIsoCode = "DE"; break;
            case SystemLanguage.Greek: currentLanguageIn2LetterIsoCode = "EL"; break;
            case SystemLanguage.Hebrew: currentLanguageIn2LetterIsoCode = "IW"; break;
            case SystemLanguage.Hungarian: currentLanguageIn2LetterIsoCode = "HU"; break;
            case SystemLanguage.Icelandic: currentLanguageIn2LetterIsoCode = "IS"; break;
            case SystemLanguage.Indonesian: currentLanguageIn2LetterIsoCode = "IN"; break;
            case SystemLanguage.Italian: currentLanguageIn2LetterIsoCode = "IT"; break;
            case SystemLanguage.Japanese: currentLanguageIn2LetterIsoCode = "JA"; break;
            case SystemLanguage.Korean: currentLanguageIn2LetterIsoCode = "KO"; break;
            case SystemLanguage.Latvian: currentLanguageIn2LetterIsoCode = "LV"; break;
            case SystemLanguage.Lithuanian: currentLanguageIn2LetterIsoCode = "LT"; break;
            case SystemLanguage.Norwegian: currentLanguageIn2LetterIsoCode = "NO"; break;
            case SystemLanguage.Polish: currentLanguageIn2LetterIsoCode = "PL"; break;
            case SystemLanguage.Portuguese: currentLanguageIn2LetterIsoCode = "PT"; break;
            case SystemLanguage.Romanian: currentLanguageIn2LetterIsoCode = "RO"; break;
            case SystemLanguage.Russian: currentLanguageIn2LetterIsoCode = "RU"; break;
            case SystemLanguage.SerboCroatian: currentLanguageIn2LetterIsoCode = "SH"; break;
            case SystemLanguage.Slovak: currentLanguageIn2LetterIsoCode = "SK"; break;
            case SystemLanguage.Slovenian: currentLanguageIn2LetterIsoCode = "SL"; break;
            case SystemLanguage.Spanish: currentLanguageIn2LetterIsoCode = "ES"; break;
            case SystemLanguage.Swedish: currentLanguageIn2LetterIsoCode = "SV"; break;
            case SystemLanguage.Thai: currentLanguageIn2LetterIsoCode = "TH"; break;
            case SystemLanguage.Turkish: currentLanguageIn2LetterIsoCode = "TR"; break;
            case SystemLanguage.Ukrainian: currentLanguageIn2LetterIsoCode = "UK"; break;
            case SystemLanguage.Unknown: currentLanguageIn2LetterIsoCode = "EN"; break;
            case SystemLanguage.Vietnamese: currentLanguageIn2LetterIsoCode = "VI"; break;
        }

        return currentLanguageIn2LetterIsoCode;
    }

}
