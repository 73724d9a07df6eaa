using Facebook.Unity;
using Facebook.MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reports app activation on start and on every resume.
/// </summary>
public class FacebookSDKController : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void Awake()
    {
        // ActivateApp must wait for Init, so it runs in the init callback when the SDK is not yet
        // ready.
        if (!FB.IsInitialized) { FB.Init(() =>
            {
                FB.ActivateApp();
            }, null); }
        else  { FB.ActivateApp();   }
    }

    /// <summary>
    /// pauseStatus false means the app is returning to the foreground.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (!FB.IsInitialized) { FB.Init(() => {
                FB.ActivateApp();
            }, null); }
            else { FB.ActivateApp(); }
        }
    }

}
