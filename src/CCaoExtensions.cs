/*
 * Collection of extension wrappers backed by a raw CaoExtensions COM collection. Add creates the
 * raw extension there, wraps it, and keeps the wrapper in the base list. The remove and clear
 * hooks copy base-class removals onto the raw collection, which is released last.
 */
using System.Collections.Generic;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// Universalの存在しない機能を作成したエクステンションのコレクションクラス
	/// </summary>
	public class CCaoExtensions : CCaoCollection<CCaoExtension>
	{
		#region Privateメンバ変数
		private CaoExtensions _rawCaoExtensions;
		#endregion

		#region コンストラクタ
		internal CCaoExtensions(CaoExtensions exts)
		{
			_rawCaoExtensions = exts;
		}
		#endregion

		#region 公開メソッド
		/// <summary>
		/// 目的のエクステンションを作成し、コレクションへ追加
		/// </summary>
		/// <param name="strName">エクステンションの名前</param>
		/// <param name="strOption">各実装に依存するオプション</param>
		/// <returns></returns>
		public CCaoExtension Add(string strName, string strOption)
		{
			// The raw add runs first, so if it throws, no wrapper is created or listed.
			CaoExtension caoExt = _rawCaoExtensions.Add(strName, strOption);
			CCaoExtension ccaoExt = new CCaoExtension(caoExt);
			Add(ccaoExt);
			return ccaoExt;
		}
		#endregion

		#region Protectedメンバ関数
		/// <summary>
		/// Disposeを行うが、アンマネージはRelease、マネージはそのまま
		/// C#にGCされた時に解放する（Dispose処理）:
		/// 継承先のデストラクタで必ず呼ばれる
		/// </summary>
		protected override void ReleaseUnmanagedObjects()
        {
            if (_rawCaoExtensions != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoExtensions);
            }
            _rawCaoExtensions = null;
		}

		/// <summary>
		/// Called by the base Remove after the wrapper is released, using the name read before that
		/// release.
		/// </summary>
		protected override void RemoveRawObject(string name)
		{
			_rawCaoExtensions.Remove(name);
		}
		protected override void ClearRawObject()
		{
			_rawCaoExtensions.Clear();
		}
		#endregion
	}
}
