using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// コントローラが管理するタスクを操作するクラス
	/// </summary>
	public class CCaoTask : CCaoObject
	{
		#region コンストラクタ
		/// <summary>
		/// 名前空間公開のため、internalアクセスレベルになっているコンストラクタ
		/// </summary>
		internal CCaoTask(CaoTask tsk)
		{
			_rawCaoTask = tsk;
			// The variable collection is wrapped at once so Variables is valid until release.
			_variables = new CCaoVariables(tsk.Variables);
		}
		#endregion
		#region プロパティ
        /// <summary>
        /// タスクの属性を返す
        /// </summary>
        /// <ver>0.0.1.0</ver>
        public int Attribute
        {
            get { return _rawCaoTask.Attribute; }
        }

        /// <summary>
        /// タスクが定義されているファイル名称を返す
        /// </summary>
        /// <ver>0.0.1.0</ver>
        public string FileName
        {
            get 
            {
                return _rawCaoTask.FileName;
            }
        }

        /// <summary>
        /// タスクの説明文を返す
        /// </summary>
        /// <ver>0.0.1.0</ver>
        public string Help {
            get { return _rawCaoTask.Help; }
        }

        /// <summary>
        /// 該当タスクのインデックスを返す
        /// </summary>
        /// <ver>0.0.1.0</ver>
        public override int Index {
            get { return _rawCaoTask.Index; }
        }

        /// <summary>
		/// タスクの名前を返す。
		/// 互換性を保つために残しているが、Fileの場合は".../.../file.txt"
		/// なのに対し、他の場合は単に"variable"のみ返す不統一な場合（不具合#1208）あり。
		/// NameではなくPathプロパティアクセスで対応すること
        /// </summary>
        /// <ver>0.0.1.0</ver>
        public override string Name {
            get { return _rawCaoTask.Name; }
        }

        /// <summary>
        /// プログラマが自由に使用できる変数のコンテナまたはポインタを取得または設定する
        /// </summary>
        public object Tag
        {
            get { return _rawCaoTask.Tag; }
            set { _rawCaoTask.Tag = value; }
        }

        /// <summary>
        /// 指定したオプションでタスクが保持する変数の名称リストを返す
        /// オプションの詳しい説明は、CCaoTask.Variables等を参照
        /// </summary>
        /// <ver>0.0.1.0</ver>
        /// <param name="bstrOption">各オブジェクト種別に依存するオプション</param>
        public string[] GetVariableNames(string bstrOption)
        {
            return (string[])_rawCaoTask.get_VariableNames(bstrOption);
        }

        /// <summary>
        /// 変数コレクションを返す
        /// </summary>
        public CCaoVariables Variables {
            get { return _variables; }
        }
		/// <summary>
		/// ORiN2が割り当てた識別子を読み出し
		/// </summary>
		public object ID
		{
			get { return _rawCaoTask.ID; }
			set { _rawCaoTask.ID = value; }
		}
        #endregion

        #region 関数
        /// <summary>
        /// 目的の変数を作成し、コレクションへ追加
        /// </summary>
        /// <ver>0.0.1.0</ver>
        /// <param name="strName">変数名</param>
        /// <param name="strOption">各実装に依存するオプション</param>
        public CCaoVariable AddVariable(string strName, string strOption)
        {
            return _variables.Add(strName, strOption);
        }

		/// <summary>
		/// タスクを削除する
		/// </summary>
		public void Delete(string strOption)
		{
			// COM-side delete; the wrapper stays in its parent collection until removed through
			// CCaoTasks.Remove.
			_rawCaoTask.Delete(strOption);
		}

		/// <summary>
		/// 指定したコマンドを実行する機能
		/// </summary>
		/// <param name="strCommandName">コマンド名称。</param>
		/// <param name="objParam">コマンド引数</param>
		/// <returns>各コマンドに依存。</returns>
		public object Execute(string strCommandName, object objParam)
		{
			return _rawCaoTask.Execute(strCommandName, objParam);
		}

        /// <summary>
        /// 指定したモードでタスクを開始する
        /// </summary>
        /// <ver>0.0.1.0</ver>
        public void Start(int lMode, string strOption)
        {
            // Mode and option go to COM unchecked.
            _rawCaoTask.Start(lMode, strOption);
        }

		/// <summary>
		/// 指定したモードでタスクを停止する
		/// </summary>
		/// <param name="lMode">停止モード</param>
		/// <param name="strOption">各実装に依存するオプション</param>
		public void Stop(int lMode, string strOption)
		{
			// Stop mode and option are passed through as given.
			_rawCaoTask.Stop(lMode, strOption);
		}
		#endregion

		#region Protectedメソッド
		/// <summary>
		/// Disposeを行うが、マネージオブジェクトはRelease、アンマネージはそのまま
		/// </summary>
		protected override void ReleaseManagedObjects()
		{
			// Task variables are released before the task's own COM reference.
			if (_variables != null)
			{
				_variables.Release();
			}
			_variables = null;
		}
		
		/// <summary>
		/// Disposeを行うが、アンマネージはRelease、マネージはそのまま
		/// C#にGCされた時に解放する（解放直前にDispose処理呼ばれる）
		/// </summary>
		protected override void ReleaseUnmanagedObjects()
		{
            if (_rawCaoTask != null)
            {
                // Runs on the finalizer path too; only this field is touched.
                MarshalUtil.ReleaseComObject(_rawCaoTask);
            }
            _rawCaoTask = null;
		}
		#endregion

		#region Privateメンバ変数
		private CaoTask _rawCaoTask;
		private CCaoVariables _variables;
		#endregion
	}
}
