using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// コントローラが管理するファイルを操作するクラス
	/// </summary>
	public class CCaoFile : CCaoObject
	{
		#region コンストラクタ
		/// <summary>
		/// 名前空間公開のため、internalアクセスレベルになっているコンストラクタ
		/// </summary>
		internal CCaoFile(CaoFile file)
		{
			// Child collections are wrapped at construction, so Files and Variables are non-null
			// until release.
			_rawCaoFile = file;
			_variables = new CCaoVariables(file.Variables);
			_files = new CCaoFiles(file.Files);
		}
		#endregion
		#region プロパティ
		/// <summary>
		/// ファイルの内容を取得または設定する
        /// コントローラの実装によってはファイルとして機能しないもの
        /// もあり得ることに注意
		/// </summary>
		public object Value
		{
			get { return _rawCaoFile.Value; }
			set { _rawCaoFile.Value = value; }
		}

		/// <summary>
		/// ファイルの属性を返す
		/// </summary>
		public int Attribute
		{
			get { return _rawCaoFile.Attribute; }
		}

		/// <summary>
		/// ファイルの作成日時を返す
		/// </summary>
		public DateTime DateCreated
		{
			// Unboxing throws if COM returns null or another type; the same holds for the other
			// date properties.
			get { return (DateTime)_rawCaoFile.DateCreated; }
		}

		/// <summary>
		/// ファイルの最終アクセス日時を返す
		/// </summary>
		public DateTime DateLastAccessed
		{
			get { return (DateTime)_rawCaoFile.DateLastAccessed; }
		}

		/// <summary>
		/// ファイルの最終修正日時を返す
		/// </summary>
		public DateTime DateLastModified
		{
			get { return (DateTime)_rawCaoFile.DateLastModified; }
		}

		/// <summary>
		/// 指定したオプションでGetしたファイル名称のリストを返す
		/// オプションの詳しい説明は、CCaoFile.Files等を参照
		/// </summary>
		/// <param name="bstrOption">各オブジェクト種別に依存するオプション</param>
		/// <returns></returns>
		public string[] GetFileNames(string bstrOption)
		{
			// The cast assumes a string array; a different array type throws.
			return (string[])_rawCaoFile.get_FileNames(bstrOption);
		}
        
		/// <summary>
		/// サブ ファイルのコレクションを返す
		/// </summary>
		public CCaoFiles Files {
			get { return _files; }
		}

		/// <summary>
		/// ファイルの説明文を返す
		/// </summary>
		public string Help {
			get { return _rawCaoFile.Help; }
		}

		/// <summary>
		/// ファイルのインデックスを返す
		/// </summary>
		public override int Index {
			get { return _rawCaoFile.Index; }
		}

		/// <summary>
		/// ファイルの名前を返す。
		/// 互換性を保つために残しているが、Fileの場合は".../.../file.txt"
		/// なのに対し、他の場合は単に"variable"のみ返す不統一な場合（不具合#1208）あり。
		/// NameではなくPathプロパティアクセスで対応すること
		/// </summary>
		public override string Name {
			get { return _rawCaoFile.Name; }
		}

		/// <summary>
		/// ファイルのパスを返す（Name→Pathへ変換が推奨される）
		/// </summary>
		public string Path {
			get { return _rawCaoFile.Path; }
		}

		/// <summary>
		/// ファイルのサイズを返す
		/// </summary>
		public int Size {
			// 32-bit size as reported by COM.
			get { return _rawCaoFile.Size; }
		}

		/// <summary>
		/// プログラマが自由に使用できる変数のコンテナまたはポインタを取得または設定する
		/// </summary>
		public object Tag
		{
			get { return _rawCaoFile.Tag; }
			set { _rawCaoFile.Tag = value; }
		}

		/// <summary>
		/// ファイルタイプを返す
		/// </summary>
		public string Type {
			get { return _rawCaoFile.Type; }
		}

		/// <summary>
		/// 指定したオプションでファイル内に登録しているサブグループ変数名のリストを返す
		/// オプションの詳しい説明は、CCaoFile.Variables等を参照
		/// </summary>
		/// <param name="bstrOption">各オブジェクト種別に依存するオプション</param>
		/// <returns></returns>
		public string[] GetVariableNames(string bstrOption)
		{
			return (string[])_rawCaoFile.get_VariableNames(bstrOption);
		}

        /// <summary>
        /// サブ グループ変数のコレクションを返す
        /// </summary>
        public CCaoVariables Variables {
            get { return _variables; }
		}
		
		/// <summary>
		/// ORiN2が割り当てた識別子を読み出し
		/// </summary>
		public object ID
		{
			get { return _rawCaoFile.ID; }
			set { _rawCaoFile.ID = value; }
		}
		#endregion

		#region 関数
		/// <summary>
		/// 目的のファイルを作成し、コレクションへ追加
		/// </summary>
		/// <param name="strName">ファイル名</param>
		/// <param name="strOption">各実装に依存するオプション</param>
		/// <returns></returns>
		public CCaoFile AddFile(string strName, string strOption)
		{
			// Adds to this file's own sub-file collection, not to a controller-level one.
			return _files.Add(strName, strOption);
		}

		/// <summary>
		/// 目的の変数を作成し、ファイルのコレクションに追加
		/// </summary>
		/// <param name="strName">変数名</param>
		/// <param name="strOption">各実装に依存するオプション</param>
		/// <returns></returns>
		public CCaoVariable AddVariable(string strName, string strOption)
		{
			return _variables.Add(strName, strOption);
		}

		public void Copy(string strName, string strOption)
		{
			_rawCaoFile.Copy(strName, strOption);
		}

		public void Delete(string strOption)
		{
			// Deletes on the COM side only; this wrapper stays in its parent collection and still
			// holds its reference.
			_rawCaoFile.Delete(strOption);
		}

		/// <summary>
		/// 指定したコマンドを実行する機能
		/// </summary>
		/// <param name="strCommandName">コマンド名称。</param>
		/// <param name="objParam">コマンド引数</param>
		/// <returns>各コマンドに依存。</returns>
		public object Execute(string strCommandName, object objParam)
		{
			return _rawCaoFile.Execute(strCommandName, objParam);
		}

		public void Move(string strName, string strOption)
		{
			// The wrapper stays in place after the move; Name and Path are read fresh from COM.
			_rawCaoFile.Move(strName, strOption);
		}

		public string Run(string strOption)
		{
			return _rawCaoFile.Run(strOption);
		}
		#endregion
		#region Protectedメソッド
		/// <summary>
		/// Disposeを行うが、マネージはRelease、アンマネージはそのまま
		/// </summary>
		protected override void ReleaseManagedObjects()
		{
			// Both child collections are released before the file's own COM reference.
			if (_variables != null)
			{
				_variables.Release();
			}
			_variables = null;
			if (_files != null)
			{
				_files.Release();
			}
			_files = null;
		}

		/// <summary>
		///  Disposeを行うが、アンマネージはRelease、マネージはそのまま
		/// C#にGCされた時に解放する（解放直前にDispose処理呼ばれる）
		/// </summary>
		protected override void ReleaseUnmanagedObjects()
		{
            if (_rawCaoFile != null)
            {
                // Runs from the finalizer as well; only the raw file reference is touched.
                MarshalUtil.ReleaseComObject(_rawCaoFile);
            }
            _rawCaoFile = null;
		}
		#endregion

		#region Privateメンバ変数
		private CaoFile _rawCaoFile;
		private CCaoFiles _files;
		private CCaoVariables _variables;
		#endregion
	}
}
