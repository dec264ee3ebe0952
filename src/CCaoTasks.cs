/*
 * Collection of task wrappers over a raw CaoTasks COM collection. Add creates the raw task first,
 * wraps it, and stores the wrapper in the base list. Removal and clearing in the base class are
 * copied to the raw collection through the hooks.
 */
using System.Collections.Generic;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// タスクコレクションクラス
	/// </summary>
	public class CCaoTasks : CCaoCollection<CCaoTask>
	{
		#region Privateメンバ変数
		private CaoTasks _rawCaoTasks;
		#endregion

		#region コンストラクタ
		internal CCaoTasks(CaoTasks tasks)
		{
			_rawCaoTasks = tasks;
		}
		#endregion

		#region internal関数
		/// <summary>
		/// Internal access to the raw collection, which becomes null after the unmanaged release.
		/// </summary>
		internal CaoTasks RawCaoTasks
		{
			get
			{
				return _rawCaoTasks;
			}
		}
		#endregion

		#region 公開メソッド
		/// <summary>
		/// 目的のタスクを作成し、コレクションへ追加
		/// </summary>
		/// <param name="strName">タスクの名前</param>
		/// <param name="strOption">各実装に依存するオプション</param>
		/// <returns></returns>
		public CCaoTask Add(string strName, string strOption)
		{
			// A failing raw add throws before any wrapper is listed.
			CaoTask caoTask = _rawCaoTasks.Add(strName, strOption);
			CCaoTask ccaoTask = new CCaoTask(caoTask); 
			Add(ccaoTask);
			return ccaoTask;
		}
		#endregion

		#region Protectedメソッド
		/// <summary>
		/// Disposeを行うが、アンマネージはRelease、マネージはそのまま
		/// C#にGCされた時に解放する（Dispose処理）:
		/// </summary>
		protected override void ReleaseUnmanagedObjects()
        {
            // By the time this runs on the Dispose path, the base Clear has already released each
            // task wrapper.
            if (_rawCaoTasks != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoTasks);
            }
            _rawCaoTasks = null;
		}

		protected override void RemoveRawObject(string name)
		{
			_rawCaoTasks.Remove(name);
		}
		protected override void ClearRawObject()
		{
			_rawCaoTasks.Clear();
		}
		#endregion

	}
}
