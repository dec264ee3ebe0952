using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// コントローラが管理するロボットを操作するクラス
	/// </summary>
	public class CCaoRobot : CCaoObject
	{
		#region Privateメンバ変数
		private CaoRobot _rawCaoRobot;
		private CCaoVariables _variables;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// 名前空間公開のため、internalアクセスレベルになっているコンストラクタ
		/// </summary>
		internal CCaoRobot(CaoRobot rbt)
		{
			_rawCaoRobot = rbt;
			// The variable collection is created at once, so Variablers is non-null until release.
			_variables = new CCaoVariables(rbt.Variables);
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// ロボットの属性を返す
		/// </summary>
		public int Attribute
		{
			get
			{
				return _rawCaoRobot.Attribute;
			}
		}

		/// <summary>
		/// ロボットの説明文を返す
		/// </summary>
		public string Help
		{
			get
			{
				return _rawCaoRobot.Help;
			}
		}

		/// <summary>
		/// ロボットのインデックスを返す
		/// </summary>
		public override int Index
		{
			get
			{
				return _rawCaoRobot.Index;
			}
		}

		/// <summary>
		/// ロボットの名前を返す。
		/// 互換性を保つために残しているが、Fileの場合は".../.../file.txt"
		/// なのに対し、他の場合は単に"variable"のみ返す不統一な場合（不具合#1208）あり。
		/// NameではなくPathプロパティアクセスで対応すること
		/// </summary>
		public override string Name
		{
			get
			{
				return _rawCaoRobot.Name;
			}
		}

		/// <summary>
		/// プログラマが自由に使用できる変数のコンテナまたはポインタを取得または設定する
		/// </summary>
		public object Tag
		{
			get { return _rawCaoRobot.Tag; }
			set { _rawCaoRobot.Tag = value; }
		}

		/// <summary>
		/// 指定したオプションでロボットが保持する変数名称のリストを返す
		/// オプションの詳しい説明は、CCaoRobot.Variablers等を参照
		/// </summary>
		/// <param name="bstrOption">各オブジェクト種別に依存するオプション</param>
		/// <returns></returns>
		public string[] GetVariableNames(string bstrOption)
		{
			// The cast assumes a string array; a different array type throws.
			return (string[])_rawCaoRobot.get_VariableNames(bstrOption);
		}
        
        /// <summary>
        /// 変数コレクションを返す
        /// </summary>
        public CCaoVariables Variablers
        {
            // Exposes the same instance that AddVariable adds to.
            get { return _variables; }
		}
		
		/// <summary>
		/// ORiN2が割り当てた識別子を読み出し
		/// </summary>
		public object ID
		{
			get { return _rawCaoRobot.ID; }
			set { _rawCaoRobot.ID = value; }
		}
		#endregion

		#region 公開メソッド
		/// <summary>
		/// 目的の変数を作成し、コレクションへ追加
		/// </summary>
		/// <param name="strName">変数名</param>
		/// <param name="strOption">各実装に依存するオプション</param>
		/// <returns></returns>
		public CCaoVariable AddVariable(string strName, string strOption)
		{
			return _variables.Add(strName, strOption);
		}

		/// <summary>
		/// 指定したコマンドを実行する機能
		/// </summary>
		/// <param name="strCommandName">コマンド名称。</param>
		/// <param name="objParam">コマンド引数</param>
		/// <returns>各コマンドに依存。</returns>
		public object Execute(string strCommandName, object objParam)
		{
			return _rawCaoRobot.Execute(strCommandName, objParam);
		}

		/// <summary>
		/// コントローラに対して，ロボットをホーム位置に移動させる．
		/// </summary>
		public void GoHome()
		{
			// Every motion call below goes straight to COM and throws NullReferenceException once
			// the robot is released.
			_rawCaoRobot.GoHome();
		}

		/// <summary>
		/// コントローラに対して，ロボットの移動を中断する．
		/// </summary>
		/// <param name="strOption">各実装に依存するオプション</param>
		public void Halt(string strOption)
		{
			_rawCaoRobot.Halt(strOption);
		}

		/// <summary>
		/// コントローラに対して，ロボットの移動を一時中断する．
		/// </summary>
		/// <param name="strOption">各実装に依存するオプション</param>
		public void Hold(string strOption)
		{
			_rawCaoRobot.Hold(strOption);
		}

		/// <summary>
		/// コントローラに対して，指定位置に移動させる．
		/// </summary>
		/// <param name="lComp">補間方法</param>
		/// <param name="objPose">移動目標位置</param>
		/// <param name="strOption">各実装に依存するオプション</param>
		public void Move(int lComp, object objPose, string strOption)
		{
			// lComp and objPose are passed on unchecked; their meaning depends on the controller.
			_rawCaoRobot.Move(lComp, objPose, strOption);
		}

		/// <summary>
		/// コントローラに対して，ロボットを回転させる．
		/// </summary>
		/// <param name="objRotSuf">回転面</param>
		/// <param name="fDeg">回転角</param>
		/// <param name="objPivot">回転中心点</param>
		/// <param name="strOption">各実装に依存するオプション</param>
		public void Rotate(object objRotSuf, float fDeg, object objPivot, string strOption)
		{
			_rawCaoRobot.Rotate(objRotSuf, fDeg, objPivot, strOption);
		}

		/// <summary>
		/// コントローラに対して，指定した軸の速度を設定する．
		/// 設定値の反映のタイミングはコントローラに依存する．
		/// </summary>
		/// <param name="lAxis">ロボット軸情報</param>
		/// <param name="fSpeed">設定値</param>
		public void Speed(int lAxis, float fSpeed)
		{
			// Axis and speed are passed on unchecked; when the value takes effect depends on the
			// controller.
			_rawCaoRobot.Speed(lAxis, fSpeed);
		}

		/// <summary>
		/// コントローラに対して，チャックを解除する．<br/>
		/// </summary>
		/// <param name="strOption">各実装に依存するオプション</param>
        public void Unchuck(string strOption)
		{
			_rawCaoRobot.Unchuck(strOption);
		}

		/// <summary>
		/// コントローラに対して，一時中断したロボットの移動を再開させる．
		/// </summary>
		/// <param name="strOption">各実装に依存するオプション</param>
		public void Unhold(string strOption)
		{
			_rawCaoRobot.Unhold(strOption);
		}
		#endregion

		#region Protectedメソッド
		/// <summary>
		/// Disposeを行うが、マネージオブジェクトはRelease、アンマネージはそのまま
		/// </summary>
		protected override void ReleaseManagedObjects()
		{
			// Child variables are released before the robot's COM reference.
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
            if (_rawCaoRobot != null)
            {
                // Only this robot's reference is freed; the robots collection frees its own.
                MarshalUtil.ReleaseComObject(_rawCaoRobot);
            }
            _rawCaoRobot = null;
		}
		#endregion
	}
}
