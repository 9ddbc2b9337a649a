/*
 * Loads SceneName asynchronously once Continue is pressed, swapping the button for the progress
 * panel and copying the load's progress into the image fill each frame until the load is done.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;


public class LoadingBar : MonoBehaviour {

    private float value;
    public Image loadingSlider;
    public GameObject ContinueBtn;
    public GameObject ProgressBarPanel;
    public string SceneName;

    public void ContinueBtnPressed()
    {
        ContinueBtn.SetActive(false);
        ProgressBarPanel.SetActive(true);
        StartCoroutine(loadAsync(SceneName));
    }
    IEnumerator loadAsync(string levelName)
    {
        yield return new WaitForSeconds(0.1f);
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);
        while (!operation.isDone)
        {
            loadingSlider.fillAmount = operation.progress;    
            // Yielding a bool just waits one frame.
            yield return operation.isDone;
        }
    }
}
