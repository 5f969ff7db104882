#pragma warning disable 1591

namespace IWshRuntimeLibrary
{
	/// <summary>
	/// Hand-written COM import of the Windows Script Host shell interface; only the members called
	/// are declared, and the Guid must match the registered interface or the cast fails. Both
	/// interfaces are called through IDispatch by DispId, so the members left out shift nothing.
	/// </summary>
	[System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	public interface IWshShell
	{
		/// <summary>
		/// Returns IDispatch rather than IWshShortcut, so callers must cast the result to
		/// IWshShortcut before setting its properties.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
		[System.Runtime.InteropServices.DispId(1002)]
		object CreateShortcut([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PathLink);
	}

	/// <summary>
	/// DispId 0 makes FullName the default member, matching the COM default property.
	/// </summary>
	[System.Reflection.DefaultMember("FullName")]
	[System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	public interface IWshShortcut
	{
		[System.Runtime.InteropServices.DispId(0)]
		string FullName
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.InteropServices.DispId(0)]
			get;
		}

		[System.Runtime.InteropServices.DispId(1000)]
		string Arguments
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.InteropServices.DispId(1000)]
			get;
			[param: System.Runtime.InteropServices.In]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.InteropServices.DispId(1000)]
			set;
		}

		[System.Runtime.InteropServices.DispId(1005)]
		string TargetPath
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.InteropServices.DispId(1005)]
			get;
			[param: System.Runtime.InteropServices.In]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.InteropServices.DispId(1005)]
			set;
		}

		/// <summary>
		/// Nothing is written to disk until Save is called; setting TargetPath and Arguments alone
		/// creates no file.
		/// </summary>
		[System.Runtime.InteropServices.DispId(2001)]
		void Save();
	}
}
