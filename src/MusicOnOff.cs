using UnityEngine;
using UnityEngine.UI;

public class MusicOnOff : MonoBehaviour {

    // Textures for sound ON and OFF
    public Sprite onTexture;
    public Sprite OffTexture;

    /// <summary>
    /// The first-run default must be stored before CheckMusic reads it. Any value other than "On"
    /// counts as off, so a fresh install would otherwise show the Off sprite.
    /// </summary>
    void Awake()
    {
        FirstTimeMusicOn();
        CheckMusic();
    }

    //On on off the first time the App open
    void FirstTimeMusicOn()
    {
        // GetInt returns 0 for a missing key, so this runs only until the flag is stored as 1.
        if (PlayerPrefs.GetInt("OneTimeMusicCheck") == 0)
        {
            Debug.Log("MusicOn");
            PlayerPrefs.SetString("Music", "On");
            PlayerPrefs.SetInt("OneTimeMusicCheck", 1);
        }
    }

    // Check whether mute or on and set the related texture and  menu background music.
    void CheckMusic()
    {
        if (PlayerPrefs.GetString("Music") != "On")
        {
            gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = OffTexture;
        }
        else
        {
            gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = onTexture;
        }
        // Menu.instance can be absent. The button sprite is still updated, but the background
        // music is not told.
        if(Menu.instance)
        {
            
            Menu.instance.CheckBgMusic();
        }
    }

    //On Button Clicl, Music Toggle
    public void SwitchMusic()
    {
        if (PlayerPrefs.GetString("Music") != "On")
        {
            gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = onTexture;
            Debug.Log("On");
            PlayerPrefs.SetString("Music", "On");
        }
        else
        {
            gameObject.transform.GetComponent<UnityEngine.UI.Image>().sprite = OffTexture;
            PlayerPrefs.SetString("Music", "Off");
            Debug.Log("Off");
        }

        // This sets the same sprite again and lets the menu apply the new music state.
        CheckMusic();
    }

}
