/*
 * Base of every wrapper that holds CAO COM objects. The internal Release and the finalizer both
 * lead into Dispose, which runs the subclass's managed hook and then its unmanaged hook, at most
 * once for each instance.
 */
using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// すべてのCCaoXXや、それをマネジメントするクラスの基底クラス
	/// </summary>
	public abstract class CCaoBase
	{
        /// <summary>
        /// Set at the end of the first Dispose pass, so a later Release or the finalizer runs
        /// neither hook again.
        /// </summary>
        private bool _disposed;
        protected abstract void ReleaseManagedObjects();
        protected abstract void ReleaseUnmanagedObjects();

        #region コンストラクタ
        public CCaoBase()
        {
        }
        #endregion

        #region Internal関数
        internal void Release()
        {
            Dispose(true);
            // Stops the finalizer from running for an object whose hooks have already run.
            GC.SuppressFinalize(this);
        }

        /// 解放可能なリソースを解放します。
        /// 
        /// <param name="disposing">このメソッドが Dispose から直接的に呼び出される場合は<b>true</b>。
        /// ファイナライザから呼び出される場合は<b>false</b>。</param>
        /// 
        /// <remarks>このメソッドは、通常、Dispose パターンを実装するクラスにより派生クラスで<br/>
        /// オーバーライドされます。<br/>
        /// ファイナライザから呼び出される場合は、マネージ オブジェクトの参照が無効な可能性があるため、<br/>
        /// コードで参照されているマネージ オブジェクトがないことを確認してください。</remarks>
        protected void Dispose(Boolean disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    this.ReleaseManagedObjects();
                }

                // Runs on both paths and after the managed hook, so child wrappers give up their
                // COM objects before this object releases its own.
                this.ReleaseUnmanagedObjects();
                this._disposed = true;
            }
        }

        ~CCaoBase()
        {
            this.Dispose(false);
        }
        #endregion
    }

}
