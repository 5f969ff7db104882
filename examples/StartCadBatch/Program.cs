using InstallerHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StartCadBatch
{
	/// <summary>
	/// インストーラの一部として、CADの起動batファイルとそのショートカットを作成する例
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			if (args.Length < 3)
			{
				Console.WriteLine("Usage: StartCadBatch <cadId> <version> <applicationDataPath> [Key=Value ...]");
				return 2;
			}

			string cadId = args[0];
			string version = args[1];
			string applicationDataPath = args[2];

			string cadInstallPath = Common.GetCadInstalledPath(cadId, version);
			if (string.IsNullOrEmpty(cadInstallPath))
			{
				Console.WriteLine("No installation of CAD {0} version {1} was found.", cadId, version);
				return 1;
			}
			Console.WriteLine("CAD: " + cadInstallPath);

			string pluginFolder = Common.GetPluginFolderPath();
			Common.WriteCommonEnvironment(pluginFolder, false, null, "", null);

			// Only the keys that the CAD takes are its configuration.
			List<string> keys = Common.GetCadConfigurationKeyList(cadId);
			Dictionary<string, string> configuration = new Dictionary<string, string>();
			foreach (string[] pair in args.Skip(3).Select(arg => arg.Split(new[] { '=' }, 2)))
			{
				if (pair.Length == 2 && keys.Contains(pair[0]))
				{
					configuration[pair[0]] = pair[1];
				}
				else
				{
					Console.WriteLine("Ignored: {0} (keys for CAD {1}: {2})", string.Join("=", pair), cadId, string.Join(", ", keys));
				}
			}

			string batchPath = Common.CreateStartCadBatch(cadId, cadInstallPath, version, applicationDataPath, pluginFolder, configuration);
			Console.WriteLine("Batch: " + (batchPath ?? "none (no plug-in in " + pluginFolder + ")"));
			if (batchPath == null)
			{
				return 1;
			}

			string specName = Common.CreateShortcutSpecName(AdtInstallation.SeriesDisplayDefault, cadId, version);
			Console.WriteLine("Shortcut name: " + specName);
			Console.WriteLine("Desktop shortcut: " + (Common.CreateShortcutInDesktop(batchPath, "", specName, true) ?? "none"));
			return 0;
		}
	}
}
