/// <summary>
/// An object whose state a checkpoint keeps: it registers with CheckpointManager, which calls Save at
/// each checkpoint and Restore when the checkpoint is restored.
/// </summary>
public interface ISavable {
	void Save(ISaveManager context);
	void Restore(ISaveManager context);
	string Guid();
}
