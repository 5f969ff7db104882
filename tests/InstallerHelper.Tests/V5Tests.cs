/*
 * Tests the environment text files and start batches built for code 117. These come from a plugin
 * FBT folder per platform and an optional original environment file to merge, and the install
 * paths are read from DEST_FOLDER. NewText builds the expected lines and is shared with V6Tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace InstallerHelper.Tests
{
	public class V5Tests : InstallerTest
	{
		/// <summary>
		/// Each row is a variable name followed by the folder segments appended to both roots. A
		/// row with only a name points at the roots themselves.
		/// </summary>
		private static readonly string[][] PathVariables =
		{
			new[] { "CATInstallPath" }, new[] { "CATDLLPath", "code", "bin" }, new[] { "CATICPath", "code", "productIC" },
			new[] { "CATCommandPath", "code", "command" }, new[] { "CATDictionaryPath", "code", "dictionary" }, new[] { "CATReffilesPath", "reffiles" },
			new[] { "CATGraphicPath", "resources", "graphic" }, new[] { "CATMsgCatalogPath", "resources", "msgcatalog" }, new[] { "CATStartupPath", "startup" },
		};

		/// <summary>
		/// Builds one "Name=plugin;install" line per row after skipping the first skip rows. For
		/// example, the CATDLLPath row gives
		/// "CATDLLPath=&lt;fbtDir&gt;\code\bin;&lt;installDir&gt;\code\bin".
		/// </summary>
		internal static string[] NewText(string fbtDir, string installDir, int skip = 0)
		{
			return PathVariables.Skip(skip).Select(v => v[0] + "=" + Path.Combine(new[] { fbtDir }.Concat(v.Skip(1)).ToArray()) + ";" + Path.Combine(new[] { installDir }.Concat(v.Skip(1)).ToArray())).ToArray();
		}

		[Fact]
		public void MergePutsThePluginInFrontOfEachPathVariable()
		{
			string pluginDir = Path.Combine(TempDir, "plugin");
			string fbtDir = Path.Combine(pluginDir, "117", "R28", "FBT", "win_b64");
			Directory.CreateDirectory(fbtDir);
			string installDir = Path.Combine(TempDir, "cat", "win_b64");
			string dllPath = "CATDLLPath=" + Path.Combine(fbtDir, "code", "bin") + @";C:\cat\code\bin";
			// The original file holds a "!" line, a CATInstallPath value without the plugin, a
			// CATDLLPath already led by the plugin path, and an unrelated variable.
			var configuration = new Dictionary<string, string> { { "OriginalEnvFilePath", WriteFile("orig.txt", "! CATInstallPath=x", @"CATInstallPath=C:\cat", dllPath, "OTHER=1") } };

			// The version is passed as "B28", but the output lands under R28. The install root in
			// the appended lines is taken two levels above the code\bin path given here.
			Common.CreateStartCadBatch("117", Path.Combine(installDir, "code", "bin"), "B28", Path.Combine(TempDir, "app"), pluginDir, configuration);

			// The "!" line and OTHER pass through unchanged, and CATInstallPath gets fbtDir put in
			// front. The CATDLLPath line is not prefixed twice. The seven variables the file
			// lacked are appended after it, so NewText skips the two rows already present.
			string[] expected = new[] { "! CATInstallPath=x", "CATInstallPath=" + fbtDir + @";C:\cat", dllPath, "OTHER=1" }.Concat(NewText(fbtDir, installDir, 2)).ToArray();
			Assert.Equal(expected, File.ReadAllLines(Path.Combine(TempDir, "app", "CATIAV5", "R28", "ELY_CATIAV5_R28.txt")));
		}

		[Fact]
		public void IntelInstallGetsANewTextAndBatch()
		{
			string pluginDir = Path.Combine(TempDir, "plugin");
			Directory.CreateDirectory(Path.Combine(pluginDir, "117", "R28", "FBT"));
			string installDir = Path.Combine(TempDir, "cat", "intel_a");
			string appData = Path.Combine(TempDir, "app");
			string environmentDir = Path.Combine(appData, "CATIAV5", "R28");

			string batPath = Common.CreateStartCadBatch("117", Path.Combine(installDir, "code", "bin"), "B28", appData, pluginDir, new Dictionary<string, string>());

			// With no win_b64 folder under FBT, the plugin root becomes FBT\intel_a, matching the
			// install's platform folder. Without OriginalEnvFilePath, the whole text is new.
			Assert.Equal(NewText(Path.Combine(pluginDir, "117", "R28", "FBT", "intel_a"), installDir), File.ReadAllLines(Path.Combine(environmentDir, "ELY_CATIAV5_R28.txt")));
			Assert.Equal(Common.GetStartCadBatchPath("117", appData, "B28"), batPath);
			Assert.Equal(new[]
			{
				"@echo off",
				"start \"\" \"" + Path.Combine(installDir, "code", "bin", "CNEXT.exe") + "\" -env ELY_CATIAV5_R28 -direnv \"" + environmentDir + "\"",
			}, File.ReadAllLines(batPath));
		}

		[Fact]
		public void NoBatchWithoutFbtFolder()
		{
			Assert.Null(Common.CreateStartCadBatch("117", @"C:\cat\win_b64\code\bin", "R28", TempDir, TempDir, new Dictionary<string, string>()));
		}

		[Fact]
		public void InstallIsReadFromDestFolder()
		{
			SetValue(@"SOFTWARE\Dassault Systemes\B28\0", "DEST_FOLDER", @"C:\cat\");

			// The trailing backslash of DEST_FOLDER is dropped. The default lookup adds
			// win_b64\code\bin, while GetV5InstallDir32 adds intel_a\code\bin.
			Assert.Equal(Path.Combine(@"C:\cat", "win_b64", "code", "bin"), Common.GetCadInstalledPath("117", "R28"));
			Assert.Equal(Path.Combine(@"C:\cat", "intel_a", "code", "bin"), V5.GetV5InstallDir32("R28"));
			Assert.Equal("", Common.GetCadInstalledPath("317", "B29"));
		}
	}
}
