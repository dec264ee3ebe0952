/*
 * Designer-visible component that creates the CAO engine COM object on first use. Each public
 * member calls Initialize first, which builds the raw engine and its status and workspace wrappers
 * once. Disposal goes through the Component override. It releases the wrappers only when disposing
 * is true, releases the raw engine on both paths, and is guarded by _disposed so a repeated
 * Dispose releases nothing twice.
 */
using System.ComponentModel;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// CAOエンジンを初期化するクラス
	/// コンストラクタで初期化しているのではなく、必要なときにInitialize()を呼び出して初期化している。
	/// 無駄にセットアップコストがかかるのを防ぐため
	/// </summary>
	[DesignTimeVisible(true)]
	public sealed class CCaoEngine : Component
	{
		#region コンストラクタ
		public CCaoEngine()
		{
		}
		#endregion
		#region Privateメンバ変数
        /// <summary>
        /// Guards only this class's release steps; base.Dispose still runs on every call.
        /// </summary>
        private bool _disposed;
		private bool _initialized;
		private CaoEngine _rawCaoEngine;
		private CCaoEngineStatus _engineStatus;
		private CCaoWorkspaces _workspaces;
		#endregion
		#region Privateメンバ関数
		private void Initialize()
		{
			// After the first success this returns at once, so every access hands out the same
			// wrappers.
			if (_initialized)
			{
				return;
			}
            this._rawCaoEngine = new CaoEngine();
            this._engineStatus = new CCaoEngineStatus(this._rawCaoEngine.EngineStatus);
            this._workspaces = new CCaoWorkspaces(this._rawCaoEngine.Workspaces);
            // The flag is set after the COM objects are created, so if construction throws, the
            // next call tries again.
            _initialized = true;
        }
		#endregion

        #region Dispose用関数
        protected override sealed void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    this.DisposeManagedObjects();
                }
                DisposeUnmanagedObjects();
                this._disposed = true;
            }
            // Kept outside the guard so Component's own cleanup runs on every call, whichever path
            // called it.
            base.Dispose(disposing);
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// デザイナ上で使用するためのコンストラクタ
        /// </summary>
        public CCaoEngine(IContainer container) : this()
        {
            if (container != null)
            {
                // Registering with the container lets it dispose this engine together with its
                // other components.
                container.Add(this);
            }
        }
        #endregion

        #region プロパティ
		/// <summary>
		/// CAOEngineStatusプロパティの取得
        /// </summary>
        /// <remarks>
        /// プロパティ ウィンドウには表示されません。
        /// </remarks>
        [Browsable(false)]
		public CCaoEngineStatus EngineStatus
		{
			get
			{
				Initialize();
				return _engineStatus;
			}
		}

		/// <summary>
		/// CaoWorkspacesプロパティの取得
        /// </summary>
        /// <remarks>
        /// プロパティ ウィンドウには表示されません。
        /// </remarks>
        [Browsable(false)]
		public CCaoWorkspaces Workspaces
		{
			get
			{
				Initialize();
				return _workspaces;
			}
		}
        #endregion

        #region パブリックメソッド
		/// <summary>
		/// 目的のワークスペースを作成し、
		/// CCaoEngineが保持するワークスペースコレクションに追加する
		/// </summary>
		/// <param name="strName">ワークスペース名称</param>
		/// <param name="strOption">各実装に依存するオプション</param>
		/// <returns></returns>
        [Browsable(false)]
        public CCaoWorkspace AddWorkspace(string strName, string strOption)
		{
			Initialize();
			// Returns the wrapper created by the workspace collection, which is also kept in that
			// collection.
			return _workspaces.Add(strName, strOption);
		}

		/// <summary>
		/// 指定したコマンドを実行する機能
		/// 指定したコマンドをCAOエンジン上で実行する。
		/// エンジンに実装していないコマンドを実行することは出来ない。
		/// </summary>
		/// <param name="strCmd">コマンド名称</param>
		/// <param name="objParam">コマンド引数</param>
		/// <returns>各コマンドに依存</returns>
        public object Execute(string strCmd, object objParam)
		{
			Initialize();
			return _rawCaoEngine.Execute(strCmd, objParam);
		}
        #endregion

        #region Privateメンバ関数
        /// <summary>
        /// コレクションを解放する
        /// </summary>
        private void DisposeManagedObjects()
        {
            // Workspaces are released before the status wrapper. Both fields are then set to null,
            // so nothing reachable from here points at released wrappers.
            if (_workspaces != null)
            {
                _workspaces.Release();
            }
            _workspaces = null;
            if (_engineStatus != null)
            {
                _engineStatus.Release();
            }
            _engineStatus = null;
        }

        /// <summary>
        /// 本体を解放する
        /// </summary>
        private void DisposeUnmanagedObjects()
        {
            if (_rawCaoEngine != null)
            {
                // Runs on both the Dispose path and the finalizer path, since the COM reference
                // must be dropped either way.
                MarshalUtil.ReleaseComObject(_rawCaoEngine);
            }
            _rawCaoEngine = null;
        }

        #endregion

    }
}
