using UnityEngine;

/// <summary>
/// Mutes globally only when the saved volume is exactly 0; a missing key counts as 1.
/// </summary>
public class AudioManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
		if (PlayerPrefs.GetFloat("volume", 1) == 0)
		{
			AudioListener.volume = 0;
		}
	}

    // Update is called once per frame
    void Update()
    {

    }
}
