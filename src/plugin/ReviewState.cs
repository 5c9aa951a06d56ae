/// <summary>
/// Two-valued review setting, kept in prefs by PlayerPrefsController.
/// </summary>
public enum ReviewState
{
	Off,
	On
}
