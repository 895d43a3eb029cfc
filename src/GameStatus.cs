/// <summary>
/// The game states, from defaultStatus through Playing and Pause to Failed, Clear and Delay.
/// </summary>
public enum GameStatus { defaultStatus, Playing, Pause, Resume, Restart, Failed, Clear, Delay }
