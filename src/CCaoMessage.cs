using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// 受信したメッセージ
	/// </summary>
    public class CCaoMessage : CCaoMessageBase
    {
		/// <summary>
		/// 実インスタンスを有するコンストラクタ
		/// </summary>
		internal CCaoMessage(CaoMessage rawCaoMsg) : base(rawCaoMsg)
		{
		}
	}
}
