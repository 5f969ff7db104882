/*
 * Checks that the install folder is read from the registry and that the generated batch starts
 * SLDWORKS.exe from it, passing on all arguments.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace InstallerHelper.Tests
{
	public class SolidworksTests : InstallerTest
	{
		[Fact]
		public void InstallIsFoundAndStartedByTheBatch()
		{
			SetValue(@"SOFTWARE\SolidWorks\SOLIDWORKS 2018\Setup", "SolidWorks Folder", @"C:\SOLIDWORKS\");

			string installDir = Common.GetCadInstalledPath("109", "2018");
			string batPath = Common.CreateStartCadBatch("109", installDir, "2018", TempDir, TempDir, new Dictionary<string, string>());

			// The stored value ends in a backslash but the result does not, so a trailing
			// separator is trimmed.
			Assert.Equal(@"C:\SOLIDWORKS", installDir);
			Assert.Equal("", Common.GetCadInstalledPath("309", "2019"));
			Assert.Equal(Common.GetStartCadBatchPath("109", TempDir, "2018"), batPath);
			Assert.Equal(new[] { "@echo off", "start \"\" \"" + Path.Combine(installDir, "SLDWORKS.exe") + "\" %*" }, File.ReadAllLines(batPath));
		}
	}
}
