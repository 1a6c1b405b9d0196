/*
 * Fills a progress bar image step by step over about 2.5 seconds, then loads the Splash scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingSplash : MonoBehaviour
{
    public Image bar;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(loadingCoro());
    }

    IEnumerator loadingCoro()
    {
        float progress = 0;
        // Loops about 100 times, adding 0.01 every 0.025 seconds, so the bar fills in roughly 2.5
        // seconds.
        while(progress < 1 )
        {
            yield return new WaitForSeconds(0.025f);
            progress += 0.01f;
            bar.fillAmount = progress;
        }

        SceneManager.LoadScene("Splash");
    }
}
