using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace InstallerHelper
{
	public static class ProE
	{
		/// <summary>
		/// Creo起動batファイルのパスを取得する
		/// </summary>
		/// <param name="applicationDataPath">Application data path.</param>
		/// <param name="version">Plugin folder name of Creo.</param>
		/// <returns>Creo起動batファイルのパス</returns>
		public static string StartCreoBatPath(string applicationDataPath, string version)
		{
			return Path.Combine(applicationDataPath, "Creo", version, "StartCreo.bat");
		}

		/// <summary>
		/// プラグインフォルダ内のdllを登録するprotk.datを作成する
		/// </summary>
		/// <param name="pluginDirPath">Plugin dir path.</param>
		/// <param name="version">Plugin folder name of Creo.</param>
		/// <param name="dataPath">protk.datを作成するフォルダ</param>
		/// <returns>作成した場合はtrue。プラグインフォルダまたはdllが無い場合はfalse</returns>
		public static bool CreateProtkDat(string pluginDirPath, string version, string dataPath)
		{
			string pluginFolder = Path.Combine(pluginDirPath, "104", Common.ConvertElVersionToFwDirectoryName("104", version));
			if (!Directory.Exists(pluginFolder))
			{
				return false;
			}

			string[] dllPaths = Directory.GetFiles(pluginFolder, "*.dll");
			if (dllPaths.Length == 0)
			{
				return false;
			}

			// All dlls lie in one folder, so ordering the full paths orders the file names.
			Array.Sort(dllPaths, StringComparer.Ordinal);
			List<string> lines = new List<string>();
			foreach (string dllPath in dllPaths)
			{
				lines.Add("name " + Path.GetFileNameWithoutExtension(dllPath));
				lines.Add("startup dll");
				lines.Add("exec_file " + dllPath);
				lines.Add("text_dir " + Path.Combine(pluginFolder, "text"));
				lines.Add("allow_stop TRUE");
				lines.Add("end");
			}

			Common.CreateBatchFileWithDirectory(Path.Combine(dataPath, "protk.dat"), string.Join(Environment.NewLine, lines));
			return true;
		}

		/// <summary>
		/// protk.datのあるフォルダからCreoを起動するbatファイルを作成する
		/// </summary>
		/// <param name="applicationDataPath">Application data path.</param>
		/// <param name="cadInstallPath">Creoの起動bat(proe1.batまたはparametric1.bat)のパス</param>
		/// <param name="version">Plugin folder name of Creo.</param>
		/// <returns>作成したbatファイルのパス</returns>
		public static string CreateStartCreoBat(string applicationDataPath, string cadInstallPath, string version)
		{
			string batPath = StartCreoBatPath(applicationDataPath, version);
			Common.CreateBatchFileWithDirectory(batPath, string.Join(Environment.NewLine,
				"@echo off",
				string.Format("cd /d \"{0}\"", Path.GetDirectoryName(batPath)),
				string.Format("call \"{0}\" %*", cadInstallPath)));
			return batPath;
		}

		/// <summary>
		/// Pro/ENGINEER Wildfireのproe1.batのパスを取得する
		/// </summary>
		/// <param name="version">Plugin folder name such as "wildfire4".</param>
		/// <returns>proe1.batのパス。見つからない場合は空文字</returns>
		public static string GetProe1BatPath(string version)
		{
			Match match = Regex.Match(version, @"^wildfire(\d+)$");
			if (!match.Success)
			{
				return "";
			}

			return GetBatPath(string.Format(@"SOFTWARE\PTC\Pro/ENGINEER\Wildfire {0}.0", match.Groups[1].Value), "proe1.bat");
		}

		/// <summary>
		/// Creo Parametricのparametric1.batのパスを取得する
		/// </summary>
		/// <param name="version">Plugin folder name such as "creo20".</param>
		/// <returns>parametric1.batのパス。見つからない場合は空文字</returns>
		public static string GetParametric1BatPath(string version)
		{
			// The last digit is the minor release: "creo20" is 2.0, "creo100" is 10.0.
			Match match = Regex.Match(version, @"^creo(\d+)(\d)$");
			if (!match.Success)
			{
				return "";
			}

			return GetBatPath(string.Format(@"SOFTWARE\PTC\Creo Parametric\{0}.{1}", match.Groups[1].Value, match.Groups[2].Value), "parametric1.bat");
		}

		/// <summary>
		/// 製品キー配下の日付コードのキーからInstallDirを探し、bin内のbatファイルのパスを返す
		/// </summary>
		/// <param name="productKey">HKLM配下の製品キー</param>
		/// <param name="batFileName">batファイル名</param>
		/// <returns>batファイルのパス。見つからない場合は空文字</returns>
		private static string GetBatPath(string productKey, string batFileName)
		{
			try
			{
				using (RegistryKey product = Registry.LocalMachine.OpenSubKey(productKey))
				{
					if (product != null)
					{
						foreach (string dateCode in product.GetSubKeyNames())
						{
							string installDir = (string)Registry.GetValue(string.Format(@"HKEY_LOCAL_MACHINE\{0}\{1}", productKey, dateCode), "InstallDir", "");
							if (!string.IsNullOrEmpty(installDir))
							{
								return Path.Combine(installDir.TrimEnd('\\'), "bin", batFileName);
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}

			return "";
		}
	}
}
