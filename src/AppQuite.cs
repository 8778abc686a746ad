/*
 * Pressing Escape starts a coroutine that waits for the scene controller's fade to finish and then
 * quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppQuite : MonoBehaviour
{
    IEnumerator QuiteCoroutine()
    {
        yield return SceneController.Instance.Fade(1);
        Application.Quit();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(QuiteCoroutine());
        }
    }
}
