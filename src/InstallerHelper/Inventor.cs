/*
 * Converts a year to an internal number and returns the Location value of the first HKLM subkey
 * whose name contains 'RegistryVersion' followed by that number. No match, an empty Location, or
 * any exception gives an empty string.
 */
using Microsoft.Win32;
using System;

namespace InstallerHelper
{
	public static class Inventor
	{
		/// <summary>
		/// 指定された年号に対応したAutodesk Inventorインストール場所を取得する
		/// </summary>
		/// <param name="version">年号</param>
		/// <returns>Inventorインストール場所</returns>
		public static string GetInventorInstallDir(string version)
		{
			try
			{
				using (RegistryKey inventor = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Autodesk\Inventor"))
				{
					if (inventor != null)
					{
						string[] subKeyNames = inventor.GetSubKeyNames();
						foreach (string subKeyName in subKeyNames)
						{
							// Contains, not equality, is used, so 15 matches 'RegistryVersion15.0'
							// and also any longer name that starts the same way, such as
							// 'RegistryVersion150'.
							if (subKeyName.Contains(string.Format("RegistryVersion{0}", GetInternalVersion(version))))
							{
								string location = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\Inventor\" + subKeyName, "Location", "");

								if (!string.IsNullOrEmpty(location))
								{
									return location;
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

		// バージョン番号から社内バージョン番号に変換する
		// たとえば 2011 は 15 、 2012 は 16
		// 変換できなかった場合は -1 を返します。
		private static int GetInternalVersion(string versionString)
		{
			int version;
			if (int.TryParse(versionString, out version))
			{
				// For example, 2020 becomes 24. The -1 returned for an unparsable year only
				// matches a name containing 'RegistryVersion-1'.
				return version - 1996;
			}

			return -1;
		}
	}
}
