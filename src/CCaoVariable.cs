/*
 * Wraps one CaoVariable COM object. Each property reads or writes through to it on every access
 * and caches nothing. Release frees only the raw variable, since this wrapper owns no child
 * collections.
 */
using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// コントローラが管理する変数を操作するクラス
	/// </summary>
	public class CCaoVariable : CCaoObject
	{

		#region コンストラクタ
		/// <summary>
		/// 名前空間公開のため、internalアクセスレベルになっているコンストラクタ
		/// </summary>
		internal CCaoVariable(CaoVariable var)
		{
			_rawCaoVariable = var;
		}
		#endregion
		#region プロパティ
		/// <summary>
		/// 変数の値を取得または設定する
		/// </summary>
		public object Value
		{
			get { return _rawCaoVariable.Value; }
			set { _rawCaoVariable.Value = value; }
		}

		/// <summary>
		/// 変数の属性を返す
		/// </summary>
		public int Attribute
		{
			get { return _rawCaoVariable.Attribute; }
		}

		/// <summary>
		/// 変数の更新時刻を返す
		/// </summary>
		public DateTime DateTime
		{
			// This is an unboxing cast, so a raw value that is not a boxed DateTime throws instead
			// of being converted.
			get { return (DateTime)_rawCaoVariable.DateTime; }
		}

		/// <summary>
		/// 変数の説明文を返す
		/// </summary>
		public string Help
		{
			get { return _rawCaoVariable.Help; }
		}

		/// <summary>
		/// 変数のインデックスを返す
		/// </summary>
		public override int Index
		{
			// The base collection's int indexer matches on this value, not on the wrapper's
			// position in its list.
			get { return _rawCaoVariable.Index; }
		}

		/// <summary>
		/// 変数の名前を返す。
		/// 互換性を保つために残しているが、Fileの場合は".../.../file.txt"
		/// なのに対し、他の場合は単に"variable"のみ返す不統一な場合（不具合#1208）あり。
		/// NameではなくPathプロパティアクセスで対応すること
		/// </summary>
		public override string Name
		{
			// The base string indexer and Remove(string) compare this with == and take the first
			// match, so with duplicate names only the earliest wrapper is found.
			get { return _rawCaoVariable.Name; }
		}

		/// <summary>
		/// プログラマが自由に使用できる変数のコンテナまたはポインタを取得または設定する
		/// </summary>
		public object Tag
		{
			get { return _rawCaoVariable.Tag; }
			set { _rawCaoVariable.Tag = value; }
		}

		/// <summary>
		/// ORiN2が割り当てた識別子を読み出し
		/// </summary>
		public object ID
		{
			get { return _rawCaoVariable.ID; }
			set { _rawCaoVariable.ID = value; }
		}

        /// <summary>
        /// 値を取得した時刻のマイクロ秒
        /// </summary>
        public int Microsecond
        {
            get { return _rawCaoVariable.Microsecond; }
        }
		#endregion

		#region Protectedメソッド
		/// <summary>
		/// Disposeを行うが、マネージオブジェクトはRelease、アンマネージはそのまま
		/// </summary>
		protected override void ReleaseManagedObjects()
		{
            //何もなし
		}

		/// <summary>
		/// Disposeを行うが、アンマネージはRelease、マネージはそのまま
		/// C#にGCされた時に解放する（解放直前にDispose処理呼ばれる）
		/// </summary>
		protected override void ReleaseUnmanagedObjects()
		{
            // Once this has run the field is null, and any further property access throws
            // NullReferenceException.
            if (_rawCaoVariable != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoVariable);
            }
            _rawCaoVariable = null;
		}
		#endregion

		#region Privateメンバ変数
		private CaoVariable _rawCaoVariable;
		#endregion
	}
}
