/// <summary>
/// A spline node where the path branches on a story choice: once choiceIds[i] has been taken the path
/// goes on to branches[i] instead of next (the first taken choice wins). TEShowChoices has the paths
/// re-read their nodes after a choice, so tangents, rotations and total time follow the branch.
/// </summary>
public class DecisionNode : SplineNode {

	public string[] choiceIds = new string[0];

	public SplineNode[] branches = new SplineNode[0];

	public override SplineNode Next {
		get {
			for (int i = 0; i < choiceIds.Length; i++) {
				if (PersistentManager<GameStateManager>.Instance.IsChoiceTaken(choiceIds[i])) return branches[i];
			}
			return next;
		}
	}
}
