/// <summary>
/// The three states a game is in; Incoming reports only during Playing.
/// </summary>
public enum GameState { MainMenu, Playing, Lost }
