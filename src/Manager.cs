/// <summary>
/// Scene singleton of the gameplay managers: the same kind as PersistentManager.
/// </summary>
public abstract class Manager<T>: PersistentManager<T> where T: Manager<T> {
}
