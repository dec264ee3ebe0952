// Stand-in for the engine's COM interop: a controller, the collections it holds and the messages
// it sends.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ORiN2.interop.CAO
{
	public delegate void CaoMessageEventHandler(CaoMessage message);

	public class CaoController : CaoVariableOwner
	{
		readonly Queue<CaoMessage> _messages = new Queue<CaoMessage>();
		int _serialNumber;

		public CaoController()
		{
			Robots = Keep(new CaoRobots());
			Files = Keep(new CaoFiles());
			Tasks = Keep(new CaoTasks());
			Extensions = Keep(new CaoExtensions());
			Commands = Keep(new CaoCommands());
		}

		public CaoRobots Robots { get; private set; }

		public CaoFiles Files { get; private set; }

		public CaoTasks Tasks { get; private set; }

		public CaoExtensions Extensions { get; private set; }

		public CaoCommands Commands { get; private set; }

		public object get_RobotNames(string option)
		{
			return Robots.Names();
		}

		public object get_FileNames(string option)
		{
			return Files.Names();
		}

		public object get_TaskNames(string option)
		{
			return Tasks.Names();
		}

		public object get_ExtensionNames(string option)
		{
			return Extensions.Names();
		}

		public object get_CommandNames(string option)
		{
			return Commands.Names();
		}

		public event CaoMessageEventHandler OnMessage;

		/// <summary>
		/// Hands out the oldest message queued.
		/// </summary>
		public CaoMessage GetMessage()
		{
			if (_messages.Count == 0)
			{
				throw new COMException("No message is queued.");
			}
			return _messages.Dequeue();
		}

		/// <summary>
		/// Stand-in only: the device side sends a message, which is queued for GetMessage and
		/// raised at once to a hooked handler.
		/// </summary>
		public CaoMessage SendMessage(int number, string description, object value)
		{
			CaoMessage message = new CaoMessage(this, ++_serialNumber, number, description, value);
			_messages.Enqueue(message);
			if (OnMessage != null)
			{
				OnMessage(message);
			}
			return message;
		}
	}

	public class CaoMessage
	{
		readonly CaoController _sender;

		internal CaoMessage(CaoController sender, int serialNumber, int number, string description, object value)
		{
			_sender = sender;
			SerialNumber = serialNumber;
			Number = number;
			Description = description;
			Value = value;
			DateTime = System.DateTime.Now;
			Source = sender.Name;
			Destination = Environment.MachineName;
		}

		public object DateTime { get; private set; }

		public string Description { get; private set; }

		public string Destination { get; private set; }

		public int Number { get; private set; }

		public int SerialNumber { get; private set; }

		public string Source { get; private set; }

		public object Value { get; private set; }

		/// <summary>
		/// The reply reaches the sending controller as a call: "Reply", the serial number, the data.
		/// </summary>
		public void Reply(object data)
		{
			_sender.Called("Reply", SerialNumber, data);
		}

		public void Clear()
		{
			Number = 0;
			Description = string.Empty;
			Value = null;
		}
	}
}
