/// <summary>
/// Scene names as in the build list; SceneController loads them by name.
/// </summary>
public enum SceneNamesEnum
{
    Garage,
    LevelScene
}
