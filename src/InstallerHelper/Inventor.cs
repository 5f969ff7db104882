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
				using (RegistryKey akey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Autodesk\Inventor"))
				{
					if (akey != null)
					{
						string[] akeyNames = akey.GetSubKeyNames();
						foreach (string akeyName in akeyNames)
						{
							// Contains is used, so a converted version of 1 also matches
							// RegistryVersion10 and similar keys.
							if (akeyName.Contains(string.Format("RegistryVersion{0}", GetInternalVersion(version))))
							{
								string loc = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\Inventor\" + akeyName, "Location", "");

								if (!string.IsNullOrEmpty(loc))
								{
									return loc;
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
				// For example, 2012 - 1996 = 16. Non-numeric input gives -1, which matches no key.
				return version - 1996;
			}

			return -1;
		}
	}
}
