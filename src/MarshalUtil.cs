using System.Runtime.InteropServices;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// COMオブジェクトの解放を行うユーティリティ クラス
	/// </summary>
	public static class MarshalUtil
	{
		/// <summary>
		/// COMオブジェクトの参照カウントを減らす
		/// </summary>
		/// <param name="obj">解放するCOMオブジェクト</param>
		/// <returns>解放後の参照カウント</returns>
		public static int ReleaseComObject(object obj)
		{
			// An object that is not a COM object holds no count to release.
			if (!Marshal.IsComObject(obj))
			{
				return 0;
			}
			// The runtime callable wrapper's count goes down by one; zero means this process no
			// longer holds the COM object.
			return Marshal.ReleaseComObject(obj);
		}
	}
}
