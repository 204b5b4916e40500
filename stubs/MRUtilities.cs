// Stand-in for the analytics, cross-promotion banner and interstitial ads library: not rebuilt.
// Each call prints one line of what it would log or show; no ad is shown.
using System;

public class MRUtilities
{
	public static readonly MRUtilities Instance = new MRUtilities();

	public void LogScreen (string screenName)
	{
		Console.WriteLine("[analytics] screen " + screenName);
	}

	public void ShowCrossPromoBanner ()
	{
		Console.WriteLine("[ads] cross-promotion banner shown");
	}

	public void HideCrossPromoBanner ()
	{
		Console.WriteLine("[ads] cross-promotion banner hidden");
	}

	public void ShowInterstitialAd (bool value)
	{
		Console.WriteLine("[ads] interstitial asked for; no ad is shown");
	}
}
