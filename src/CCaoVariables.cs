/*
 * Collection of variable wrappers over a raw CaoVariables COM collection. Add creates the variable
 * in the raw collection, wraps it, and lists the wrapper. File, robot and task wrappers each build
 * one of these from their raw Variables property and route AddVariable through it.
 */
using System.Collections.Generic;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// 変数コレクションクラス
	/// </summary>
	public class CCaoVariables : CCaoCollection<CCaoVariable>
	{
		#region コンストラクタ
		internal CCaoVariables(CaoVariables vars)
		{
			_rawCaoVariables = vars;
		}
		#endregion

		#region internal関数
		/// <summary>
		/// Internal access to the raw collection, which is null after release.
		/// </summary>
		internal CaoVariables RawCaoVariables
		{
			get
			{
				return _rawCaoVariables;
			}
		}
		#endregion

		#region 公開メソッド
		/// <summary>
		/// 目的の変数を作成し、コレクションへ追加
		/// </summary>
		/// <param name="strName">変数名</param>
		/// <param name="strOption">各実装に依存するオプション</param>
		/// <returns></returns>
		public CCaoVariable Add(string strName, string strOption)
		{
			// If the raw add fails, nothing is wrapped or listed.
			CaoVariable caoVariable = _rawCaoVariables.Add(strName, strOption);
			CCaoVariable ccaoVariable = new CCaoVariable(caoVariable); 
			Add(ccaoVariable);
			return ccaoVariable;
		}
		#endregion

		#region Protectedメソッド
		/// <summary>
		/// Disposeを行うが、アンマネージはRelease、マネージはそのまま
		/// C#にGCされた時に解放する（Dispose処理）:
		/// 継承先のデストラクタで必ず呼ばれる
		/// </summary>
		protected override void ReleaseUnmanagedObjects()
        {
            if (_rawCaoVariables != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoVariables);
            }
            _rawCaoVariables = null;
		}

		/// <summary>
		/// Reached from the base Remove only after the wrapper was found, taken out of the list and
		/// released.
		/// </summary>
		protected override void RemoveRawObject(string name)
		{
			_rawCaoVariables.Remove(name);
		}
		/// <summary>
		/// Called after every listed wrapper has been released and the managed list emptied.
		/// </summary>
		protected override void ClearRawObject()
		{
			_rawCaoVariables.Clear();
		}
		#endregion

		#region Privateメンバ変数
		private CaoVariables _rawCaoVariables;
		#endregion
	}
}
