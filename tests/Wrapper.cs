using System;
using System.Reflection;
using ORiN2.ManagedCAO;

namespace ManagedCAO.Tests
{
	/// <summary>
	/// Reaches what stands behind a wrapper, to see what reached the stand-in.
	/// </summary>
	static class Wrapper
	{
		/// <summary>
		/// Reads a private field, such as the raw object that a wrapper holds.
		/// </summary>
		public static T Field<T>(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
				if (field != null)
				{
					return (T)field.GetValue(owner);
				}
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}

		public static CCaoController AddController(CCaoEngine engine)
		{
			return engine.Workspaces[0].AddController("RC", "StandIn");
		}
	}
}
