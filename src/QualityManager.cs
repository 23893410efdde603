/*
 * Chooses a stored effects quality level and maps it to Unity quality index 1 for ULTRA and 0
 * otherwise. It also records the device model for model checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityManager : PersistentManager<QualityManager>
{
	public const string ANTIALIASING = "antialiasing";

	string _deviceID;
	string _deviceType;

	public enum QualityLevel 
	{
		NONE = 0, //Not to be used - not available to detect.
		LOW = 1,
		MED = 2,
		HIGH = 3,
		ULTRA = 4
	}

	protected override void Awake () 
	{ 
		base.Awake();

		// Commas become dots, so a model such as iPhone10,3 is stored as iPhone10.3, the form
		// IsIphoneX compares against.
		_deviceID = SystemInfo.deviceModel.Replace (",", ".");

		_deviceType = _deviceID.Substring(0, Mathf.Min(6, _deviceID.Length));

		// A new player gets ULTRA on desktop, MED on phones and tablets.
		if (Level == QualityLevel.NONE)
		{
			Level = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? QualityLevel.MED : QualityLevel.ULTRA;
		}

		QualitySettings.SetQualityLevel(Level == QualityLevel.ULTRA ? 1:0);

	}

	public static QualityLevel Level
	{
		get 
		{
			// This static property needs the PersistentGameStateManager instance, where the level
			// is stored.
			return PersistentManager<PersistentGameStateManager>.Instance.QualityLevel;
		}
		set
		{
			// Only a real change is stored, applied and announced through OnQualityChange.
			if (value != QualityManager.Level) 
			{
				PersistentManager<PersistentGameStateManager>.Instance.QualityLevel = value;
				QualitySettings.SetQualityLevel(value == QualityLevel.ULTRA ? 1:0);
				NotificationManager.Instance.SendNotification(NotificationType.OnQualityChange, value);
			}
		}
	}

	public static bool IsIphoneX()
	{		
		return (PersistentManager<QualityManager>.Instance._deviceID == "iPhone10.3" || PersistentManager<QualityManager>.Instance._deviceID == "iPhone10.6");
	}

	public static bool HasLevel(QualityLevel level)
	{
		// Relies on enum order: with HIGH stored, HasLevel(MED) is true and HasLevel(ULTRA) is
		// false.
		return level <= Level;
	}
}
