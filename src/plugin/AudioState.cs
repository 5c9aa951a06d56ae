/// <summary>
/// Whether background music or sound effects are on; kept across restarts.
/// </summary>
public enum AudioState
{
	turnOn,
	turnOff
}
