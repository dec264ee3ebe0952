using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// コントローラに対するコマンド
	/// </summary>
	public class CCaoCommand : CCaoObject
	{
		#region コンストラクタ
		internal CCaoCommand(CaoCommand cmd)
		{
			// The command has no child collections; only this reference is owned.
			_rawCaoCommand = cmd;
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// コマンドの属性を返す
		/// </summary>
		public int Attribute
		{
			get { return _rawCaoCommand.Attribute; }
		}

		/// <summary>
		/// コマンドの説明文を返す
		/// </summary>
		public string Help {
			get { return _rawCaoCommand.Help; }
		}

		/// <summary>
		/// コマンドが属するコレクション上のインデックスを返す
		/// </summary>
		public override int Index {
			get { return _rawCaoCommand.Index; }
		}

		/// <summary>
		/// コマンドの名前を返す。
		/// 互換性を保つために残しているが、Fileの場合は".../.../file.txt"
		/// なのに対し、他の場合は単に"variable"のみ返す不統一な場合（不具合#1208）あり。
		/// NameではなくPathプロパティアクセスで対応すること
		/// </summary>
		public override string Name {
			get { return _rawCaoCommand.Name; }
		}

		/// <summary>
		/// コマンドの入力変数を取得または設定する
		/// </summary>
		public object Parameters
		{
			get { return _rawCaoCommand.Parameters; }
			set { _rawCaoCommand.Parameters = value; }
		}

		/// <summary>
		/// コマンドの出力変数を返す
		/// </summary>
		public object Result
		{
			get { return _rawCaoCommand.Result; }
		}

		/// <summary>
		/// コマンドの状態を返す
		/// </summary>
		public int State
		{
			get { return _rawCaoCommand.State; }
		}

		/// <summary>
		/// プログラマが自由に使用できる変数のコンテナまたはポインタを取得または設定する
		/// </summary>
		public object Tag
		{
			get { return _rawCaoCommand.Tag; }
			set { _rawCaoCommand.Tag = value; }
		}

		/// <summary>
		/// タイムアウト時間を取得
		/// </summary>
		public int Timeout
		{
			// Read-only here; the value comes from COM.
			get { return _rawCaoCommand.Timeout; }
		}
		
		/// <summary>
		/// ORiN2が割り当てた識別子を読み出し
		/// </summary>
		public object ID
		{
			get { return _rawCaoCommand.ID; }
			set { _rawCaoCommand.ID = value; }
		}
		#endregion

		#region 関数
		/// <summary>
		/// コマンドの実行をキャンセルする
		/// </summary>
		public void Cancel()
		{
			// Forwards to COM; the wrapper does not track command state itself, so State must be
			// read again.
			_rawCaoCommand.Cancel();
		}

		/// <summary>
		/// コマンドを実行する
		/// </summary>
		/// <param name="lMode">実行モード</param>
		public void Execute(int lMode)
		{
			// lMode goes to COM unchecked.
			_rawCaoCommand.Execute(lMode);
		}
		#endregion

		#region Protectedメソッド
		/// <summary>
		/// Disposeを行うが、マネージオブジェクトはRelease、アンマネージはそのまま
		/// </summary>
		protected override void ReleaseManagedObjects()
		{
            //NOP
		}
		
		/// <summary>
		/// Disposeを行うが、アンマネージはRelease、マネージはそのまま
		/// C#にGCされた時に解放する（解放直前にDispose処理呼ばれる）
		/// </summary>
		protected override void ReleaseUnmanagedObjects()
		{
            // Only the raw command reference is released; the command owns no managed children.
            if (_rawCaoCommand != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoCommand);
            }
            _rawCaoCommand = null;
		}
		#endregion

		#region Privateメンバ変数
		private CaoCommand _rawCaoCommand;
		#endregion
	}
}
