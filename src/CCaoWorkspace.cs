/*
 * Wraps one CaoWorkspace COM object, and its constructor builds a CCaoControllers wrapper over the
 * workspace's raw controller collection. Controller additions go through that collection, while
 * commands and provider-name queries go straight to the raw workspace. On Release the controller
 * collection goes first in the managed hook, then the raw workspace in the unmanaged hook.
 */
using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// ワークスペースにコレクションを付加したクラス
	/// </summary>
	public class CCaoWorkspace : CCaoObject
	{

		#region コンストラクタ
		/// <summary>
		/// 名前空間公開のため、internalアクセスレベルになっているコンストラクタ
		/// </summary>
		internal CCaoWorkspace(CaoWorkspace rawCaoWs)
		{
			_rawCaoWorkspace = rawCaoWs;
            // Built eagerly, so the Controllers getter returns this one wrapper until release sets
            // the field to null.
            _controllers = new CCaoControllers(rawCaoWs.Controllers);
        }
		#endregion
		#region プロパティ
		/// <summary>
		/// ワークスペースが管理するコントローラのコレクションを返す
		/// </summary>
		public CCaoControllers Controllers
		{
			get
			{
				return _controllers;
			}
		}

		/// <summary>
		/// ワークスペースのインデックスを返す
		/// </summary>
		public override int Index
		{
			get
			{
				return _rawCaoWorkspace.Index;
			}
        }
        public override string Name
        {
            get
            {
                return _rawCaoWorkspace.Name;
            }
		}
		#endregion

		#region 関数

		#region Gettersエクステンション
		/// <summary>
		/// ワークスペースが使用できるコントローラプロバイダの名称リストを返す
		/// </summary>
		/// <param name="bstrOption">各オブジェクト種別に依存するオプション</param>
		/// <returns></returns>
		public string[] GetProviderNames(string bstrOption)
		{
			// The raw getter returns object, and this cast throws if the result is not a string
			// array.
			return (string[])_rawCaoWorkspace.get_ProviderNames(bstrOption);
		}
		#endregion
		
		#region コレクション管理
		/// <summary>
		/// 目的のコントローラプロバイダを作成し、
		/// ワークスペースが保持するコントローラコレクションに追加
		/// </summary>
		/// <param name="strName">コントローラ名称</param>
		/// <param name="strProvider">追加したいコントローラプロバイダの名前</param>
		/// <returns></returns>
		public CCaoController AddController(string strName, string strProvider)
		{
			// Passes empty machine and option strings to the full overload.
			return AddController(strName, strProvider, string.Empty, string.Empty);
		}

		/// <summary>
		/// 目的のコントローラプロバイダを作成し、
		/// ワークスペースが保持するコントローラコレクションに追加
		/// </summary>
		/// <param name="strName">コントローラ名称</param>
		/// <param name="strProvider">追加したいコントローラプロバイダの名前</param>
		/// <param name="strMachine">
        /// 追加したいコントローラプロバイダのインストールされているマシンのホスト名
        /// </param>
        /// <param name="strOption">各実装に依存するオプション</param>
        /// <returns></returns>
		public CCaoController AddController(string strName, string strProvider, string strMachine, string strOption)
		{
			// The result is the wrapper that the controller collection created and keeps in its
			// list.
			return _controllers.Add(strName, strProvider, strMachine, strOption);
		}
		#endregion
		#endregion


		/// <summary>
		/// 指定したコマンドを実行する機能
		/// </summary>
		/// <param name="strCommandName">コマンド名称。</param>
		/// <param name="objParam">コマンド引数</param>
		/// <returns>各コマンドに依存。</returns>
		public object Execute(string strCommandName, object objParam)
		{
			return _rawCaoWorkspace.Execute(strCommandName, objParam);
		}

        #region Protectedメソッド
        /// <summary>
        /// Disposeを行うが、マネージドはRelease、アンマネージドはそのまま
        /// </summary>
        protected override void ReleaseManagedObjects()
        {
            // Controllers are released while the workspace COM object is still held, since they
            // were obtained from it.
            if (_controllers != null)
            {
                _controllers.Release();
            }
            _controllers = null;
        }

        /// <summary>
        /// Disposeを行うが、アンマネージドはRelease、マネージドはそのまま
        /// C#のデストラクタからも呼び出される
        /// </summary>
        protected override void ReleaseUnmanagedObjects()
        {
            // Runs on both the Release path and the finalizer path, after the controller
            // collection on the Release path.
            if (_rawCaoWorkspace != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoWorkspace);
            }
            _rawCaoWorkspace = null;
        }
		#region フィールド
		private CaoWorkspace _rawCaoWorkspace;
		private CCaoControllers _controllers;
		#endregion
        #endregion
    }
}
