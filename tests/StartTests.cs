/*
 * Checks the first start on a fresh save: the title under the daily reward, playing music, a
 * notification line, and the command list given for touch and wait lines with missing or wrong
 * numbers.
 */
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsTheTitleWithMusicAndTheDailyReward()
		{
			using (Play p = new Play())
			{
				string shown = p.Show();
				Assert.StartsWith("screens: title dailyReward\n", shown);
				Assert.Contains("Menu/title/startBtn/label: Start Game", shown);
				Assert.True(p.scene.menu.audioController.shopBgm.isPlaying);
				Assert.Contains("[Notifications] at", p.console.ToString());
				// A touch or a wait without its numbers answers with the commands.
				foreach (string line in new[] { "touch 5", "wait", "touch a b", "wait x" }) Assert.StartsWith("commands:", p.Run(line));
			}
		}
	}
}
