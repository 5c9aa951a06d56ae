// Stand-in for EasySDK (the phone's share service, not rebuilt): prints the text that would be shared.
public class EasySDK
{
	public static void CallShare(string text) { System.Console.WriteLine("share " + text); }
}
