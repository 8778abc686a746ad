/*
 * Loads game scenes additively behind a full-screen fader and keeps a singleton that knows the
 * current scene. Start loads FirstScene while the fader is opaque, then fades in. FadeAndLoadScene
 * runs the switch: fade out, unload the active scene, load the new one, run listener coroutines
 * and events, then fade in. The isFading flag turns away new requests until the screen is clear
 * again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public static SceneController Instance { get; private set; }

    public CanvasGroup FaderCanvasGroup;
    public float FadeDuration = 1f;
    public SceneNamesEnum SecondScene = SceneNamesEnum.LevelScene;
    public SceneNamesEnum FirstStartScene = SceneNamesEnum.LevelScene;
    public SceneNamesEnum FirstScene;
    public SceneNamesEnum CurrentScene { get; private set; }

    bool isFading = false;

    public delegate IEnumerator SceneLoadingInProgress(SceneNamesEnum name);
    public delegate IEnumerator SceneDelayHandler(SceneNamesEnum name);

    public event Action<SceneNamesEnum> BeforeSceneUnload;
    public event Action<SceneNamesEnum> BeforeSceneFade;
    public event Action<SceneNamesEnum> AfterSceneLoad;

    public event SceneLoadingInProgress SceneLoadingEvent;
    public event SceneDelayHandler SceneDelayEvent;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// The fader starts opaque to hide the first load. For this load AfterSceneLoad fires before
    /// the fade-in, and SceneLoadingEvent and SceneDelayEvent are not raised.
    /// </summary>
    IEnumerator Start()
    {
        Application.targetFrameRate = 60;

        FaderCanvasGroup.alpha = 1f;
        yield return StartCoroutine(LoadSceneAndSetActive(FirstScene));        
        CurrentScene = FirstScene;
        if (AfterSceneLoad != null)
        {
            AfterSceneLoad.Invoke(FirstScene);
        }
        StartCoroutine(Fade(0f));
    }

    public void FadeAndLoadScene(SceneNamesEnum sceneEnum)
    {
        if (!isFading)
        {
            StartCoroutine(FadeAndSwitchScenes(sceneEnum));
        }
    }

    IEnumerator FadeAndSwitchScenes(SceneNamesEnum sceneEnum)
    {
        Scene activeScene = SceneManager.GetActiveScene();
        // Enum.Parse is case-sensitive and throws if the active scene's name has no matching
        // member.
        SceneNamesEnum sceneName = (SceneNamesEnum)Enum.Parse(typeof(SceneNamesEnum), activeScene.name);

        if (BeforeSceneFade != null)
        {
            BeforeSceneFade(sceneName);
        }

        yield return StartCoroutine(Fade(1f));

        if (BeforeSceneUnload != null)
        {
            BeforeSceneUnload(sceneName);
        }

        // The unload is started but not awaited, so loading begins at once.
        SceneManager.UnloadSceneAsync(activeScene.buildIndex);

        yield return StartCoroutine(LoadSceneAndSetActive(sceneEnum));
        CurrentScene = sceneEnum;

        if (SceneLoadingEvent != null)
        {
            // With several subscribers, invoking the delegate returns only the last enumerator, so
            // only the last subscriber's coroutine actually runs.
            yield return StartCoroutine(SceneLoadingEvent(sceneEnum));
        }

        if (AfterSceneLoad != null)
        {
            AfterSceneLoad(sceneEnum);
        }

        if (SceneDelayEvent != null)
        {
            yield return StartCoroutine(SceneDelayEvent(sceneEnum));
        }

        yield return StartCoroutine(Fade(0f));
    }

    IEnumerator LoadSceneAndSetActive(SceneNamesEnum sceneEnum)
    {
        yield return SceneManager.LoadSceneAsync(Enum.GetName(typeof(SceneNamesEnum), sceneEnum), LoadSceneMode.Additive);
        // The newest additive scene sits at the last index, so that scene becomes active.
        SceneManager.SetActiveScene(SceneManager.GetSceneAt(SceneManager.sceneCount - 1));
    }

    public IEnumerator Fade(float finalAlpha)
    {
        isFading = true;
        FaderCanvasGroup.blocksRaycasts = true;

        // The speed is set so that any fade takes FadeDuration. For example, from alpha 0.5 to 0
        // with a 1 s duration gives 0.5 per second.
        float fadeSpeed = Mathf.Abs(FaderCanvasGroup.alpha - finalAlpha) / FadeDuration;

        while (!Mathf.Approximately(FaderCanvasGroup.alpha, finalAlpha))
        {
            FaderCanvasGroup.alpha = Mathf.MoveTowards(FaderCanvasGroup.alpha, finalAlpha,
                fadeSpeed * Time.deltaTime);
            yield return null;
        }

        // Requests and input behind the fader stay blocked while it covers the screen.
        isFading = finalAlpha > 0f;
        FaderCanvasGroup.blocksRaycasts = isFading;
    }

    public void RestartScene()
    {
        FadeAndLoadScene(CurrentScene);
    }
}
