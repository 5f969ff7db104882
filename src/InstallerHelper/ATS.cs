/*
 * Decides whether an installer version may be applied over the installation recorded in the
 * registry, using a small internal version scale. Registry lookups open the HKLM Installations key
 * and read a named value from the last subkey name it lists. The Location value found that way
 * points to install_conf.bat, whose 'set KEY=value' lines are read on demand. AtsInnerVersion maps
 * version strings to integers 0 to 4 and AtsDisplayVersion maps them back, so
 * PreviousDisplayVersion (one step back) and IsAllowInstallation (a gap of two) both work on those
 * integers. Read failures are caught and turned into empty strings.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace InstallerHelper
{
    public class ATS
    {
        /// <summary>
        /// Steps one place down the internal scale. 'EX6.2.1' maps to 3, so the result is 'EX6.1'.
        /// An unmatched string maps to 1 and gives 'EX5.2.5'. 'EX5.2' maps to 0, and its -1 falls
        /// to the default 'EX6.0'.
        /// </summary>
        public static string PreviousDisplayVersion(string installerVersion)
        {
            return AtsDisplayVersion(AtsInnerVersion(installerVersion) - 1);
        }

        /// <summary>
        /// 多段アップデート判定
        /// </summary>
        /// <param name="installerVersion">アップデートしようとしているATSバージョン</param>
        /// <returns>1: インストール可能。0: エラー</returns>
        public static int IsAllowInstallation(string installerVersion)
        {
            // An empty result means either no recorded installation or a failed registry read;
            // both are treated as 'cannot judge' and allowed.
            string latestATSVersion = GetLatestAtsRegistryValue("InstalledVersion");
            if (string.IsNullOrEmpty(latestATSVersion))
            {
                return 1; // インストール済みのATSが無い場合は判断できないので1
            }
            // A gap of two or more internal steps blocks the install. EX6.2 (3) over EX6.0 (1)
            // gives 2 and returns 0, while EX6.1 (2) over EX6.0 gives 1 and is allowed. A
            // downgrade gives a negative gap, which is also allowed.
            if (AtsInnerVersion(installerVersion) - AtsInnerVersion(latestATSVersion) >= 2)
            {
                return 0; // 2バージョン以上の差があればアップデート不可
            }
            return 1;
        }

        /// <summary>
        /// install_conf.batファイルが存在するかを判定する
        /// </summary>
        /// <returns>1: 存在する。0: 存在しない</returns>
        public static int IsInstallConfExist()
        {
            // Existence is inferred from a non-empty INSTDIR entry, so a file that lacks that line
            // or leaves it empty counts as absent.
            if (!string.IsNullOrEmpty(GetInstallConfContent("INSTDIR")))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// install_conf.batファイルから指定したキーに対する値を取得する
        /// </summary>
        /// <param name="keyName">値を取得したいキー名</param>
        /// <returns>取得期待した値。取得出来なかった場合は、空文字。</returns>
        public static string GetInstallConfContent(string keyName)
        {
            string atsInstallDir = GetAtsInstallDir();
            try
            {
                if (!string.IsNullOrEmpty(atsInstallDir))
                {
                    // Opening the file inside the try means a missing file or directory returns an
                    // empty string instead of throwing.
                    using (StreamReader readFile = new StreamReader(Path.Combine(atsInstallDir, "install_conf.bat")))
                    {
                        // ストリームの読み取りのみ
                        string line;
                        while ((line = readFile.ReadLine()) != null)
                        {
                            // The match is case-sensitive on the exact prefix 'set KEY=', so lines
                            // with other spacing or casing are skipped, and the first matching
                            // line wins.
                            if (line.StartsWith(string.Format("set {0}=", keyName)))
                            {
                                // Everything after the first '=' is kept, so a value that itself
                                // contains '=' stays intact.
                                string ret = line.Substring(line.IndexOf("=") + 1);
                                // A stored RESOURCE_OPTION of 0 is reported as 1; every other key
                                // and value passes through unchanged.
                                if (keyName == "RESOURCE_OPTION" && ret == "0")
                                {
                                    ret = "1";
                                }
                                return ret;
                            }
                        }
                    }
                }
            } catch (Exception)
            {
                return "";
            }
            return "";
        }

        /// <summary>
        /// 保存させているレジストリからTransServerのインストールディレクトリを取得する
        /// </summary>
        /// <returns>取得期待したインストールディレクトリのパス。取得失敗した場合は、空文字。</returns>
        private static string GetAtsInstallDir()
        {
            return GetLatestAtsRegistryValue("Location");
        }

        /// <summary>
        /// 保存させているレジストリから、指定されたキーに対する値を取得する
        /// </summary>
        /// <param name="registryKey">取得対象のレジストリキー名</param>
        /// <returns>取得期待した値。取得出来なかった場合は、空文字。</returns>
        private static string GetLatestAtsRegistryValue(string registryKey)
        {
            string regKey = @"SOFTWARE\Elysium\TransServer\Installations";
            try
            {
                using (RegistryKey installations = Registry.LocalMachine.OpenSubKey(regKey))
                {
                    if (installations != null)
                    {
                        // The last name GetSubKeyNames returns is taken as the current
                        // installation. When there are no subkeys, Last throws and the catch
                        // returns an empty string.
                        string latestVersionKey = installations.GetSubKeyNames().ToList().Last();
                        if (latestVersionKey != null)
                        {
                            // The value is read through a full HKEY_LOCAL_MACHINE path, with '' as
                            // the default for a missing value. A non-string value fails the cast
                            // and also ends in the catch.
                            return (string)Registry.GetValue(
                                string.Format(@"HKEY_LOCAL_MACHINE\{0}\{1}", regKey, latestVersionKey),
                                registryKey, "");
                        }
                    }
                }
            } catch(Exception)
            {
                return "";
            }

            return "";
        }

        // TransServer内部バージョンを返す
        private static int AtsInnerVersion(string installerVersion)
        {
            // Captures the first 'EX<digits>.<digits>' run case-insensitively, so 'ex6.1.3'
            // becomes 'EX6.1' after ToUpper; a patch number is ignored.
            var regex = new Regex(@"(EX\d+\.\d+)", RegexOptions.IgnoreCase);
            var match = regex.Match(installerVersion);
            if (match.Success)
            {
                switch (match.Result("$1").ToUpper())
                {
                    case "EX5.2":
                        return 0;
                    case "EX6.0":
                        return 1;
                    case "EX6.1":
                        return 2;
                    case "EX6.2":
                        return 3;
                    case "EX7.0":
                        return 4;
                    default:
                        break;
                }
            }

            // TransServer 6.0 以上は大きな差がないので、バージョン判定ができない場合は仕方がないのでVer.6.0を返す
            return 1;
        }
        // TransServer内部バージョンから表示用バージョンを返す
        private static string AtsDisplayVersion(int innerVersion)
        {
            // Inverse of AtsInnerVersion, except that 0 maps to 'EX5.2.5' rather than 'EX5.2'. Any
            // out-of-range value, such as -1 or 5, falls back to 'EX6.0'.
            switch (innerVersion)
            {
                case 0:
                    return "EX5.2.5";
                case 1:
                    return "EX6.0";
                case 2:
                    return "EX6.1";
                case 3:
                    return "EX6.2";
                case 4:
                    return "EX7.0";
                default:
                    return "EX6.0";
            }
        }
    }
}
