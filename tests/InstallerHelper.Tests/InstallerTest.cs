using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The tests share the registry and the static state of AdtInstallation.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InstallerHelper.Tests
{
	/// <summary>
	/// A temp folder and the registry keys that a test makes, removed after it.
	/// </summary>
	public abstract class InstallerTest : IDisposable
	{
		protected readonly string TempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private readonly List<Tuple<RegistryKey, string>> _topKeys = new List<Tuple<RegistryKey, string>>();

		protected void SetValue(string key, string name, string value, RegistryKey hive = null)
		{
			hive = hive ?? Registry.LocalMachine;
			// "SOFTWARE\Vendor" is removed whole after the test.
			_topKeys.Add(Tuple.Create(hive, string.Join(@"\", key.Split('\\').Take(2))));
			using (RegistryKey created = hive.CreateSubKey(key))
			{
				created.SetValue(name, value);
			}
		}

		protected string WriteFile(string relativePath, params string[] lines)
		{
			string path = Path.Combine(TempDir, relativePath);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllLines(path, lines);
			return path;
		}

		public void Dispose()
		{
			foreach (Tuple<RegistryKey, string> key in _topKeys)
			{
				key.Item1.DeleteSubKeyTree(key.Item2, false);
			}
			if (Directory.Exists(TempDir))
			{
				Directory.Delete(TempDir, true);
			}
		}
	}
}
