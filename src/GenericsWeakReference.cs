using System;

namespace ORiN2.ManagedCAO
{
    /// <summary>
    /// イベントを使用するために WeakReference をラップした.NET Framework ジェネリックス クラス
    /// </summary>
    /// <typeparam name="T">ラップ元テンプレート テンプレート名</typeparam>
	public class GenericsWeakReference<T>
	{
		private WeakReference _ref;
		/// <summary>
		/// Untyped wrapper; the cast to T happens only when Target is read.
		/// </summary>
		public GenericsWeakReference(object target)
		{
			_ref = new WeakReference(target);
		}

        public GenericsWeakReference(object target, bool trackResurrection)
        {
            _ref = new WeakReference(target, trackResurrection);
        }

        /// <summary>
        /// 追跡中のオブジェクトにアクセスすることができたかどうかを示す値を取得します
        /// </summary>
        public bool IsAllive
        {
            get { return _ref.IsAlive; }
        }

        /// <summary>
        /// このWeakReference で参照するオブジェクトへの参照を取得します
        /// </summary>
        public T Target
        {
            // Returns default(T) once the target is collected; throws InvalidCastException if the
            // stored object is not a T.
            get { return (T)_ref.Target; }
        }

        /// <summary>
        /// ファイナライザを呼び出した後で、このWeakReferenceが追跡リソースされているかどうかを判断する値を取得します
        /// </summary>
        public bool TrackResurrection
        {
            get { return _ref.TrackResurrection; }
        }
	}
	
}
