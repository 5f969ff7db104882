/*
 * Searches HKLM for a version subkey under two vendor names, two product names, and both the
 * Wow6432Node and native SOFTWARE trees. It returns the default value of the first version key
 * found, with trailing backslashes removed. No match gives null. An exception is printed to the
 * console and also gives null.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace InstallerHelper
{
	class Ideas
	{
		/// <summary>
		/// I-deasの設置場所を探す
		/// </summary>
		/// <param name="version">プラグインディレクトリに指定されているバージョン</param>
		/// <returns>I-deasのインストール場所</returns>
		public static string GetInstallDir(string version)
		{
			try
			{
				var vendors = new List<string>();
				vendors.Add(@"Siemens Corp.");
				vendors.Add(@"UGS Corp.");

				foreach (var vendor in vendors)
				{
					var productNames = new List<string>();
					productNames.Add(@"NX I-deas");
					productNames.Add(@"I-DEAS NX Series");

					foreach (var productName in productNames)
					{
						var softwareKeys = new List<string>();
						// Wow6432Node comes first in each combination, so its entry wins when both
						// trees have one.
						softwareKeys.Add(@"SOFTWARE\Wow6432Node\");
						softwareKeys.Add(@"SOFTWARE\");

						foreach (var softwareKey in softwareKeys)
						{
							var productKeyPath = string.Format(@"{0}\{1}\{2}", softwareKey, vendor, productName);
							using (RegistryKey productKey = Registry.LocalMachine.OpenSubKey(productKeyPath))
							{
								if (productKey != null)
								{
									using (RegistryKey versionKey = productKey.OpenSubKey(version))
									{
										if (versionKey != null)
										{
											// GetValue(null) reads the key's unnamed default
											// value. A non-string default becomes null through
											// 'as', and the search moves on.
											string dir = versionKey.GetValue(null) as string;
											if (dir != null)
											{
												return dir.TrimEnd('\\');
											}
										}
									}
								}
							}
						}
					}
				}
			} catch (Exception e)
			{
				Console.WriteLine(e.Message);
				// エラー表示は不要 コンソールにはExceptionを出力しておく
				return null;
			}
			return null;
		}
	}
}
