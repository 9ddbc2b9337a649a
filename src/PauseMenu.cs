/*
 * Handles pause menu buttons. Each click may play a sound, then resume, replay or return to the
 * main menu scene, with normal time restored. Replay and return also notify the ads manager. The
 * menu then destroys itself. The slider saves to the same "sens" preference that MouseLooking
 * reads in its Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public AudioClip click;
    public Slider slider;

    void Start()
    {

    }

    public void ClickButton(string name)
    {

        // The click plays only when the Sounds preference is exactly "True".
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(click);
        }

        if (name.Equals("resume"))
        {
            Time.timeScale = 1;
        }
        else if (name.Equals("replay"))
        {
            Time.timeScale = 1;
            // Reloads the open scene through the loading screen.
            ah_InGameController.Instance.LoadingScreen(Application.loadedLevelName);

            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnReplayButton();
                AdsManager.Instance.SetEvent("On Reply Button");
            }
        }
        else if (name.Equals("main"))
        {
            Time.timeScale = 1;
            ah_InGameController.Instance.LoadingScreen("MainMenu");
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnHomeButton();
                AdsManager.Instance.SetEvent("Menu button");
            }
        }


        // Runs for every name, unknown ones included, so any button closes the menu.
        Destroy(this.gameObject);
    }

    public void SetSliderValue()
    {
        // MouseLooking reads sens only in Start, so a new value takes effect when that script next
        // starts.
        PlayerPrefs.SetFloat("sens", slider.value);
    }
}
