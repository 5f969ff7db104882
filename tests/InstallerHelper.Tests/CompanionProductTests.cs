using Microsoft.Win32;
using System.IO;
using Xunit;

namespace InstallerHelper.Tests
{
	public class CompanionProductTests : InstallerTest
	{
		private const string AtsKey = @"SOFTWARE\Elysium\TransServer\Installations\EX6.0";

		[Fact]
		public void AtsAllowsOneVersionStepOnly()
		{
			SetValue(AtsKey, "InstalledVersion", "EX6.0.3");

			Assert.Equal(1, ATS.IsAllowInstallation("EX6.1"));
			Assert.Equal(0, ATS.IsAllowInstallation("EX6.2.1"));
			Assert.Equal(1, ATS.IsAllowInstallation("EX5.2"));
		}

		[Fact]
		public void AtsPreviousDisplayVersion()
		{
			Assert.Equal("EX6.1", ATS.PreviousDisplayVersion("EX6.2"));
			Assert.Equal("EX5.2.5", ATS.PreviousDisplayVersion("unknown"));
		}

		[Fact]
		public void AtsReadsInstallConf()
		{
			WriteFile("install_conf.bat", @"set INSTDIR=C:\ATS", "set RESOURCE_OPTION=0", "set MODE=server");
			SetValue(AtsKey, "Location", TempDir);

			Assert.Equal(1, ATS.IsInstallConfExist());
			Assert.Equal(@"C:\ATS", ATS.GetInstallConfContent("INSTDIR"));
			Assert.Equal("1", ATS.GetInstallConfContent("RESOURCE_OPTION"));
			Assert.Equal("server", ATS.GetInstallConfContent("MODE"));
			Assert.Equal("", ATS.GetInstallConfContent("MISSING"));
		}

		[Fact]
		public void AtsWithNothingInstalled()
		{
			Assert.Equal(1, ATS.IsAllowInstallation("EX7.0"));
			Assert.Equal(0, ATS.IsInstallConfExist());
			Assert.Equal("", ATS.GetInstallConfContent("INSTDIR"));
		}

		[Fact]
		public void AdcScenarioFolderComesFromTheIniFile()
		{
			WriteFile(Path.Combine("config", "DesktopController.ini"), "[Settings]", @"ScenarioFolder=C:\scenario");
			SetValue(@"SOFTWARE\Elysium\ASFALIS_Controller", "Location", TempDir);

			AdcHelper.AdcInstallation installation = AdcHelper.GetInstallation();

			Assert.Equal(TempDir, installation.InstallDir);
			Assert.Equal(@"C:\scenario", installation.ScenarioDirectory);
		}

		[Fact]
		public void AdcFallsBackToWow6432NodeAndNeedsLocation()
		{
			Assert.Null(AdcHelper.GetInstallation());

			SetValue(@"SOFTWARE\Wow6432Node\Elysium\ASFALIS_Controller", "Location", TempDir);
			Assert.Equal(TempDir, AdcHelper.GetInstallation().InstallDir);
			Assert.Null(AdcHelper.GetInstallation().ScenarioDirectory);

			SetValue(@"SOFTWARE\Elysium\ASFALIS_Controller", "Version", "1");
			Assert.Null(AdcHelper.GetInstallation());
		}

		[Fact]
		public void AdtInstallationIsFoundOnTheDefaultKey()
		{
			SetValue(@"SOFTWARE\Elysium\3DxSUITE\SmartLauncher", "ProductName", "3D-SUITE");
			SetValue(@"SOFTWARE\Elysium\3DxSUITE\SmartLauncher", "ProductVersion", "8.1");
			SetValue(@"SOFTWARE\Elysium\3D-SUITE\Flags", "UseAsfalisFeature", "0");
			SetValue(@"SOFTWARE\Elysium\3D-SUITE\Flags", "UseAsfalisFeature", "1", Registry.CurrentUser);

			AdtInstallation.Initialize("Elysium", "3D-SUITE", "", "8.1");
			AdtInstallation installation = AdtInstallation.FindAdtInstallation();

			Assert.False(AdtInstallation.IsModifiedProductInfo);
			Assert.Equal("8.1", installation.ProductVersion.ToString());
			Assert.True(installation.IsAsfalisFeatureEnabled);
		}

		[Fact]
		public void AdtInstallationIsFoundOnAVersionedApplicationKey()
		{
			SetValue(@"SOFTWARE\Elysium\Viewer\2.0", "ProductName", "Viewer");
			SetValue(@"SOFTWARE\Elysium\Viewer\Flags", "UseAsfalisFeature", "1");

			AdtInstallation.Initialize("Elysium", "", "Viewer", "2.0");
			AdtInstallation installation = AdtInstallation.FindAdtInstallation();

			Assert.True(AdtInstallation.IsModifiedProductInfo);
			Assert.Equal("Viewer", installation.ProductName);
			Assert.Equal("", installation.ProductVersion.ToString());
			Assert.True(installation.IsAsfalisFeatureEnabled);

			AdtInstallation.Initialize("Elysium", "", "Viewer", "3.0");
			Assert.Null(AdtInstallation.FindAdtInstallation());
		}
	}
}
