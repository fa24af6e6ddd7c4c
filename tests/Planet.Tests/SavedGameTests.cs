/*
 * Checks how SavedGame decides that a folder is a save and what it takes from that folder. A
 * folder under a per-test temporary root counts only once it holds both a region folder and
 * level.dat. The game type is expected to come from the parent folder's name. Two saves of the
 * same folder are expected to compare equal despite different names and difficulties.
 */
using System;
using System.IO;
using Planet.Enums;
using Planet.Service.Singleplayer.Difficulty;
using Planet.Tools.FileProcessing;
using Xunit;

namespace Planet.Tests {
	[Collection ("Scene")]
	public class SavedGameTests : IDisposable {
		/// <summary>
		/// Each test instance gets a new folder name, so runs never share saves, and Dispose
		/// deletes the folder tree.
		/// </summary>
		readonly string _root = Path.Combine (Path.GetTempPath (), "planet-saves-" + Guid.NewGuid ().ToString ("N"));

		public void Dispose ()
		{
			if (Directory.Exists (_root)) Directory.Delete (_root, true);
		}

		[Fact]
		public void A_save_counts_only_with_region_and_level_and_takes_its_type_from_the_parent_folder ()
		{
			var folder = Path.Combine (_root, "Creative", "World");
			Directory.CreateDirectory (Path.Combine (folder, "region"));
			Assert.False (SavedGame.CheckIsCorrect (new DirectoryInfo (folder)));
			File.WriteAllText (Path.Combine (folder, "level.dat"), "");
			Assert.True (SavedGame.CheckIsCorrect (new DirectoryInfo (folder)));

			var save = new SavedGame (new DirectoryInfo (folder), "World", DifficultyType.Peaceful);
			Assert.Equal (GameType.SingleplayerCreative, save.GameType);
			Assert.Equal (new SavedGame (folder, "Other", GameType.Survival, DifficultyType.Normal), save);

			save.Delete ();
			Assert.False (save.LevelFile.Exists);
		}
	}
}
