using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
	/// <summary>
	/// CCaoController, CCaoVariable, CCaoTask, CCaoFile, CCaoRobot, CCaoCommand, CCaoExtension, CCaoWorkspaceの基底クラス
	/// </summary>
	public abstract class CCaoObject : CCaoBase
	{
		#region コンストラクタ
		/// <summary>
		/// 名前空間公開のため、publicアクセスレベルになっているコンストラクタ
		/// </summary>
		public CCaoObject()
		{
		}
		#endregion
		#region Public関数
		#region プロパティ
		/// <summary>
		/// オブジェクトのインデックスを返す
		/// </summary>
		public abstract int Index { get; }
		/// <summary>
		/// オブジェクトの名前を返す。
		/// 互換性を保つために残しているが、Fileの場合は".../.../file.txt"
		/// なのに対し、他の場合は単に"variable"のみ返す不統一な場合（不具合#1208）あり。
		/// NameではなくPathプロパティアクセスで対応すること
		/// </summary>
		public abstract string Name { get; }
		#endregion
		#endregion
	}
}
