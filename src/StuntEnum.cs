/// <summary>
/// Two stunt kinds: a front flip and a back flip.
/// </summary>
public enum StuntEnum
{
    FrontFlip,
    BackFlip
}
