// Stands in for the company's other shared services: GoogleAnalytics, AVAndroidInterface (notifications, market page),
// AVGooglePlayInterface (achievements) and AVRatingsManager (store rating, e-mail). Each prints what it is asked to do.
using System;

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics Instance = new GoogleAnalytics();

	public void LogPageView(string page) { Console.WriteLine("[Analytics] page " + page); }

	public void LogEvent(string category, string action, string label, int value)
	{
		Console.WriteLine("[Analytics] event " + category + " " + action + " " + label + " " + value);
	}
}

public static class AVAndroidInterface
{
	public static class Notification
	{
		public static void ClearNotifications() { Console.WriteLine("[Notifications] clear"); }

		public static void StartNotification(int time, string title, string text)
		{
			Console.WriteLine("[Notifications] at " + time + ": " + title + " - " + text);
		}
	}

	public static class HouseAds
	{
		public static void ShowMoreGamesInMarketPlace() { Console.WriteLine("[Market] open the more games page"); }
	}
}

public static class AVGooglePlayInterface
{
	public static void UnlockAchievement(string id) { Console.WriteLine("[GooglePlay] unlock achievement " + id); }

	public static void IncrementAchievement(string id, int steps, float progress)
	{
		Console.WriteLine("[GooglePlay] increment achievement " + id + " by " + steps);
	}
}

public class AVRatingsManager
{
	public static readonly AVRatingsManager Manager = new AVRatingsManager();

	public void AskToRate() { Console.WriteLine("[Ratings] open the store rating page"); }

	public void OpenEmail(string to, string subject, string body) { Console.WriteLine("[Ratings] e-mail to " + to + ": " + subject); }
}
