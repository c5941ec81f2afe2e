// Stands in for the company's shared Facebook service (AVSharedScripts.AVFacebook, AVFacebookUser): a local player logs in,
// friends come from friends.txt beside the program, posts and invites are printed. No profile pictures here.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AVSharedScripts
{
	public class AVFacebookUser
	{
		public string ID;
		public string UserName;
		public int Score;
		public Texture2D ProfilePicture;
		public event Action<Texture2D> OnProfilePictureDownloaded;
	}

	public class AVFacebook
	{
		public static readonly AVFacebook Instance = new AVFacebook();
		public event Action OnPostSuccess;
		bool loggedIn;
		AVFacebookUser[] friends = new AVFacebookUser[0];

		public bool IsLoggedIn() { return loggedIn; }

		public string GetCurrentUserId() { return "1000"; }

		public AVFacebookUser[] GetCachedFriends() { return friends; }

		public void Login()
		{
			Console.WriteLine("[Facebook] log in the local player");
			loggedIn = true;
			List<AVFacebookUser> list = new List<AVFacebookUser>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "friends.txt")))
			{
				string[] f = line.Split(',');
				list.Add(new AVFacebookUser { ID = f[0], UserName = f[1], Score = int.Parse(f[2]) });
			}
			friends = list.ToArray();
		}

		public void LogOut()
		{
			Console.WriteLine("[Facebook] log out");
			loggedIn = false;
			friends = new AVFacebookUser[0];
		}

		public void InviteUsers(List<AVFacebookUser> users, string title, string message)
		{
			List<string> names = users.ConvertAll(u => u.UserName);
			Console.WriteLine("[Facebook] invite " + string.Join(", ", names) + ": " + title + " - " + message);
		}

		public void PublishNewScore(int score, bool post)
		{
			Console.WriteLine("[Facebook] publish score " + score);
		}

		public void OpenPostDialog(string title, string text)
		{
			Console.WriteLine("[Facebook] post: " + title + " - " + text);
			OnPostSuccess?.Invoke();
		}
	}
}
