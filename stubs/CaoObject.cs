// Stand-in for the engine's COM interop: a plain in-memory model of the engine and its robot
// controllers, so that the managed wrappers run where neither can be had.
using System.Collections.Generic;
using System.Linq;

namespace ORiN2.interop.CAO
{
	/// <summary>
	/// What every stand-in object shares: its name, its place in its collection, plain values, the
	/// calls it got and the collections it holds.
	/// </summary>
	public abstract class CaoObject
	{
		internal CaoCollection Collection;
		readonly List<CaoCollection> _children = new List<CaoCollection>();

		/// <summary>
		/// The calls this object got, each as its name followed by its arguments.
		/// </summary>
		public readonly List<object[]> Calls = new List<object[]>();

		public string Name { get; internal set; }

		/// <summary>
		/// The position in the collection that holds this object.
		/// </summary>
		public int Index
		{
			get { return Collection.Items.IndexOf(this); }
		}

		public int Attribute
		{
			get { return 0; }
		}

		public string Help
		{
			get { return GetType().Name; }
		}

		public object Tag { get; set; }

		public object ID { get; set; }

		/// <summary>
		/// Records the command and hands its parameter back.
		/// </summary>
		public object Execute(string command, object param)
		{
			Called("Execute", command, param);
			return param;
		}

		internal void Called(params object[] call)
		{
			Calls.Add(call);
		}

		/// <summary>
		/// Keeps a child collection, so that the engine's status can count what it holds.
		/// </summary>
		protected T Keep<T>(T collection) where T : CaoCollection
		{
			_children.Add(collection);
			return collection;
		}

		/// <summary>
		/// This object and every object below it.
		/// </summary>
		internal IEnumerable<CaoObject> Tree()
		{
			return new[] { this }.Concat(_children.SelectMany(c => c.Items).SelectMany(o => o.Tree()));
		}
	}

	/// <summary>
	/// An object that holds variables of its own.
	/// </summary>
	public abstract class CaoVariableOwner : CaoObject
	{
		protected CaoVariableOwner()
		{
			Variables = Keep(new CaoVariables());
		}

		public CaoVariables Variables { get; private set; }

		public object get_VariableNames(string option)
		{
			return Variables.Names();
		}
	}

	/// <summary>
	/// The objects of one kind that an owner holds, in the order they were added.
	/// </summary>
	public abstract class CaoCollection
	{
		internal readonly List<CaoObject> Items = new List<CaoObject>();

		internal T Add<T>(T item) where T : CaoObject
		{
			item.Collection = this;
			Items.Add(item);
			return item;
		}

		public void Remove(string name)
		{
			Items.Remove(Items.Find(item => item.Name == name));
		}

		public void Clear()
		{
			Items.Clear();
		}

		/// <summary>
		/// The names held, as the owner's get_…Names hands them out.
		/// </summary>
		internal object Names()
		{
			return Items.Select(item => item.Name).ToArray();
		}
	}

	/// <summary>
	/// A collection whose Add makes the child from its name.
	/// </summary>
	public abstract class CaoCollection<T> : CaoCollection where T : CaoObject, new()
	{
		public T Add(string name, string option)
		{
			return Add(new T { Name = name });
		}
	}

	public class CaoWorkspaces : CaoCollection<CaoWorkspace>
	{
		public int Count
		{
			get { return Items.Count; }
		}

		public CaoWorkspace Item(int index)
		{
			return (CaoWorkspace)Items[index];
		}
	}

	public class CaoVariables : CaoCollection<CaoVariable>
	{
	}

	public class CaoRobots : CaoCollection<CaoRobot>
	{
	}

	public class CaoTasks : CaoCollection<CaoTask>
	{
	}

	public class CaoFiles : CaoCollection<CaoFile>
	{
		/// <summary>
		/// The file that holds these sub-files; null under a controller.
		/// </summary>
		internal CaoFile Owner;
	}

	public class CaoExtensions : CaoCollection<CaoExtension>
	{
	}

	public class CaoCommands : CaoCollection<CaoCommand>
	{
	}
}
