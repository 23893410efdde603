/// <summary>
/// Difficulty levels, stored as their int value: PersistentGameStateManager clamps EASY..HARD by
/// value, so the order matters.
/// </summary>
public enum Difficulty {
	EASY,
	NORMAL,
	HARD,
	NIGHTMARE
}
