// Stand-in for the engine's COM interop: the variables, robots, tasks, files, extensions and
// commands of a controller, held in memory.
using System;

namespace ORiN2.interop.CAO
{
	public class CaoVariable : CaoObject
	{
		object _value;
		DateTime _written = System.DateTime.Now;

		public object Value
		{
			get { return _value; }
			set
			{
				_value = value;
				_written = System.DateTime.Now;
			}
		}

		/// <summary>
		/// The time of the last write.
		/// </summary>
		public object DateTime
		{
			get { return _written; }
		}

		/// <summary>
		/// The microseconds within the second of the last write.
		/// </summary>
		public int Microsecond
		{
			get { return (int)(_written.Ticks % TimeSpan.TicksPerSecond / 10); }
		}
	}

	public class CaoRobot : CaoVariableOwner
	{
		public void GoHome()
		{
			Called("GoHome");
		}

		public void Halt(string option)
		{
			Called("Halt", option);
		}

		public void Hold(string option)
		{
			Called("Hold", option);
		}

		public void Move(int comp, object pose, string option)
		{
			Called("Move", comp, pose, option);
		}

		public void Rotate(object rotSuf, float deg, object pivot, string option)
		{
			Called("Rotate", rotSuf, deg, pivot, option);
		}

		public void Speed(int axis, float speed)
		{
			Called("Speed", axis, speed);
		}

		public void Unchuck(string option)
		{
			Called("Unchuck", option);
		}

		public void Unhold(string option)
		{
			Called("Unhold", option);
		}
	}

	public class CaoTask : CaoVariableOwner
	{
		public string FileName
		{
			get { return Name + ".txt"; }
		}

		public void Start(int mode, string option)
		{
			Called("Start", mode, option);
		}

		public void Stop(int mode, string option)
		{
			Called("Stop", mode, option);
		}

		public void Delete(string option)
		{
			Called("Delete", option);
		}
	}

	public class CaoFile : CaoVariableOwner
	{
		object _value;
		readonly DateTime _created = DateTime.Now;
		DateTime _accessed = DateTime.Now;
		DateTime _modified = DateTime.Now;

		public CaoFile()
		{
			Files = Keep(new CaoFiles { Owner = this });
		}

		public CaoFiles Files { get; private set; }

		public object get_FileNames(string option)
		{
			return Files.Names();
		}

		/// <summary>
		/// The file's contents.
		/// </summary>
		public object Value
		{
			get
			{
				_accessed = DateTime.Now;
				return _value;
			}
			set
			{
				_value = value;
				_modified = DateTime.Now;
			}
		}

		public object DateCreated
		{
			get { return _created; }
		}

		public object DateLastAccessed
		{
			get { return _accessed; }
		}

		public object DateLastModified
		{
			get { return _modified; }
		}

		public int Size
		{
			get { return Convert.ToString(_value).Length; }
		}

		/// <summary>
		/// The parent file's path and this name; a file under a controller has its name alone.
		/// </summary>
		public string Path
		{
			get
			{
				CaoFile parent = ((CaoFiles)Collection).Owner;
				return parent == null ? Name : parent.Path + "/" + Name;
			}
		}

		/// <summary>
		/// The name's extension.
		/// </summary>
		public string Type
		{
			get { return System.IO.Path.GetExtension(Name).TrimStart('.'); }
		}

		/// <summary>
		/// Adds a copy of the contents with the new name beside this file.
		/// </summary>
		public void Copy(string name, string option)
		{
			CaoFile copy = Collection.Add(new CaoFile { Name = name });
			copy.Value = _value;
		}

		public void Move(string name, string option)
		{
			Name = name;
		}

		public void Delete(string option)
		{
			Collection.Items.Remove(this);
		}

		public string Run(string option)
		{
			return Convert.ToString(_value);
		}
	}

	public class CaoExtension : CaoVariableOwner
	{
	}

	public class CaoCommand : CaoObject
	{
		public object Parameters { get; set; }

		public object Result { get; private set; }

		/// <summary>
		/// 0 before Execute, 1 once done, 2 once cancelled.
		/// </summary>
		public int State { get; private set; }

		public int Timeout
		{
			get { return 0; }
		}

		public void Execute(int mode)
		{
			Called("Execute", mode);
			Result = Parameters;
			State = 1;
		}

		public void Cancel()
		{
			Called("Cancel");
			State = 2;
		}
	}
}
