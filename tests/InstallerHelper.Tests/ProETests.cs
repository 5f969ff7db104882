/*
 * Tests how a folder of plugin DLLs for code 104 becomes a start batch and a protk.dat
 * registration file, and how install paths are found from registry values. Each test writes files
 * under TempDir or values through SetValue, then calls Common and compares the exact lines
 * produced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace InstallerHelper.Tests
{
	public class ProETests : InstallerTest
	{
		[Fact]
		public void StartBatchAndProtkDatRegisterEachDll()
		{
			string pluginFolder = Path.Combine(TempDir, "plugin", "104", "Creo2");
			WriteFile(Path.Combine("plugin", "104", "Creo2", "b.dll"));
			// b.dll is written before a.dll, yet protk.dat lists a first, so entries come out
			// ordered by name rather than by the order the files were written.
			WriteFile(Path.Combine("plugin", "104", "Creo2", "a.dll"));
			string appData = Path.Combine(TempDir, "app");

			// Version "creo20" is served from the plugin subfolder "Creo2". The batch changes into
			// appData\Creo\creo20, where protk.dat is also written, and then calls the given
			// script with all arguments passed on.
			string batPath = Common.CreateStartCadBatch("104", @"C:\creo\bin\parametric1.bat", "creo20", appData, Path.Combine(TempDir, "plugin"), new Dictionary<string, string>());

			string dataPath = Path.Combine(appData, "Creo", "creo20");
			Assert.Equal(Common.GetStartCadBatchPath("104", appData, "creo20"), batPath);
			Assert.Equal(new[] { "@echo off", "cd /d \"" + dataPath + "\"", "call \"C:\\creo\\bin\\parametric1.bat\" %*" }, File.ReadAllLines(batPath));
			string textDir = Path.Combine(pluginFolder, "text");
			Assert.Equal(new[]
			{
				"name a", "startup dll", "exec_file " + Path.Combine(pluginFolder, "a.dll"), "text_dir " + textDir, "allow_stop TRUE", "end",
				"name b", "startup dll", "exec_file " + Path.Combine(pluginFolder, "b.dll"), "text_dir " + textDir, "allow_stop TRUE", "end",
			}, File.ReadAllLines(Path.Combine(dataPath, "protk.dat")));
		}

		[Fact]
		public void NoBatchWithoutPluginDlls()
		{
			WriteFile(Path.Combine("plugin", "104", "WF5", "readme.txt"));

			// A version folder holding no .dll gives null, and wildfire4, with nothing written for
			// it, gives null too.
			Assert.Null(Common.CreateStartCadBatch("104", "proe1.bat", "wildfire5", TempDir, Path.Combine(TempDir, "plugin"), new Dictionary<string, string>()));
			Assert.Null(Common.CreateStartCadBatch("104", "proe1.bat", "wildfire4", TempDir, Path.Combine(TempDir, "plugin"), new Dictionary<string, string>()));
		}

		[Fact]
		public void InstallIsFoundForWildfireAndCreo()
		{
			SetValue(@"SOFTWARE\PTC\Pro/ENGINEER\Wildfire 4.0\2009140", "InstallDir", @"C:\ptc\wf4\");
			SetValue(@"SOFTWARE\PTC\Creo Parametric\10.0\2023010", "InstallDir", @"C:\ptc\creo10");

			Assert.Equal(Path.Combine(@"C:\ptc\wf4", "bin", "proe1.bat"), Common.GetCadInstalledPath("104", "wildfire4"));
			Assert.Equal(Path.Combine(@"C:\ptc\creo10", "bin", "parametric1.bat"), Common.GetCadInstalledPath("304", "creo100"));
			// With no value stored for this version, the lookup returns an empty string rather
			// than null.
			Assert.Equal("", Common.GetCadInstalledPath("104", "creo20"));
		}
	}
}
