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
				var keyFormats = new List<string>();
				keyFormats.Add(@"Siemens Corp.");
				keyFormats.Add(@"UGS Corp.");

				foreach (var keyFormat in keyFormats)
				{
					var internalVersions = new List<string>();
					internalVersions.Add(@"NX I-deas");
					internalVersions.Add(@"I-DEAS NX Series");

					foreach (var internalVersion in internalVersions)
					{
						var appVersions = new List<string>();
						appVersions.Add(@"SOFTWARE\Wow6432Node\");
						appVersions.Add(@"SOFTWARE\");

						foreach (var appVersion in appVersions)
						{
							// The Wow6432Node path is tried before the native one for each vendor
							// and product name, and the first default value found is used.
							var pfeWPath = string.Format(@"{0}\{1}\{2}", appVersion, keyFormat, internalVersion);
							using (RegistryKey pfeW = Registry.LocalMachine.OpenSubKey(pfeWPath))
							{
								if (pfeW != null)
								{
									using (RegistryKey options = pfeW.OpenSubKey(version))
									{
										if (options != null)
										{
											string dir = options.GetValue(null) as string;
											if (dir != null)
											{
												// The trailing backslash is removed so callers can
												// join paths consistently.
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
				// Errors are only written to the console and the result is reported as not found.
				Console.WriteLine(e.Message);
				// エラー表示は不要 コンソールにはExceptionを出力しておく
				return null;
			}
			return null;
		}
	}
}
