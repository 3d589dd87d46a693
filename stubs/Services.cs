// Stand-ins for outside services: STFAnalytics (analytics) and the "more games" cross-promotion ad service. They
// print what they are asked and do nothing else.
using System;

public static class STFAnalytics
{
	public static void StartSession(string key, string appId, string appVersion)
	{
		Console.WriteLine("analytics: session started");
	}

	public static void LogEvent(string name)
	{
		Console.WriteLine("analytics: " + name);
	}
}

public static class CrossPromotionSettings
{
	/// <summary>True while the cross-promotion view is open; it never opens here unless a test sets it.</summary>
	public static bool isActive = false;
}

public class crossPromotionController
{
	public static readonly crossPromotionController Instance = new crossPromotionController();

	public void show()
	{
		Console.WriteLine("cross-promotion: shown");
	}

	public void hide()
	{
		Console.WriteLine("cross-promotion: hidden");
	}
}
