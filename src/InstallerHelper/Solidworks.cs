using Microsoft.Win32;
using System;
using System.IO;

namespace InstallerHelper
{
	public static class Solidworks
	{
		/// <summary>
		/// SOLIDWORKS起動batファイルのパスを取得する
		/// </summary>
		/// <param name="applicationDataPath">Application data path.</param>
		/// <param name="version">SOLIDWORKSの年号</param>
		/// <returns>SOLIDWORKS起動batファイルのパス</returns>
		public static string StartSolidworksBatchPath(string applicationDataPath, string version)
		{
			return Path.Combine(applicationDataPath, "SOLIDWORKS", version, "StartSolidworks.bat");
		}

		/// <summary>
		/// SOLIDWORKSを起動するbatファイルを作成する
		/// </summary>
		/// <param name="applicationDataPath">Application data path.</param>
		/// <param name="cadInstallPath">SOLIDWORKSのインストール場所</param>
		/// <param name="version">SOLIDWORKSの年号</param>
		/// <returns>作成したbatファイルのパス</returns>
		public static string CreateStartBat(string applicationDataPath, string cadInstallPath, string version)
		{
			string batPath = StartSolidworksBatchPath(applicationDataPath, version);
			Common.CreateBatchFileWithDirectory(batPath, string.Join(Environment.NewLine,
				"@echo off",
				string.Format("start \"\" \"{0}\" %*", Path.Combine(cadInstallPath, "SLDWORKS.exe"))));
			return batPath;
		}

		/// <summary>
		/// 指定された年号のSOLIDWORKSのインストール場所を取得する
		/// </summary>
		/// <param name="version">SOLIDWORKSの年号</param>
		/// <returns>SOLIDWORKSのインストール場所。見つからない場合は空文字</returns>
		public static string GetSolidworksInstallDir(string version)
		{
			try
			{
				using (RegistryKey setup = Registry.LocalMachine.OpenSubKey(string.Format(@"SOFTWARE\SolidWorks\SOLIDWORKS {0}\Setup", version)))
				{
					if (setup != null)
					{
						string installDir = setup.GetValue("SolidWorks Folder") as string;
						if (!string.IsNullOrEmpty(installDir))
						{
							return installDir.TrimEnd('\\');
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
