/// <summary>
/// Contract for a key–value store: write, test for and read values by string key.
/// </summary>
public interface ISaveManager {
	void SetValue(string key, object value);
	bool HasKey(string key);
	object GetValue(string key);
}
