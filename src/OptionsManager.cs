using UnityEngine;

/// <summary>
/// Player options, kept in PlayerPrefs under the option's name: bools (B_) as 0 or 1, floats (F_)
/// as they are. Set writes the value at once and Save puts it on disk.
/// </summary>
public class OptionsManager : PersistentManager<OptionsManager> {

	public enum Option {
		B_DIALOGUES,
		B_ICLOUD,
		B_LEFT_HAND_STEER,
		F_SENSITIVTY
	}

	public delegate void OptionChangedHandler(Option opt, object val);

	/// <summary>
	/// Raised on every Set, with the bool or float set.
	/// </summary>
	public event OptionChangedHandler OptionChanged;

	/// <summary>
	/// The value of each option, in Option order, until the player sets it; a bool's is 0 or 1.
	/// </summary>
	public float[] defaults = { 1f, 1f, 0f, 0.5f };

	public bool GetBool(Option opt) {
		return PlayerPrefs.GetInt(opt.ToString(), (int)defaults[(int)opt]) == 1;
	}

	public void SetBool(Option opt, bool value) {
		PlayerPrefs.SetInt(opt.ToString(), value ? 1 : 0);
		Changed(opt, value);
	}

	public float GetFloat(Option opt) {
		return PlayerPrefs.GetFloat(opt.ToString(), defaults[(int)opt]);
	}

	public void SetFloat(Option opt, float value) {
		PlayerPrefs.SetFloat(opt.ToString(), value);
		Changed(opt, value);
	}

	public void Save() {
		PlayerPrefs.Save();
	}

	private void Changed(Option opt, object value) {
		if (OptionChanged != null) {
			OptionChanged(opt, value);
		}
	}
}
