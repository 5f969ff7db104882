using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace InstallerHelper
{
	public static class Nx
	{
		/// <summary>
		/// NX起動batファイルのパスを取得する
		/// </summary>
		/// <param name="applicationDataPath">Application data path.</param>
		/// <param name="version">Plugin folder name of NX.</param>
		/// <returns>NX起動batファイルのパス</returns>
		public static string StartNxBatchPath(string applicationDataPath, string version)
		{
			return Path.Combine(applicationDataPath, "NX", version, "StartNx.bat");
		}

		/// <summary>
		/// プラグインフォルダを追加したcustom_dirs.datを作成する
		/// </summary>
		/// <param name="applicationDataPath">Application data path.</param>
		/// <param name="pluginDirPath">Plugin dir path.</param>
		/// <param name="version">Plugin folder name of NX.</param>
		/// <param name="originalCustomDatPath">元のcustom_dirs.datのパス。nullまたは存在しない場合は使わない</param>
		/// <returns>作成した場合はtrue。プラグインフォルダが無い場合はfalse</returns>
		public static bool CreateCustomDatForNx(string applicationDataPath, string pluginDirPath, string version, string originalCustomDatPath)
		{
			string pluginFolder = Path.Combine(pluginDirPath, "114", Common.ConvertElVersionToFwDirectoryName("114", version));
			if (!Directory.Exists(pluginFolder))
			{
				return false;
			}

			List<string> lines = new List<string>();
			if (File.Exists(originalCustomDatPath))
			{
				lines.AddRange(File.ReadAllLines(originalCustomDatPath));
			}

			char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
			if (!lines.Any(line => string.Equals(line.TrimEnd(separators), pluginFolder.TrimEnd(separators), StringComparison.OrdinalIgnoreCase)))
			{
				lines.Add(pluginFolder);
			}

			Common.CreateBatchFileWithDirectory(CustomDatPath(applicationDataPath, version), string.Join(Environment.NewLine, lines));
			return true;
		}

		/// <summary>
		/// custom_dirs.datを指定してNXを起動するbatファイルを作成する
		/// </summary>
		/// <param name="applicationDataPath">Application data path.</param>
		/// <param name="cadInstallPath">NXのインストール場所</param>
		/// <param name="version">Plugin folder name of NX.</param>
		/// <returns>作成したbatファイルのパス</returns>
		public static string CreateStartNxBat(string applicationDataPath, string cadInstallPath, string version)
		{
			string batPath = StartNxBatchPath(applicationDataPath, version);
			Common.CreateBatchFileWithDirectory(batPath, string.Join(Environment.NewLine,
				"@echo off",
				"set UGII_CUSTOM_DIRECTORY_FILE=" + CustomDatPath(applicationDataPath, version),
				string.Format("start \"\" \"{0}\" %*", Path.Combine(cadInstallPath, "UGII", "ugraf.exe"))));
			return batPath;
		}

		/// <summary>
		/// 作成するcustom_dirs.datのパス。起動batファイルと同じフォルダに置く
		/// </summary>
		private static string CustomDatPath(string applicationDataPath, string version)
		{
			return Path.Combine(Path.GetDirectoryName(StartNxBatchPath(applicationDataPath, version)), "custom_dirs.dat");
		}

		/// <summary>
		/// 該当バージョンのNXのインストール場所を探す
		/// </summary>
		/// <param name="version">Plugin folder name such as "NX100".</param>
		/// <returns>NXのインストール場所。見つからない場合は空文字</returns>
		public static string GetNxInstallDir(string version)
		{
			try
			{
				using (RegistryKey installed = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Unigraphics Solutions\Installed Applications"))
				{
					if (installed != null)
					{
						string nxVersion = version.Replace("ug", "NX");
						foreach (string valueName in installed.GetValueNames())
						{
							// "NX 10.0" matches "NX100" and "NX 1847" matches "NX1847".
							if (string.Equals(valueName.Replace(" ", "").Replace(".", ""), nxVersion, StringComparison.OrdinalIgnoreCase))
							{
								string installDir = installed.GetValue(valueName) as string;
								if (!string.IsNullOrEmpty(installDir))
								{
									return installDir.TrimEnd('\\');
								}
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
