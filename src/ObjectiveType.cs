/// <summary>
/// Kind of a mission objective: destroy the targets, or defend them (ProtectObjective).
/// </summary>
public enum ObjectiveType {
	DESTROY,
	DEFEND
}
