/*
 * Runs before the first scene loads and pairs each scene name with the static Build method that
 * creates that scene's objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// The build settings' scene list, in build-index order.
public static class BuildList
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Fill()
    {
        SceneManager.BuildList.Add(("Main", MainScene.Build));
        SceneManager.BuildList.Add(("Garage", GarageScene.Build));
        SceneManager.BuildList.Add(("LevelScene", LevelSceneBuilder.Build));
    }
}
