/*
 * Static settings made by Initialize decide which HKLM key FindAdtInstallation opens. That key is
 * SOFTWARE\Company[\Series]\Application, with \Version appended only when a non-default
 * application name and a non-empty version were given. FindAdtInstallation copies the key's values
 * into a new instance through CreateAdtInstallation. CreateAdtInstallation then resolves
 * IsAsfalisFeatureEnabled from a per-product Flags key, preferring HKCU over HKLM. The static
 * state is shared by all callers. Without Initialize, Company is null and the key becomes
 * 'SOFTWARE\\' plus the application name.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace InstallerHelper
{
    public class AdtInstallation
    {
        /// <summary>
        /// SeriesDisplayDefault is the label a caller may pass. Initialize swaps it for
        /// SeriesPathDefault, the form used in the registry path.
        /// </summary>
        public static readonly string ApplicationDefault = "SmartLauncher";
        public static readonly string SeriesPathDefault = "3DxSUITE";
        public static readonly string SeriesDisplayDefault = "3D-SUITE";

        // デフォルト以外のプロダクト情報を変更させる場合にtrue
        private static bool _modifyProductInfo = false;
        public static bool IsModifiedProductInfo
        {
            get
            {
                return _modifyProductInfo;
            }
        }
        public static string Company { get; private set; }
        public static string Series { get; private set; }
        private static string SeriesKey
        {
            get
            {
                // A null or empty Series adds no path segment. Otherwise it gets a leading
                // backslash, so Company + SeriesKey reads 'Company\Series'.
                return !string.IsNullOrEmpty(Series) ? "\\" + Series : string.Empty;
            }
        }
        private static string CompanyAndSeriesKey
        {
            get
            {
                return Company + SeriesKey;
            }
        }
        public static string Application { get; private set; } = ApplicationDefault;
        private static string TargetSoftwareKeyWithoutVersion
        {
            get
            {
                return @"SOFTWARE\" + CompanyAndSeriesKey + @"\" + Application;
            }
        }
        private static string TargetSoftwareKey
        {
            get
            {
                // The version subkey is used only for non-default applications.
                // Initialize("C","S","Other","2") yields SOFTWARE\C\S\Other\2, but
                // Initialize("C","S","","2") yields SOFTWARE\C\S\SmartLauncher.
                return !string.IsNullOrEmpty(Version) && _modifyProductInfo
                    ? TargetSoftwareKeyWithoutVersion + @"\" + Version
                    : TargetSoftwareKeyWithoutVersion;
            }
        }
        public static string Version { get; private set; }
        public string ApplicationUsers { get; set; }
        public string ProductMode { get; set; }
        public string Location { get; set; }
        public string ProductName { get; set; }
        public ProductVersion ProductVersion { get; set; }
        public string ProgramMenuDirectoryName { get; set; }
        public string RootMenuName { get; set; }
        public bool IsAsfalisFeatureEnabled { get; set; }
        public string AsfalisProcExePath {
            get
            {
                // Path.Combine throws when Location is null, so this property needs a key that had
                // a Location value.
                return Path.Combine(Location, @"bin\AsfalisProc.exe");
            }
        }

        // 初期化処理
        public static void Initialize(string company, string series, string application = "", string version = "")
        {
            Company = company;
            // When series is empty and company is also empty, Series keeps whatever an earlier
            // Initialize set. Only a non-empty company clears it to empty.
            if (string.IsNullOrEmpty(series))
            {
                if (!string.IsNullOrEmpty(company))
                {
                    Series = string.Empty;
                }
            }
            else
            {
                Series = series == SeriesDisplayDefault ? SeriesPathDefault : series;
            }
            Application = string.IsNullOrEmpty(application) ? ApplicationDefault : application;
            Version = version;
            // Passing the default application name explicitly counts the same as passing none, so
            // the version subkey stays off.
            _modifyProductInfo = (!string.IsNullOrEmpty(application)) && (application != ApplicationDefault);
        }
        
        // レジストリから情報を取得
        private static AdtInstallation CreateAdtInstallation(RegistryKey adt)
        {
            // Missing or non-string values become null through 'as string'. ProductVersion is
            // constructed even when its value is null.
            AdtInstallation installation = new AdtInstallation
            {
                ApplicationUsers = adt.GetValue("ApplicationUsers") as string,
                Location = adt.GetValue("Location") as string,
                ProductVersion = new ProductVersion(adt.GetValue("ProductVersion") as string),
                ProductMode = adt.GetValue("ProductMode") as string,
                ProductName = adt.GetValue("ProductName") as string,
                ProgramMenuDirectoryName = adt.GetValue("ProgramMenuDirectoryName") as string,
                RootMenuName = adt.GetValue("RootMenuName") as string,
            };
            bool isDetected = false;
            // HKCU is checked first, so a per-user UseAsfalisFeature setting overrides the
            // machine-wide one. Only the exact string '1' enables the feature.
            RegistryKey detailFlag = Registry.CurrentUser.OpenSubKey(string.Format(@"SOFTWARE\Elysium\{0}\Flags", installation.ProductName));
            if (detailFlag != null)
            {
                string useAsfalisFeature = detailFlag.GetValue("UseAsfalisFeature") as string;
                detailFlag.Close();
                if (useAsfalisFeature != null)
                {
                    installation.IsAsfalisFeatureEnabled = "1" == useAsfalisFeature;
                    isDetected = true;
                }
            }
            // HKLM is consulted only when HKCU has no Flags key or no UseAsfalisFeature string. If
            // neither hive has the value, the flag keeps its default of false.
            if (!isDetected)
            {
                RegistryKey detailFlagLM = Registry.LocalMachine.OpenSubKey(string.Format(@"SOFTWARE\Elysium\{0}\Flags", installation.ProductName));
                if (detailFlagLM != null)
                {
                    string useAsfalisFeature = detailFlagLM.GetValue("UseAsfalisFeature") as string;
                    detailFlagLM.Close();
                    if (useAsfalisFeature != null)
                    {
                        installation.IsAsfalisFeatureEnabled = "1" == useAsfalisFeature;
                    }
                }
            }
            return installation;
        }

        // インストール場所の取得
        public static AdtInstallation FindAdtInstallation()
        {
            RegistryKey adt = Registry.LocalMachine.OpenSubKey(TargetSoftwareKey);
            if (adt != null)
            {
                // The using block closes the key once CreateAdtInstallation has copied its values
                // into the new instance.
                using (adt)
                {
                    return CreateAdtInstallation(adt);
                }
            }
            return null;
        }
    }
}
