/*
 * Fades a full-screen Image: on Start from black to clear over one second, and in LoadScene from
 * clear to black before loading the named scene. Alpha is elapsed time over duration, so half a
 * second in gives 0.5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    //transition between scenes. needs an image UI to fade black
    public Image fader;

    void Start()
    {
        StartCoroutine(Fadein());
    }

    public void LoadScene(string sceneName)
    {
        StartCoroutine(Fade(sceneName));
    }

    IEnumerator Fade(string sceneName)
    {
        float duration = 1f;
        float timeduration = 0f;
        while (timeduration < duration)
        {
            timeduration += Time.deltaTime;
            fader.color = new Color(0, 0, 0, timeduration / duration);

            yield return null;
        }

        // The last frame's step can overshoot, so the exact end alpha is set before the load.
        fader.color = new Color(0, 0, 0, 1);
        SceneManager.LoadScene(sceneName);
        //Load the new scene
    }

    IEnumerator Fadein()
    {
        fader.color = new Color(0, 0, 0, 1);
        float duration = 1f;
        float timeduration = duration;

        while (timeduration > 0)
        {
            timeduration -= Time.deltaTime;
            fader.color = new Color(0, 0, 0, timeduration / duration);

            yield return null;
        }

        fader.color = new Color(0, 0, 0, 0);
    }
}
