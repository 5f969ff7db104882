using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace InstallerHelper.Tests
{
	public class CommonTests : InstallerTest
	{
		[Fact]
		public void PluginFolderIsMadeInCommonApplicationData()
		{
			string path = Common.GetPluginFolderPath();

			Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Elysium", "Universal CAD Plugin"), path);
			Assert.True(Directory.Exists(path));
		}

		[Fact]
		public void VersionFolderNamesFollowEachCad()
		{
			Assert.Equal("WF4", Common.ConvertElVersionToFwDirectoryName("104", "wildfire4"));
			Assert.Equal("Creo2", Common.ConvertElVersionToFwDirectoryName("104", "creo20"));
			Assert.Equal("R28", Common.ConvertElVersionToFwDirectoryName("117", "B28"));
			Assert.Equal("NX85", Common.ConvertElVersionToFwDirectoryName("114", "ug85"));
			Assert.Equal("NX9", Common.ConvertElVersionToFwDirectoryName("114", "NX90"));
			Assert.Equal("NX10", Common.ConvertElVersionToFwDirectoryName("114", "NX100"));
			Assert.Equal("NX1870", Common.ConvertElVersionToFwDirectoryName("114", "NX1870"));
			Assert.Equal("2018", Common.ConvertElVersionToFwDirectoryName("109", "2018"));
		}

		[Fact]
		public void CommonEnvironmentSetsOemLicenceAndCallsUserFile()
		{
			string bits = Environment.Is64BitOperatingSystem ? "64" : "32";
			Common.WriteCommonEnvironment(TempDir, false, @"C:\oem", "set EXTRA=1", null);

			string content = File.ReadAllText(Path.Combine(TempDir, "common_environment.bat"));
			Assert.Equal(string.Join(Environment.NewLine,
				"set ELY_SEC_OEM_LICENSE_FILE=" + Path.Combine(@"C:\oem", bits, "eloem" + bits),
				"set PATH=" + Path.Combine(@"C:\oem", bits) + ";%PATH%",
				"",
				"set EXTRA=1",
				"if exist \"%~dp0user_environment.bat\" (",
				"  call \"%~dp0user_environment.bat\"",
				")",
				""), content);
			Assert.Equal("", Common.CreateOemLicenseEnvironmentVariable(null));
		}

		[Fact]
		public void UserEnvironmentIsReadBackAndNullWhenAbsent()
		{
			Assert.Null(Common.ReadUserEnvironment(TempDir));

			Common.WriteUserEnvironment(TempDir, "set A=1");

			Assert.Equal("set A=1", Common.ReadUserEnvironment(TempDir));

			// The file is written in the console's encoding, so it is read back in it.
			Encoding consoleEncoding = Console.OutputEncoding;
			try
			{
				Console.OutputEncoding = Encoding.GetEncoding(1252);
				Common.WriteUserEnvironment(TempDir, "set NAME=Müller");

				Assert.Equal("set NAME=Müller", Common.ReadUserEnvironment(TempDir));
			}
			finally
			{
				Console.OutputEncoding = consoleEncoding;
			}
		}

		[Fact]
		public void ConfigurationKeysNameTheOriginalFiles()
		{
			Assert.Equal(new List<string> { "OriginalEnvFilePath" }, Common.GetCadConfigurationKeyList("117"));
			Assert.Equal(new List<string> { "OriginalCustomDatPath" }, Common.GetCadConfigurationKeyList("114"));
			Assert.Equal(new List<string> { "OriginalEnvFilePath" }, Common.GetCadConfigurationKeyList("195"));
			Assert.Empty(Common.GetCadConfigurationKeyList("104"));
		}

		[Fact]
		public void ShortcutSpecNamesFollowTheProduct()
		{
			Assert.Equal("DFMS ProE Wildfire 5 Connector", Common.CreateShortcutSpecName("DFM Studio", "104", "Wildfire 5"));
			Assert.Equal("Creo 2.0 to VPS Converter", Common.CreateShortcutSpecName("DRAREZA Creo to VPS", "104", "2.0"));
			Assert.Equal("Translator for SOLIDWORKS 2018", Common.CreateShortcutSpecName("COLMINA CAD", "109", "2018"));
			Assert.Equal("XVL Converter Plug-in for NX 10 Drawing", Common.CreateShortcutSpecName("XVL Studio", "314", "NX 10"));
			Assert.Equal("CATIAV5 R28 - 3D-SUITE", Common.CreateShortcutSpecName("3D-SUITE", "117", "R28"));
			Assert.Equal("Viewer for Creo ElementsDirect 20", Common.CreateShortcutSpecName("Viewer", "112", "CM20"));
			Assert.Equal("v1", Common.CreateCadWithVersionDisplayName("999", "v1"));
		}

		[Fact]
		public void IdeasIsFoundUnderWow6432NodeFirst()
		{
			SetValue(@"SOFTWARE\Siemens Corp.\NX I-deas\6", null, @"C:\native");
			SetValue(@"SOFTWARE\Wow6432Node\Siemens Corp.\NX I-deas\6", null, @"C:\ideas\");

			Assert.Equal(@"C:\ideas", Common.GetCadInstalledPath("103", "6"));
			Assert.Null(Common.GetCadInstalledPath("103", "5"));
		}

		[Fact]
		public void CreoElementsDirectIsFoundByVersionPrefix()
		{
			SetValue(@"SOFTWARE\CoCreate\SolidDesigner\200.0", "PathName", @"C:\wrong");
			SetValue(@"SOFTWARE\CoCreate\SolidDesigner\20.1", "PathName", @"C:\ced");

			Assert.Equal(Path.Combine(@"C:\ced", Environment.Is64BitOperatingSystem ? "binx64" : "binNT"), Common.GetCadInstalledPath("112", "20"));
			Assert.Equal("", Common.GetCadInstalledPath("112", "19"));
		}
	}
}
