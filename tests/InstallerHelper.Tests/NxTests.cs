using System.Collections.Generic;
using System.IO;
using Xunit;

namespace InstallerHelper.Tests
{
	public class NxTests : InstallerTest
	{
		[Fact]
		public void CustomDatKeepsTheOriginalAndAddsThePluginOnce()
		{
			string pluginDir = Path.Combine(TempDir, "plugin");
			string pluginFolder = Path.Combine(pluginDir, "114", "NX10");
			Directory.CreateDirectory(pluginFolder);
			string appData = Path.Combine(TempDir, "app");
			string customDatPath = Path.Combine(appData, "NX", "NX100", "custom_dirs.dat");
			var configuration = new Dictionary<string, string> { { "OriginalCustomDatPath", WriteFile("custom_dirs.dat", @"C:\other") } };

			string batPath = Common.CreateStartCadBatch("114", @"C:\nx", "NX100", appData, pluginDir, configuration);

			Assert.Equal(new[] { @"C:\other", pluginFolder }, File.ReadAllLines(customDatPath));
			Assert.Equal(Common.GetStartCadBatchPath("114", appData, "NX100"), batPath);
			Assert.Equal(new[]
			{
				"@echo off",
				"set UGII_CUSTOM_DIRECTORY_FILE=" + customDatPath,
				"start \"\" \"" + Path.Combine(@"C:\nx", "UGII", "ugraf.exe") + "\" %*",
			}, File.ReadAllLines(batPath));

			configuration["OriginalCustomDatPath"] = WriteFile("custom_dirs.dat", pluginFolder.ToUpper() + Path.DirectorySeparatorChar);
			Common.CreateStartCadBatch("114", @"C:\nx", "NX100", appData, pluginDir, configuration);
			Assert.Equal(new[] { pluginFolder.ToUpper() + Path.DirectorySeparatorChar }, File.ReadAllLines(customDatPath));
		}

		[Fact]
		public void NoBatchWithoutPluginFolder()
		{
			Assert.Null(Common.CreateStartCadBatch("114", @"C:\nx", "NX1847", TempDir, TempDir, new Dictionary<string, string>()));
		}

		[Fact]
		public void InstallIsMatchedByVersionWithoutSpacesAndDots()
		{
			SetValue(@"SOFTWARE\Unigraphics Solutions\Installed Applications", "NX 10.0", @"C:\nx10\");
			SetValue(@"SOFTWARE\Unigraphics Solutions\Installed Applications", "NX 1847", @"C:\nx1847");

			Assert.Equal(@"C:\nx10", Common.GetCadInstalledPath("114", "NX100"));
			Assert.Equal(@"C:\nx1847", Common.GetCadInstalledPath("314", "NX1847"));
			Assert.Equal("", Common.GetCadInstalledPath("114", "NX1872"));
		}
	}
}
