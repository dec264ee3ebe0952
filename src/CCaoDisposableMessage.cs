/*
 * Message wrapper whose Dispose releases nothing itself. It only raises RequestDispose, and does
 * nothing when there is no subscriber.
 */
using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	public class CCaoDisposableMessage : CCaoMessageBase, IDisposable
	{
		#region コンストラクタ
		internal CCaoDisposableMessage(CaoMessage msg)
			: base(msg)
		{
        }
        #endregion
		#region internal終了イベント
		internal event EventHandler RequestDispose;
		#endregion
		#region IDisposable メンバ
		public void Dispose()
		{
            if (this.RequestDispose != null)
            {
                RequestDispose(this, new EventArgs());
            }
		}
		#endregion
	}
}
