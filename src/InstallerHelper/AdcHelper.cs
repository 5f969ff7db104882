/*
 * Finds the controller installation recorded under HKLM, trying the native key first and the
 * Wow6432Node key second. It wraps that key's Location value in an AdcInstallation. The
 * constructor then reads config\DesktopController.ini below that folder and fills
 * ScenarioDirectory from its ScenarioFolder line. A missing key or an empty Location gives null. A
 * missing ini file or a missing ScenarioFolder line leaves ScenarioDirectory null.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace InstallerHelper
{
    /// <summary>
    /// ADCインストール処理を補助するヘルパクラス
    /// </summary>
    public class AdcHelper
    {
        /// <summary>
        /// ADC情報の取得 
        /// </summary>
        /// <returns>ADC情報</returns>
        public static AdcInstallation GetInstallation()
        {
            RegistryKey adc = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Elysium\ASFALIS_Controller");
            if (adc == null)
            {
                adc = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Elysium\ASFALIS_Controller");
                if (adc == null)
                {
                    return null;
                }
            }
            
            var location = adc.GetValue("Location") as string;
            // The key is closed before the Location check, so neither the null return nor the
            // normal return leaves it open.
            adc.Close();
            if (string.IsNullOrEmpty(location)) return null;

            return new AdcInstallation(location);
        }

        /// <summary>
        /// ADCインストールの情報
        /// </summary>
        public class AdcInstallation
        {
            /// <summary>
            /// インストール場所
            /// </summary>
            public string InstallDir { get; private set; }

            /// <summary>
            /// シナリオ出力ディレクトリ
            /// </summary>
            public string ScenarioDirectory { get; private set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="location">ADCインストール場所</param>
            public AdcInstallation(string location)
            {
                InstallDir = location;
                var iniFile = Path.Combine(InstallDir, @"config\DesktopController.ini");
                if (File.Exists(iniFile))
                {
                    var lines = File.ReadAllLines(iniFile);
                    foreach (var line in lines)
                    {
                        if (line.StartsWith("ScenarioFolder="))
                        {
                            // Splitting on every '=' keeps only the text between the first and
                            // second '='. 'ScenarioFolder=C:\a=b' yields 'C:\a', and a bare
                            // 'ScenarioFolder=' yields an empty string.
                            var values = line.Split('=');
                            if (values.Length <= 1)
                            {
                                return;
                            }
                            ScenarioDirectory = values[1];
                            // Only the first ScenarioFolder line is used; later ones are ignored.
                            break;
                        }
                    }
                }
            }
        }
    }
}
