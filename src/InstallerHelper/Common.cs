/*
 * Shared installer utilities: plugin and batch-file paths, version-name conversion per CAD id,
 * batch generation for environment setup and CAD start-up, shortcut creation, and display-name
 * building. CAD ids arrive as strings and are compared literally. Each method branches on its own
 * set of ids and falls back to null, an empty list or the input unchanged. CreateStartCadBatch
 * prepares per-version data folders and configuration files through the ProE, Solidworks, Nx, V5
 * and V6 helpers before asking them for a start batch. WriteCommonEnvironment writes
 * common_environment.bat so that it calls the user_environment.bat managed by WriteUserEnvironment
 * and ReadUserEnvironment.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;

namespace InstallerHelper
{
	/// <summary>
	/// インストーラユーティリティですべての3Dインストーラで利用できる共通機能
	/// </summary>
	public static class Common
	{
		/// <summary>
		/// A public mutable static field: changing it changes the file name that the writer and
		/// reader use and that common_environment.bat calls.
		/// </summary>
		public static string UserEnvironmentBatFileName = "user_environment.bat";

		/// <summary>
		/// プログラムデータディレクトリ直下のElysiumフォルダ内の
		/// Universal CAD Pluginディレクトリのパスを取得する。
		/// もしディレクトリがなければ、ディレクトリを作成する。
		/// </summary>
		/// <returns>Plugin folder path.</returns>
		public static string GetPluginFolderPath()
		{
			// CommonApplicationData is machine-wide, so every user gets the same folder, and the
			// Exists check makes repeated calls harmless.
			string path = Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
				@"Elysium",
				@"Universal CAD Plugin"
				);

			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			return path;
		}

		/// <summary>
		/// CreoのElysium命名のバージョンをFW配置フォルダ名に変換する
		/// </summary>
		/// <param name="elVersion">Plugin folder name of the specified cadId.</param>
		/// <returns>Converted version name of Creo parametic.</returns>
		private static string ConvertElVersionToFwDirectoryNameInCreo(string elVersion)
		{
			// Dropping the eight-character prefix turns 'wildfire5' into 'WF5'.
			if (elVersion.StartsWith("wildfire"))
			{
				return "WF" + elVersion.Substring(8, elVersion.Length - 8);
			}

			// Both the four-character prefix and the final character are dropped, because
			// Substring(4, Length - 5) stops one short of the end. For example, 'creo20' becomes
			// 'Creo2'.
			if (elVersion.StartsWith("creo"))
			{
				return "Creo" + elVersion.Substring(4, elVersion.Length - 5);
			}

			return elVersion;
		}

		/// <summary>
		/// Elysium命名のバージョンをFW配置フォルダ名に変換する
		/// </summary>
		/// <param name="cadId">ADTosCadID string.</param>
		/// <param name="elVersion">Elysium命名のバージョン</param>
		/// <returns>FW配置フォルダ名</returns>
		public static string ConvertElVersionToFwDirectoryName(string cadId, string elVersion)
		{
			// Only ids 104, 117 and 114 are converted; any other id returns elVersion unchanged.
			if (cadId == "104")
			{
				return ConvertElVersionToFwDirectoryNameInCreo(elVersion);
			}

			if (cadId == "117")
			{
				// Every 'B' becomes 'R', so 'B28' becomes 'R28'.
				return elVersion.Replace("B", "R");
			}

			if (cadId == "114")
			{
				// 'ug' is replaced by 'NX' first. 'ug100' becomes 'NX100', which is special-cased
				// to 'NX10' because trimming zeros would otherwise give 'NX1'.
				elVersion = elVersion.Replace("ug", "NX");
				if (elVersion == "NX100")
				{
					elVersion = "NX10";
				}
				else if (long.Parse(elVersion.Substring(2)) < 1847)
				{
					// Numbers below 1847 lose their trailing zeros, so 'NX80' becomes 'NX8' and
					// 'NX120' becomes 'NX12'. 'NX1847' and above keep every digit. A non-numeric
					// remainder after the first two characters makes long.Parse throw.
					elVersion = elVersion.TrimEnd('0');
				}
			}

			return elVersion;
		}

		/// <summary>
		/// Common環境設定の内容を生成しbatファイル(common_environment.bat)を作成する
		/// </summary>
		/// <param name="pluginFolder">FW配置みフォルダ</param>
		/// <param name="isElysiumLicenseConfigurationEnabled">elysium_license.confによるライセンス設定の有無</param>
		/// <param name="oemLicenseDllPath">OEMライセンスDLLのパス。nullまたは空の場合は何もしない。</param>
		/// <param name="additionalContent">batファイルに追記する内容</param>
		/// <param name="userEnvFolder">ユーザー環境設定のフォルダを指定する。nullの場合はpluginFolderを指定する。</param>
		public static void WriteCommonEnvironment(string pluginFolder, bool isElysiumLicenseConfigurationEnabled, string oemLicenseDllPath, string additionalContent, string userEnvFolder)
		{
			string commonEnvPath = Path.Combine(pluginFolder, "common_environment.bat");

			// By default the user batch is found through %~dp0, the folder of the running
			// common_environment.bat. This works because both files are written into pluginFolder.
			string userEnvPath = "%~dp0" + UserEnvironmentBatFileName;
			// A separate folder is written as an absolute path, with a known-folder prefix swapped
			// for its environment variable so the batch resolves it at run time.
			if (userEnvFolder != null && userEnvFolder != pluginFolder)
			{
				// 指定されたフォルダが環境変数から解決できる物なら、環境変数の形に置換する
				string replacedUserEnvFolder = userEnvFolder;
				// All four paths are lower-cased and stripped of trailing backslashes so
				// StartsWith compares them consistently, which means a rewritten path comes out
				// lower-case. If ApplicationData is 'c:\x\roaming', then 'C:\X\Roaming\Env'
				// becomes '%APPDATA%\env'. Replace substitutes every occurrence, not only the
				// leading one.
				string fullUserEnvFolder = Path.GetFullPath(userEnvFolder).ToLower().TrimEnd('\\');
				string commonDocumentsFullPath = Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments)).ToLower().TrimEnd('\\');
				string applicationDataFullPath = Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).ToLower().TrimEnd('\\');
				string localApplicationDataFullPath = Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).ToLower().TrimEnd('\\');
				// The checks run in order and only the first match is applied. A folder under none
				// of them keeps the caller's original spelling, because replacedUserEnvFolder
				// starts as userEnvFolder.
				if (fullUserEnvFolder.StartsWith(commonDocumentsFullPath))
				{
					replacedUserEnvFolder = fullUserEnvFolder.Replace(commonDocumentsFullPath, "%PUBLIC%");
				}
				else if (fullUserEnvFolder.StartsWith(applicationDataFullPath))
				{
					replacedUserEnvFolder = fullUserEnvFolder.Replace(applicationDataFullPath, "%APPDATA%");
				}
				else if (fullUserEnvFolder.StartsWith(localApplicationDataFullPath))
				{
					replacedUserEnvFolder = fullUserEnvFolder.Replace(localApplicationDataFullPath, "%LOCALAPPDATA%");
				}
				userEnvPath = replacedUserEnvFolder + @"\" + UserEnvironmentBatFileName;
			}

			// The generated batch runs the license lines, then additionalContent, then calls the
			// user batch only if that file exists. An empty license string just leaves a blank
			// first line.
			string contentFormatString = string.Empty
				+ "{0}" + Environment.NewLine
				+ "{1}" + Environment.NewLine
				+ "if exist \"{2}\" (" + Environment.NewLine
				+ "  call \"{2}\"" + Environment.NewLine + ")" + Environment.NewLine;

			string oemLicenseVariable = CreateOemLicenseEnvironmentVariable(oemLicenseDllPath);

			// additionalContent is inserted verbatim, and a null value formats as empty text.
			string content = string.Format(contentFormatString, oemLicenseVariable, additionalContent, userEnvPath);
			CreateBatchFileWithDirectory(commonEnvPath, content);
		}

		/// <summary>
		/// OEMライセンスによるライセンス取得を行うための環境変数設定文字列を生成する
		/// </summary>
		/// <param name="oemLicenseDllPath">OEMライセンスDLLのパス。nullまたは空の場合は空文字を返す</param>
		/// <returns>ライセンス設定情報</returns>
		public static string CreateOemLicenseEnvironmentVariable(string oemLicenseDllPath)
		{
			string environmentVariable = "";
			if (!string.IsNullOrEmpty(oemLicenseDllPath))
			{
				// The subfolder and file suffix follow the OS bitness, not the process bitness. On
				// 64-bit Windows, 'D:\Lic' gives ELY_SEC_OEM_LICENSE_FILE=D:\Lic\64\eloem64 and
				// puts D:\Lic\64 ahead of the existing PATH.
				string versionDir = Environment.Is64BitOperatingSystem ? "64" : "32";
				string appDir = Path.Combine(oemLicenseDllPath, versionDir);

				environmentVariable += "set ELY_SEC_OEM_LICENSE_FILE=" + Path.Combine(appDir, "eloem" + versionDir) + Environment.NewLine;
				environmentVariable += "set PATH=" + appDir + ";%PATH%" + Environment.NewLine;
			}
			return environmentVariable;
		}

		/// <summary>
		/// 親フォルダが存在しない場合は再帰的に作成しつつ、batファイルを作成する
		/// </summary>
		/// <param name="path">作成するbatファイルのパス</param>
		/// <param name="content">ファイルの内容</param>
		internal static void CreateBatchFileWithDirectory(string path, string content)
		{
			// 念のためディレクトリも存在しなければ再帰的に作成
			string dirPath = Path.GetDirectoryName(path);
			if (!Directory.Exists(dirPath))
			{
				Directory.CreateDirectory(dirPath);
			}

			// コンソールのエンコード設定に合わせてバッチファイルに記述する文字のエンコードを行う
			File.WriteAllText(path, content, Console.OutputEncoding);
		}

		/// <summary>
		/// ユーザー環境変数(user_environment.bat)を作成する
		/// </summary>
		/// <param name="pluginFolder">プラグイン配置フォルダ</param>
		/// <param name="environmentVariables">環境変数定義</param>
		public static void WriteUserEnvironment(string pluginFolder, string environmentVariables)
		{
			// Any existing file is overwritten, and the text is written exactly as given, with no
			// line endings added.
			CreateBatchFileWithDirectory(Path.Combine(pluginFolder, UserEnvironmentBatFileName), environmentVariables);
		}

		/// <summary>
		/// ユーザー環境変数(user_environment.bat)を読み込む
		/// </summary>
		/// <param name="pluginFolder">プラグイン配置フォルダ</param>
		/// <returns>環境変数定義。存在しない場合はnull</returns>
		public static string ReadUserEnvironment(string pluginFolder)
		{
			var environmentfile = Path.Combine(pluginFolder, UserEnvironmentBatFileName);
			// A missing file returns null, not an empty string, so callers can tell absent from
			// empty. The file is read in the console encoding that CreateBatchFileWithDirectory
			// writes it in.
			return File.Exists(environmentfile) ? File.ReadAllText(environmentfile, Console.OutputEncoding) : null;
		}

		/// <summary>
		/// デスクトップ上にショートカットをセットアップする
		/// </summary>
		/// <param name="targetPath">ショートカットが参照するパス</param>
		/// <param name="arguments">ショートカットの引数</param>
		/// <param name="specName">ショートカットのファイル名</param>
		/// <param name="currentUser">ショートカットを作成するのが、ユーザー単位かマシン単位かのフラグ</param>
		/// <returns>作成したショートカットのフルパス。失敗の場合はnull</returns>
		public static string CreateShortcutInDesktop(string targetPath, string arguments, string specName, bool currentUser)
		{
			// currentUser picks the per-user desktop, otherwise the all-users desktop. '.lnk' is
			// appended to specName.
			string desktopPath = Path.Combine(Environment.GetFolderPath(currentUser ? Environment.SpecialFolder.DesktopDirectory : Environment.SpecialFolder.CommonDesktopDirectory), specName + ".lnk");
			if (CreateShortcut(targetPath, arguments, desktopPath))
			{
				return desktopPath;
			}
			return null;
		}

		/// <summary>
		/// スタートメニューにショートカットをセットアップする
		/// </summary>
		/// <param name="subDirectory">スタートメニュー内のショートカットを配置するサブフォルダ名</param>
		/// <param name="targetPath">ショートカットが参照するパス</param>
		/// <param name="arguments">ショートカットの引数</param>
		/// <param name="specName">ショートカットのファイル名</param>
		/// <param name="currentUser">ショートカットを作成するのが、ユーザー単位かマシン単位かのフラグ</param>
		/// <returns>作成したショートカットのフルパス。失敗の場合はnull</returns>
		public static string CreateShortcutInProgramMenu(string subDirectory, string targetPath, string arguments, string specName, bool currentUser)
		{
			// The subfolder is created before the shortcut is saved into it; CreateDirectory does
			// nothing when the folder already exists.
			string startMenuDir = Path.Combine(Environment.GetFolderPath(currentUser ? Environment.SpecialFolder.Programs : Environment.SpecialFolder.CommonPrograms), subDirectory);
			Directory.CreateDirectory(startMenuDir);
			string startMenuPath = Path.Combine(startMenuDir, specName + ".lnk");
			if (CreateShortcut(targetPath, arguments, startMenuPath))
			{
				return startMenuPath;
			}
			return null;
		}

		/// <summary>
		/// ショートカットファイルを作成する
		/// </summary>
		/// <param name="targetPath">ショートカットが参照するパス</param>
		/// <param name="arguments">ショートカットの引数</param>
		/// <param name="shortcutPath">ショートカットのファイルパス</param>
		/// <returns>成功の場合はtrue</returns>
		public static bool CreateShortcut(string targetPath, string arguments, string shortcutPath)
		{
			dynamic wshell = null;
			dynamic shortcut = null;
			try
			{
				// A COM object is created from a fixed CLSID and used through dynamic late
				// binding. Any exception along the way is printed to the console and reported as
				// false.
				wshell = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
				shortcut = wshell.CreateShortcut(shortcutPath);
				shortcut.TargetPath = targetPath;
				shortcut.Arguments = arguments;
				shortcut.Save();
				return true;
			} catch(Exception e)
			{
				Console.WriteLine(e);
				return false;
			} finally
			{
				// Both COM references are released in finally, so they are freed whether Save
				// succeeded or threw. The shortcut is released before the object that created it.
				if (shortcut != null) System.Runtime.InteropServices.Marshal.FinalReleaseComObject(shortcut);
				if (wshell != null) System.Runtime.InteropServices.Marshal.FinalReleaseComObject(wshell);
			}
		}

		/// <summary>
		/// Returns configuration key for the specified cad.
		/// </summary>
		/// <param name="cadId">ADTosCadID string.</param>
		/// <returns>The key list.</returns>
		public static List<string> GetCadConfigurationKeyList(string cadId)
		{
			// Only ids 117, 114 and 195 have keys; other ids give an empty list, never null. The
			// names match the TryGetValue lookups in CreateStartCadBatch.
			List<string> cadConfigurationKeyList = new List<string>();
			if (cadId == "117")
			{
				cadConfigurationKeyList.Add("OriginalEnvFilePath");
			}
			else if (cadId == "114")
			{
				cadConfigurationKeyList.Add("OriginalCustomDatPath");
			}
			else if (cadId == "195")
			{
				cadConfigurationKeyList.Add("OriginalEnvFilePath");
			}

			return cadConfigurationKeyList;
		}

		/// <summary>
		/// Gets path to a start CAD batch.
		/// </summary>
		/// <param name="cadId">CAD ID.</param>
		/// <param name="applicationDataPath">Application data path.</param>
		/// <param name="version">Plugin folder name of the specified CAD.</param>
		/// <returns>CAD起動Batchファイルのパス</returns>
		public static string GetStartCadBatchPath(string cadId, string applicationDataPath, string version)
		{
			// Ids 104, 109, 114, 117 and 195 are passed to their helpers; every other id,
			// including 304, returns null.
			switch (cadId)
			{
				case "104":
					return ProE.StartCreoBatPath(applicationDataPath, version);
				case "109":
					return Solidworks.StartSolidworksBatchPath(applicationDataPath, version);
				case "114":
					return Nx.StartNxBatchPath(applicationDataPath, version);
				case "117":
					return V5.StartV5BatPath(applicationDataPath, version);
				case "195":
					return V6.StartV6BatPath(applicationDataPath, version);
				default:
					return null;
			}
		}

		/// <summary>
		/// Creates a start CAD batch.
		/// </summary>
		/// <returns>The start CAD batch.</returns>
		/// <param name="cadId">CAD ID.</param>
		/// <param name="cadInstallPath">CAD install path.</param>
		/// <param name="version">Plugin folder name of the specified cadId.</param>
		/// <param name="applicationDataPath">Application data path.</param>
		/// <param name="pluginDirPath">Plugin dir path.</param>
		/// <param name="configurationParameterDictionary">Configuration parameter dictionary.</param>
		public static string CreateStartCadBatch(
			string cadId,
			string cadInstallPath,
			string version,
			string applicationDataPath,
			string pluginDirPath,
			Dictionary<string, string> configurationParameterDictionary)
		{
			// Each branch returns a batch path from its helper, or null when the plugin folder is
			// missing. An unknown id, or a failed preparation in the 104 or 114 branch, falls
			// through to the final null.
			if (cadId == "104")
			{
				string dataPath = Path.Combine(
					applicationDataPath,
					"Creo",
					version);
				if (!Directory.Exists(dataPath))
				{
					Directory.CreateDirectory(dataPath);
				}

				// The start batch is made only after CreateProtkDat reports success for the
				// version data folder created above.
				if (ProE.CreateProtkDat(pluginDirPath, version, dataPath))
				{
					return ProE.CreateStartCreoBat(applicationDataPath, cadInstallPath, version);
				}
			}
			else if (cadId == "109")
			{
				return Solidworks.CreateStartBat(applicationDataPath, cadInstallPath, version);
			}
			else if (cadId == "114")
			{
				string originalCustomDatPath;
				// A missing key leaves originalCustomDatPath null, and it is passed on as is. The
				// dictionary itself is dereferenced here and in the 117 and 195 branches.
				configurationParameterDictionary.TryGetValue("OriginalCustomDatPath", out originalCustomDatPath);

				if (Nx.CreateCustomDatForNx(applicationDataPath, pluginDirPath, version, originalCustomDatPath))
				{
					return Nx.CreateStartNxBat(applicationDataPath, cadInstallPath, version);
				}
			}
			else if (cadId == "117")
			{
				// Because the version is rewritten before any path is built, the data folder,
				// environment file name and plugin subfolder all use the R form, e.g. 'B28'
				// becomes 'R28'.
				version = version.Replace("B", "R");    // PluginフォルダがRの場合とBの場合がある

				// Environment を置くフォルダの作成
				string environmentDirPath = Path.Combine(
					applicationDataPath,
					"CATIAV5",
					version);
				if (!Directory.Exists(environmentDirPath))
				{
					Directory.CreateDirectory(environmentDirPath);
				}

				// Environment ファイル名の作成
				string environmentName = "ELY_CATIAV5_" + version + ".txt";
				// When this version has no FBT folder, no environment is written and null is
				// returned, even though the data folder has already been created.
				string fbtDirPath = Path.Combine(pluginDirPath, cadId, version, "FBT");
				if (!Directory.Exists(fbtDirPath))
				{
					return null;
				}

				// OriginalEnvファイルのパスの取得
				string originalEnvFilePath;
				configurationParameterDictionary.TryGetValue("OriginalEnvFilePath", out originalEnvFilePath);

				// CATIA のインストールパスを求める
				// The CATIA install root is two levels above the bin folder passed in.
				string catiaInstallDir = Path.GetFullPath(Path.Combine(cadInstallPath, @"..\.."));

				// OS に応じた DS フォルダー名を求める
				string dsDirName = "intel_a";
				// The last folder name of the install root is the OS folder, "intel_a" or "win_b64".
				string checkDirName = Path.GetFileName(catiaInstallDir);
				// Any folder name other than intel_a, compared case-insensitively, selects
				// win_b64, so the source is either FBT\intel_a or FBT\win_b64.
				if (!checkDirName.Equals("intel_a", StringComparison.InvariantCultureIgnoreCase))
				{
					dsDirName = "win_b64";
				}

				V5.CreateOrMergeEnvTextForV5(Path.Combine(fbtDirPath, dsDirName), catiaInstallDir, environmentDirPath, environmentName, originalEnvFilePath);

				// The start batch gets the install root computed above, not the cadInstallPath
				// passed in.
				return V5.CreateStartV5Bat(applicationDataPath, catiaInstallDir, version);
			}
			else if (cadId == "195")
			{
				// Environment を置くフォルダの作成
				string environmentDirPath = Path.Combine(
					applicationDataPath,
					"3DEX",
					version);
				if (!Directory.Exists(environmentDirPath))
				{
					Directory.CreateDirectory(environmentDirPath);
				}

				// Environment ファイル名の作成
				string environmentName = "ELY_3DEX_ASL_" + version + ".txt";
				// Unlike the 117 branch, this one uses the plugin version folder directly, with no
				// FBT or OS subfolder, and does not rewrite the version string.
				string fbtDirPath = Path.Combine(pluginDirPath, cadId, version);
				if (!Directory.Exists(fbtDirPath))
				{
					return null;
				}

				// OriginalEnvファイルのパスの取得
				string originalEnvFilePath;
				configurationParameterDictionary.TryGetValue("OriginalEnvFilePath", out originalEnvFilePath);

				V6.CreateOrMergeEnvTextForV6(fbtDirPath, cadInstallPath, environmentDirPath, environmentName, originalEnvFilePath);

				// This helper also receives the environment folder, which the 117 start-batch call
				// does not.
				return V6.CreateStartV6Bat(applicationDataPath, cadInstallPath, environmentDirPath, version);
			}
			return null;
		}

		/// <summary>
		/// Get a specification name of the shortcut for the CAD product.
		/// </summary>
		/// <param name="shortProductName">Shortcut name.</param>
		/// <param name="cadId">CAD ID.</param>
		/// <param name="versionDisplayName">Display name of target version.</param>
		/// <returns>A specification name.</returns>
		public static string CreateShortcutSpecName(string shortProductName, string cadId, string versionDisplayName)
		{
			// Slashes are removed from the CAD label, so an unknown id with 'R/2' gives 'R2'. The
			// prefixes are then tested in order and the first match picks the format; only the
			// second test ignores case. Any other name falls to '{name} for {cad}', so 'Tool' with
			// that label gives 'Tool for R2'.
			string versionDisplayString = CreateCadWithVersionDisplayName(cadId, versionDisplayName).Replace("/", "");

			if (shortProductName.StartsWith("DFM Studio"))
			{
				return string.Format("DFMS {0} Connector", versionDisplayString);
			}
			else if (shortProductName.ToLower().StartsWith("drareza creo to vps")) // キャップが違うので注意
			{
				return string.Format("{0} to VPS Converter", versionDisplayString);
			}
			else if (shortProductName.StartsWith("COLMINA"))
			{
				return string.Format("Translator for {0}", versionDisplayString);
			}
			else if (shortProductName.StartsWith("XVL"))
			{
				return string.Format("XVL Converter Plug-in for {0}", versionDisplayString);
			}
			else if (shortProductName.StartsWith("3D-SUITE"))
			{
				return versionDisplayString + " - " + shortProductName;
			}
			else
			{
				return string.Format("{0} for {1}", shortProductName, versionDisplayString);
			}
		}

		/// <summary>
		/// CAD製品のバージョン付き名称を作成する
		/// </summary>
		/// <param name="cadId">ADTosCadID string, or null</param>
		/// <param name="versionDisplayName">表示用バージョン名</param>
		/// <returns>The creo with version display name.</returns>
		public static string CreateCadWithVersionDisplayName(string cadId, string versionDisplayName)
		{
			// Ids that carry a version append or embed versionDisplayName, and fixed-label ids
			// ignore it. Any unknown id, including null, returns versionDisplayName unchanged.
			// Some ids share a label, such as 121 and 167, or 175 and 185.
			if (cadId == "102") {
				return "ACIS";
			} else if (cadId == "104") {
				// A version starting with 'w' or 'W' gets the first label and any other version
				// gets the second; a null versionDisplayName throws here.
				if (versionDisplayName.ToLower().StartsWith("w"))
				{
					return "Pro/E " + versionDisplayName;
				}
				else
				{
					return "Creo " + versionDisplayName;
				}
			} else if (cadId == "304") {
				return "Creo " + versionDisplayName + " Drawing";
			} else if (cadId == "105") {
				return "Parasolid";
			} else if (cadId == "106") {
				return "CATIA V4";
			} else if (cadId == "109") {
				return "SOLIDWORKS " + versionDisplayName;
			} else if (cadId == "309") {
				return "SOLIDWORKS " + versionDisplayName + " Drawing";
			} else if (cadId == "112") {
				// 'CM' is removed before appending, so 'CM20' gives a label ending in ' 20'.
				return "Creo Elements/Direct " + versionDisplayName.Replace("CM","");
			} else if (cadId == "114") {
				return versionDisplayName;
			} else if (cadId == "314") {
				return versionDisplayName + " Drawing";
			} else if (cadId == "117") {
				return "CATIAV5 " + versionDisplayName;
			} else if (cadId == "317") {
				return "CATIAV5 " + versionDisplayName + " Drawing";
			} else if (cadId == "121") {
				return "CADmeister SA";
			} else if (cadId == "130") {
				return "XVL";
			} else if (cadId == "131") {
				return "SOLIDWORKS SA";
			} else if (cadId == "132") {
				return "HTML";
			} else if (cadId == "141") {
				return "MDT " + versionDisplayName;
			} else if (cadId == "142") {
				return "Inventor " + versionDisplayName;
			} else if (cadId == "342") {
				return "Inventor " + versionDisplayName + " Drawing";
			} else if (cadId == "145") {
				return "XCAD " + versionDisplayName;
			} else if (cadId == "149") {
				return "iCAD";
			} else if (cadId == "151") {
				return "Nastran";
			} else if (cadId == "154") {
				return "Point Cloud";
			} else if (cadId == "161") {
				return "QIF";
			} else if (cadId == "163") {
				return "3DXML";
			} else if (cadId == "164") {
				return "Solid Edge";
			} else if (cadId == "167") {
				return "CADmeister SA";
			} else if (cadId == "169") {
				return "XPDMXML";
			} else if (cadId == "170") {
				return "CATIA V5 SA";
			} else if (cadId == "171") {
				return "Creo Parametric SA";
			} else if (cadId == "172") {
				return "NX SA";
			} else if (cadId == "175") {
				return "STEP XML";
			} else if (cadId == "176") {
				return "3D PDF";
			} else if (cadId == "180") {
				return "OBJ";
			} else if (cadId == "181") {
				return "STL";
			} else if (cadId == "182") {
				return "VRML";
			} else if (cadId == "184") {
				return "JT";
			} else if (cadId == "185") {
				return "STEP XML";
			} else if (cadId == "189") {
				return "Creo View";
			} else if (cadId == "194") {
				return "PLM XML";
			} else if (cadId == "195") {
				return "3DEXPERIENCE " + versionDisplayName;
			} else if (cadId == "198") {
				return "STEP";
			} else if (cadId == "199") {
				return "IGES";
			} else if (cadId == "326") {
				return "DWG Drawing";
			} else {
				return versionDisplayName;
			}
		}

		/// <summary>
		/// インストールされているCADの製品パスを取得する
		/// </summary>
		/// <param name="cadId">ADTosCadID string, or null</param>
		/// <param name="version">Plugin folder name of the specified cadId</param>
		/// <returns>取得元CAD</returns>
		public static string GetCadInstalledPath(string cadId, string version)
		{
			// A base id and its 3xx counterpart resolve the same installation, e.g. 114 and 314.
			// Unknown ids return null, and the helper used decides what 'not found' returns.
			if (cadId == "103")
			{
				return Ideas.GetInstallDir(version);
			}
			else if (cadId == "104" || cadId == "304")
			{
				// The second lookup is tried only when the first returns null or empty; if both
				// find nothing, the second result is returned as is.
				string creoPath = ProE.GetProe1BatPath(version);
				if (string.IsNullOrEmpty(creoPath))
				{
					creoPath = ProE.GetParametric1BatPath(version);
				}

				return creoPath;
			}
			else if (cadId == "109" || cadId == "309")
			{
				return Solidworks.GetSolidworksInstallDir(version);
			}
			else if (cadId == "112")
			{
				return CreoElementsDirect.GetInstallDir(version);
			}
			else if (cadId == "114" || cadId == "314")
			{
				return Nx.GetNxInstallDir(version);
			}
			else if (cadId == "117" || cadId == "145" || cadId == "317")
			{
				// The 32-bit lookup is used only on a 32-bit OS; a 64-bit OS always uses the
				// 64-bit one.
				if (!Environment.Is64BitOperatingSystem)
				{
					return V5.GetV5InstallDir32(version);
				}
				return V5.GetV5InstallDir64(version);
			}
			else if (cadId == "179" || cadId == "195")
			{
				return V6.GetV6InstallDir64(version);
			}

			return null;
		}
	}
}
