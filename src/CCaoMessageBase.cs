using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// CCAOメッセージクラス。
	/// 使用方法：メッセージ受信で作成し、返信で使用する。
	/// </summary>
    public abstract class CCaoMessageBase : CCaoBase
    {
		/// <summary>
		/// Null after release; every property then throws NullReferenceException.
		/// </summary>
		private CaoMessage _rawCaoMessage;

		/// <summary>
		/// 実インスタンスを保持するコンストラクタ
		/// </summary>
		internal CCaoMessageBase(CaoMessage rawCaoMsg)
		{
			_rawCaoMessage = rawCaoMsg;
		}

		#region プロパティ
		/// <summary>
		/// メッセージが登録された日時を返す
		/// </summary>
		public object DateTime
		{
			get
			{
				// Returned as object, unconverted, unlike the variable and file wrappers, which
				// cast to DateTime.
				return _rawCaoMessage.DateTime;
			}
		}

		/// <summary>
		/// メッセージの説明文を返す
		/// </summary>
		public string Description
		{
			get
			{
				return _rawCaoMessage.Description;
			}
		}
		
		/// <summary>
        /// メッセージの送信先名称を返す
		/// </summary>
		public string Destination
		{
			get
			{
				return _rawCaoMessage.Destination;
			}
		}

		/// <summary>
		/// メッセージが持つ数値情報を取得
		/// </summary>
		public int Number
		{
			get
			{
				return _rawCaoMessage.Number;
			}
		}
		
		/// <summary>
		/// メッセージの通し番号
		/// </summary>
		public int SerialNumber
		{
			get
			{
				return _rawCaoMessage.SerialNumber;
			}
		}

		/// <summary>
		/// メッセージの送信元のパス
		/// </summary>
		public string Source
		{
			get
			{
				return _rawCaoMessage.Source;
			}
		}

		/// <summary>
		/// メッセージが持つ値（文字列、数値等）を返す
		/// </summary>
		public object Value
		{
			get
			{
				return _rawCaoMessage.Value;
			}
		}
		#endregion
		#region 関数
		/// <summary>
		/// メッセージオブジェクトをクリアする
		/// </summary>
		public void Clear()
		{
			// Acts on the COM message; the wrapper's own reference stays held.
			this._rawCaoMessage.Clear();
		}

		/// <summary>
		/// メッセージに対する返事を返す
		/// </summary>
		/// <param name="data">返答データ</param>
		public void Reply(object data)
		{
			// Must be called before release, while the raw reference is still set.
			this._rawCaoMessage.Reply(data);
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
            // The message holds no managed children, so only this reference is freed.
            if (_rawCaoMessage != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoMessage);
            }
            _rawCaoMessage = null;
		}
		#endregion
	}
}
