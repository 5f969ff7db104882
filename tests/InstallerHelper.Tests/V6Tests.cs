/*
 * Checks that code 195 writes an environment text and a batch that starts 3DEXPERIENCE.exe,
 * returns null when the plugin version folder is missing, and reads its install path from
 * DEST_FOLDER plus win_b64.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace InstallerHelper.Tests
{
	public class V6Tests : InstallerTest
	{
		[Fact]
		public void EnvironmentTextAndBatch()
		{
			string pluginDir = Path.Combine(TempDir, "plugin");
			Directory.CreateDirectory(Path.Combine(pluginDir, "195", "B424"));
			string appData = Path.Combine(TempDir, "app");
			string environmentDir = Path.Combine(appData, "3DEX", "B424");

			string batPath = Common.CreateStartCadBatch("195", @"C:\3dx\win_b64", "B424", appData, pluginDir, new Dictionary<string, string>());

			// The plugin version folder itself is the first root, with no FBT or platform level.
			// The install path is used exactly as given.
			Assert.Equal(V5Tests.NewText(Path.Combine(pluginDir, "195", "B424"), @"C:\3dx\win_b64"), File.ReadAllLines(Path.Combine(environmentDir, "ELY_3DEX_ASL_B424.txt")));
			Assert.Equal(Common.GetStartCadBatchPath("195", appData, "B424"), batPath);
			Assert.Equal(new[]
			{
				"@echo off",
				"start \"\" \"" + Path.Combine(@"C:\3dx\win_b64", "code", "bin", "3DEXPERIENCE.exe") + "\" -env ELY_3DEX_ASL_B424 -direnv \"" + environmentDir + "\"",
			}, File.ReadAllLines(batPath));
		}

		[Fact]
		public void NoBatchWithoutPluginFolder()
		{
			Assert.Null(Common.CreateStartCadBatch("195", @"C:\3dx\win_b64", "B424", TempDir, TempDir, new Dictionary<string, string>()));
		}

		[Fact]
		public void InstallIsReadFromDestFolder()
		{
			SetValue(@"SOFTWARE\Dassault Systemes\B424\0", "DEST_FOLDER", @"C:\3dx");

			Assert.Equal(Path.Combine(@"C:\3dx", "win_b64"), Common.GetCadInstalledPath("195", "B424"));
			// 179 with B425 finds no stored value and gives an empty string.
			Assert.Equal("", Common.GetCadInstalledPath("179", "B425"));
		}
	}
}
