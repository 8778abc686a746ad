/// <summary>
/// The three ways a game can end: OutOfFuel, RolledOver or Trigerred.
/// </summary>
public enum GameOverCasesEnum
{
    OutOfFuel,
    RolledOver,
    Trigerred
}
