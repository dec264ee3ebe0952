/*
 * Collection of robot wrappers over a raw CaoRobots COM collection. Add creates the robot in the
 * raw collection first, then wraps it and lists the wrapper. Base-class Remove and Clear reach the
 * raw collection through the two hooks.
 */
using System.Collections.Generic;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// ロボットコレクションクラス
	/// </summary>
	public class CCaoRobots : CCaoCollection<CCaoRobot>
	{
		#region Privateメンバ変数
		private CaoRobots _rawCaoRobots;
		#endregion

		#region コンストラクタ
		internal CCaoRobots(CaoRobots rbt)
		{
			_rawCaoRobots = rbt;
		}
		#endregion

		#region internal関数
		/// <summary>
		/// Gives other classes in this assembly the raw collection; it returns null once
		/// ReleaseUnmanagedObjects has run.
		/// </summary>
		internal CaoRobots RawCaoRobots
		{
			get { return _rawCaoRobots; }
		}
		#endregion
		#region 公開メソッド
		/// <summary>
		/// 指定したロボットを作成し、コレクションに追加
		/// </summary>
		/// <param name='strName'>ロボット名称</param>
		/// <param name='strOption'>各実装に依存するオプション</param>
		/// <returns></returns>
		public CCaoRobot Add(string strName, string strOption)
		{
			// If the raw add throws, the managed list stays unchanged.
			CaoRobot caoRobot = _rawCaoRobots.Add(strName, strOption);
			CCaoRobot ccaoRobot = new CCaoRobot(caoRobot); 
			Add(ccaoRobot);
			return ccaoRobot;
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
            // Runs after the base Clear has released every robot wrapper, so the children go
            // before their collection.
            if (_rawCaoRobots != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoRobots);
            }
            _rawCaoRobots = null;
		}

		protected override void RemoveRawObject(string name)
		{
			_rawCaoRobots.Remove(name);
		}
		protected override void ClearRawObject()
		{
			_rawCaoRobots.Clear();
		}
		#endregion
	}
}
