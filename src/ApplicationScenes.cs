/// <summary>
/// Lists six scenes by name, with SplashscreenEnigma as value 0, the default.
/// </summary>
public enum ApplicationScenes
{
    #region ApplicationScenes
    SplashscreenEnigma,
    FunnyFaces,
    HungryForShapes,
    TrainOfShapes,
    RememberTheSequence,
    FourPlayersGame,
    #endregion
}
