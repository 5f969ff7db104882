namespace InstallerHelper
{
	/// <summary>
	/// レジストリに登録されている製品バージョン
	/// </summary>
	public class ProductVersion
	{
		private readonly string _version;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="version">レジストリのProductVersionの値。nullの場合は空文字として扱う</param>
		public ProductVersion(string version)
		{
			_version = version ?? "";
		}

		/// <summary>
		/// レジストリのProductVersionの値を返す
		/// </summary>
		/// <returns>バージョン文字列</returns>
		public override string ToString()
		{
			return _version;
		}
	}
}
