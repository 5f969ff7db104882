/*
 * Finds an installation's bin folder by scanning HKLM subkeys whose names start with the version
 * plus a dot. It reads PathName from the first such subkey that has one and appends a
 * bitness-specific folder. No match, an empty PathName everywhere, or any exception gives an empty
 * string.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace InstallerHelper
{
	public static class CreoElementsDirect
	{
		/// <summary>
		/// 該当バージョンのCreoElementsDirectの設置場所を探す
		/// </summary>
		/// <param name="version">The version the find.</param>
		/// <returns>CreoElementsDirectのインストールパス</returns>
		public static string GetInstallDir(string version)
		{
			try
			{
				using (RegistryKey solidDesigner = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CoCreate\SolidDesigner"))
				{
					if (solidDesigner != null)
					{
						string[] subKeyNames = solidDesigner.GetSubKeyNames();
						foreach (string subKeyName in subKeyNames)
						{
							// The trailing dot stops '2' from matching '20.1'. '20' matches both
							// '20.1' and '20.2', and the first one listed with a PathName wins.
							if (subKeyName.StartsWith(version + "."))
							{
								string setupDir = (string)Registry.GetValue(string.Format(@"HKEY_LOCAL_MACHINE\{0}\{1}", @"SOFTWARE\CoCreate\SolidDesigner", subKeyName), "PathName", "");
								if (!string.IsNullOrEmpty(setupDir))
								{
									// The folder choice follows OS bitness, not the bitness of the
									// running process.
									string subBinDir = Environment.Is64BitOperatingSystem ? "binx64" : "binNT";
									return Path.Combine(setupDir, subBinDir);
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
