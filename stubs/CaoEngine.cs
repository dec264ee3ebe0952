// Stand-in for the engine's COM interop: the engine, its status, its workspaces and their
// controller collections, held in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ORiN2.interop.CAO
{
	/// <summary>
	/// Each engine holds its own tree, made with one workspace in it.
	/// </summary>
	public class CaoEngine : CaoObject
	{
		public CaoEngine()
		{
			Name = "Engine";
			EngineStatus = new CaoEngineStatus(this);
			Workspaces = Keep(new CaoWorkspaces());
			Workspaces.Add("Workspace", string.Empty);
		}

		public CaoEngineStatus EngineStatus { get; private set; }

		public CaoWorkspaces Workspaces { get; private set; }
	}

	public class CaoEngineStatus
	{
		readonly CaoEngine _engine;
		readonly DateTime _startDateTime = DateTime.Now;

		internal CaoEngineStatus(CaoEngine engine)
		{
			_engine = engine;
		}

		public string ComputerName
		{
			get { return Environment.MachineName; }
		}

		public string Version
		{
			get { return typeof(CaoEngine).Assembly.GetName().Version.ToString(); }
		}

		public object StartDateTime
		{
			get { return _startDateTime; }
		}

		public object CurrentDateTime
		{
			get { return DateTime.Now; }
		}

		/// <summary>
		/// How many objects of the kind ("Workspace", "Controller", "Variable", …) the engine holds.
		/// </summary>
		public long get_ObjectCounts(string kind)
		{
			return OfKind(kind).Count();
		}

		/// <summary>
		/// The names of the objects of that kind.
		/// </summary>
		public object get_Values(string kind)
		{
			return OfKind(kind).Select(o => o.Name).ToArray();
		}

		IEnumerable<CaoObject> OfKind(string kind)
		{
			return _engine.Tree().Where(o => o.GetType().Name == "Cao" + kind);
		}
	}

	public class CaoWorkspace : CaoObject
	{
		public CaoWorkspace()
		{
			Controllers = Keep(new CaoControllers());
		}

		public CaoControllers Controllers { get; private set; }

		public object get_ProviderNames(string option)
		{
			return new[] { CaoControllers.Provider };
		}
	}

	public class CaoControllers : CaoCollection
	{
		/// <summary>
		/// The one provider that the stand-in offers.
		/// </summary>
		internal const string Provider = "StandIn";

		public CaoController Add(string name, string provider, string machine, string option)
		{
			if (provider != Provider)
			{
				throw new COMException("No such provider: " + provider);
			}
			return Add(new CaoController { Name = name });
		}
	}
}
