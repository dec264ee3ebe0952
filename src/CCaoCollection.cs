using System;
using System.Collections.Generic;
using System.Linq;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// 各種Collection(CCaoVariables, CCaoTasks, CCaoFiles, CCaoRobots, CCaoExtensions, CCaoControllers, CCaoWorkspaces)の基底クラス
	/// </summary>
	public abstract class CCaoCollection<T> : CCaoBase, IEnumerable<T>
		where T : CCaoObject
	{
		#region Privateメンバ変数
		private List<T> _items;
		#endregion

		#region 純粋仮想関数
        protected abstract void RemoveRawObject( string name );
        protected abstract void ClearRawObject();
		#endregion

		#region コンストラクタ
		/// <summary>
		/// 名前空間公開のため、internalアクセスレベルになっているコンストラクタ
		/// </summary>
		internal CCaoCollection()
		{
			_items = new List<T>();
		}
		#endregion

		#region 公開メソッド
		#region IEnumerable関連メンバ関数
		/// <summary>
		/// foreachなどで使えるように、内部のenumeratorを返却する
		/// </summary>
		/// <returns></returns>
		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}
		#endregion

		#region インデクサ
		/// <summary>
		/// インデックスを指定してコレクション内の要素を取得する
		/// </summary>
		/// <param name="index">コレクション内でのインデックスを指定する</param>
		public T this[int index]
		{
			get
			{
				// Linear search on the COM-reported Index, not list position; returns null when
				// nothing matches, so callers must check.
				foreach (T item in _items)
				{
					if (item.Index == index)
					{
						return item;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// 名前を指定してコレクション内の要素を取得する
		/// </summary>
		/// <param name="name">名前、Index、XML 文字列を使用してメンバを特定します。
		/// 各メンバの詳しい説明は Name プロパティを参照してください。</param>
		public T this[string name]
		{
			get
			{
				foreach (T item in _items)
				{
					// Ordinal string comparison; the first match wins if names repeat.
					if (item.Name == name)
					{
						return item;
					}
				}
				return null;
			}
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// コレクション内の要素数を読み出す
		/// </summary>
		public int Count
		{
			get { return _items.Count; }
		}
		#endregion

		#region 関数
		/// <summary>
		/// コレクションに目的のオブジェクトを追加する
		/// </summary>
		/// <param name="item">追加するオブジェクトのインスタンスを指定する</param>
		internal void Add(T item)
		{
			_items.Add(item);
		}

		/// <summary>
		/// 指定したオブジェクトをコレクションから削除する
		/// </summary>
		/// <param name='item'>削除するオブジェクトのインスタンスを指定する</param>
		/// <returns>削除処理の成功したかどうか</returns>
		private bool Remove(T item)
		{
			// Returns false without touching COM when the item is not in this collection.
			bool bRemove = _items.Remove(item);
			if (!bRemove)
			{
				return bRemove;
			}
			// The name is read before Release, because afterwards the wrapped COM reference is
			// null.
			string name = item.Name;
			item.Release(); //CCaoObjectの実体の解放(親を持つ子が削除された場合は、CCaoObjectの実体も解放しないとリークしたものにマネージ側として触れてしまう)
			// The COM-side entry is removed after the managed wrapper is released, keeping both
			// sides in step.
			this.RemoveRawObject(name);
			return bRemove;
		}

		/// <summary>
		/// 名前を指定して、指定したオブジェクトをコレクションから削除する
		/// </summary>
		/// <param name='name'>名前、Index、XML 文字列を使用してメンバを特定します。
		/// 各メンバの詳しい説明は Nameプロパティを参照してください。</param>
		/// <returns>削除処理の成功したかどうか</returns>
		public bool Remove(string name)
		{
			T item = this[name];
			return (item != null && this.Remove(item));
		}

		/// <summary>
		/// インデックスを指定して、指定したオブジェクトをコレクションから削除する
		/// </summary>
		/// <param name='index'>削除するオブジェクトのインデックスを指定する</param>
		/// <returns>削除処理の成功したかどうか</returns>
		public bool Remove(int index)
		{
			T item = this[index];
			return (item != null && this.Remove(item));
		}

		/// <summary>
		/// コレクションをクリアする
		/// </summary>
		public void Clear()
		{
			// Each child drops its COM reference before the list and the COM collection are
			// cleared.
			foreach (T item in _items)
			{
				item.Release();
			}
			_items.Clear();
			ClearRawObject();
		}

		/// <summary>
		/// コレクションにオブジェクトが含まれているかどうか調べる
		/// </summary>
		/// <param name='item'>調べるオブジェクト</param>
		/// <returns>含まれていれば true、そうでなければ false</returns>
		public bool Contains(T item)
		{
			return _items.Contains(item);
		}
		#endregion
		#endregion

		#region Protectedメソッド
		/// <summary>
		/// Dispose時に解放する際に呼ばれる関数を実装する（先に子を解放する）
		/// </summary>
		protected sealed override void ReleaseManagedObjects()
		{
			// Children are released first, so none outlives the COM collection that owns it.
			this.Clear();
			DisposeManagedObjectsForSubclass(); //派生クラス専用のDispose時に呼ばれた時の処理
		}

		protected virtual void DisposeManagedObjectsForSubclass()
		{
		}
		#endregion
	}
}
