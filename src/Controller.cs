/*
 * Wraps a CaoController COM object and exposes its properties, name lists and command execution.
 * It also owns managed wrappers for its variables, robots, files, tasks, extensions and commands,
 * built once in the constructor. Messages arrive in two ways: OnOnMessage wraps an incoming COM
 * message, raises the internal event and then releases the wrapper, while GetMessage hands out
 * disposable wrappers tracked in a list. A message that asks to be disposed is released and
 * dropped from that list under _syncRoot. ReleaseManagedObjects releases every child collection,
 * every tracked message still alive and every OnMessage subscription. ReleaseUnmanagedObjects
 * releases the COM controller.
 */
using System;
using System.Collections.Generic;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
    public partial class CCaoController : CCaoObject
    {
        /// <summary>
        /// Backing delegate for subscriptions. It is null when nobody is subscribed, and
        /// OnOnMessage uses that to skip wrapping the message at all.
        /// </summary>
        event OnMesssageEventHandler _internalOnMessageEvent;
        /// <summary>
        /// Handlers get a message wrapper that the finally block releases as soon as the event
        /// returns, so they must copy what they need rather than keep the message. An exception
        /// from a handler still releases the wrapper and then propagates. If the wrapper
        /// constructor throws, msg is still null and nothing is released.
        /// </summary>
        void OnOnMessage(CaoMessage pICaoMess)
        {
            if (_internalOnMessageEvent != null)
            {
                CCaoMessage msg = null;

                try
                {
                    msg = new CCaoMessage(pICaoMess);
                    OnMessageEventArgs arg = new OnMessageEventArgs(msg);
                    _internalOnMessageEvent(this, arg);
                }
                finally
                {
                    if (msg != null)
                    {
                        msg.Release();
                    }
                }
            }
        }

        long _onMessageHandlerAttachedCount = 0;

        /// <summary>
        /// Tracks every message handed out by GetMessage through GenericsWeakReference entries.
        /// CleanupCreatedMessageList prunes entries whose Target reads null.
        /// </summary>
        List<GenericsWeakReference<CCaoDisposableMessage>> _createdMessageList = new List<GenericsWeakReference<CCaoDisposableMessage>>();
        /// <summary>
        /// Guards every read and write of _createdMessageList. A C# lock is reentrant, so
        /// CleanupCreatedMessageList can lock again while its caller already holds the lock.
        /// </summary>
        object _syncRoot = new object();

        CaoController _rawCaoController;
        CCaoExtensions _extensions;
        CCaoFiles _files;
        CCaoRobots _robots;
        CCaoTasks _tasks;
        CCaoVariables _variables;
        CCaoCommands _commands;

        /// <summary>
        /// All six child wrappers are created eagerly from the COM controller's collections, so
        /// each property below returns the same instance until release.
        /// </summary>
        internal CCaoController(CaoController ctrl)
            : base()
        {
            _rawCaoController = ctrl;
            _variables = new CCaoVariables(ctrl.Variables);
            _robots = new CCaoRobots(ctrl.Robots);
            _files = new CCaoFiles(ctrl.Files);
            _tasks = new CCaoTasks(ctrl.Tasks);
            _extensions = new CCaoExtensions(ctrl.Extensions);
            _commands = new CCaoCommands(ctrl.Commands);
        }

        public Int32 Attribute
        {
            get { return _rawCaoController.Attribute; }
        }

        public string[] GetExtensionNames(string bstrOption)
        {
            // The cast to string[] throws InvalidCastException if the COM result is some other
            // type.
            return (string[])_rawCaoController.get_ExtensionNames(bstrOption);
        }

        public CCaoExtensions Extensions
        {
            get { return _extensions; }
        }

        public string[] GetFileNames(string bstrOption)
        {
            return (string[])_rawCaoController.get_FileNames(bstrOption);
        }

        public CCaoFiles Files
        {
            get { return _files; }
        }

        public string Help
        {
            get { return _rawCaoController.Help; }
        }

        public override Int32 Index
        {
            get { return _rawCaoController.Index; }
        }

        public override string Name
        {
            get { return _rawCaoController.Name; }
        }

        public string[] GetRobotNames(string bstrOption)
        {
            return (string[])_rawCaoController.get_RobotNames(bstrOption);
        }

        public CCaoRobots Robots
        {
            get { return _robots; }
        }

        public object Tag
        {
            get { return _rawCaoController.Tag; }
            set { _rawCaoController.Tag = value; }
        }

        public string[] GetTaskNames(string bstrOption)
        {
            return (string[])_rawCaoController.get_TaskNames(bstrOption);
        }

        public CCaoTasks Tasks
        {
            get { return _tasks; }
        }

        public string[] GetVariableNames(string bstrOption)
        {
            return (string[])_rawCaoController.get_VariableNames(bstrOption);
        }

        public CCaoVariables Variables
        {
            get { return _variables; }
        }

        public string[] GetCommandNames(string bstrOption)
        {
            return (string[])_rawCaoController.get_CommandNames(bstrOption);
        }

        public CCaoCommands Commands
        {
            get { return _commands; }
        }

        public object ID
        {
            get { return _rawCaoController.ID; }
            set { _rawCaoController.ID = value; }
        }

        /// <summary>
        /// Each Add method delegates to the matching child wrapper, which creates the COM item and
        /// adds its wrapper to that collection.
        /// </summary>
        public CCaoExtension AddExtension(string strName, string strOption)
        {
            return _extensions.Add(strName, strOption);
        }

        public CCaoFile AddFile(string strName, string strOption)
        {
            return _files.Add(strName, strOption);
        }

        public CCaoRobot AddRobot(string strName, string strOption)
        {
            return _robots.Add(strName, strOption);
        }

        public CCaoTask AddTask(string strName, string strOption)
        {
            return _tasks.Add(strName, strOption);
        }

        public CCaoVariable AddVariable(string strName, string strOption)
        {
            return _variables.Add(strName, strOption);
        }

        public CCaoCommand AddCommad(string strName, string strOption)
        {
            return _commands.Add(strName, strOption);
        }

        /// <summary>
        /// Passes the command name and parameter straight to the COM controller and returns its
        /// result unconverted.
        /// </summary>
        public object Execute(string strCommandName, object objParam)
        {
            return _rawCaoController.Execute(strCommandName, objParam);
        }

        public CCaoDisposableMessage GetMessage()
        {
            CCaoDisposableMessage message = new CCaoDisposableMessage(_rawCaoController.GetMessage());
            // This subscription lets the message ask this controller to release it and drop it
            // from the tracking list.
            message.RequestDispose += new EventHandler(message_RequestDispose);

            lock (_syncRoot)
            {
                // Pruning on each call keeps the list from growing with entries for collected
                // messages. For example, after two of five messages are collected the list holds
                // three before the new one is added.
                CleanupCreatedMessageList();
                _createdMessageList.Add(new GenericsWeakReference<CCaoDisposableMessage>(message));
            }

            return message;
        }

        /// <summary>
        /// The sender is cast to CCaoDisposableMessage, so any other sender throws
        /// InvalidCastException. The message is released first, even when the controller has
        /// already dropped its list. Its entry is then found by reference and removed, and dead
        /// entries are pruned.
        /// </summary>
        void message_RequestDispose(object sender, EventArgs e)
        {
            lock (_syncRoot)
            {
                ((CCaoDisposableMessage)sender).Release();
                // The list is null after ReleaseManagedObjects, so a late request ends here.
                if (_createdMessageList == null) return;

                GenericsWeakReference<CCaoDisposableMessage> found = null;
                foreach (GenericsWeakReference<CCaoDisposableMessage> x in _createdMessageList)
                {
                    if (x.Target == sender)
                    {
                        found = x;
                        break;
                    }
                }
                if (found != null)
                {
                    _createdMessageList.Remove(found);
                }

                CleanupCreatedMessageList();
            }
        }

        void CleanupCreatedMessageList()
        {
            lock (_syncRoot)
            {
                // The list is null after ReleaseManagedObjects; calls made after that return here
                // instead of throwing.
                if (_createdMessageList == null) return;
                // Walking backwards keeps indexes valid while RemoveAt shifts later entries down.
                for (int i = _createdMessageList.Count - 1; i >= 0; i--)
                {
                    if (_createdMessageList[i].Target == null)
                    {
                        _createdMessageList.RemoveAt(i);
                    }
                }
            }
        }

        protected override void ReleaseManagedObjects()
        {
            if (_variables != null)
            {
                _variables.Release();
            }
            _variables = null;

            if (_robots != null)
            {
                _robots.Release();
            }
            _robots = null;

            if (_files != null)
            {
                _files.Release();
            }
            _files = null;

            if (_tasks != null)
            {
                _tasks.Release();
            }
            _tasks = null;

            if (_extensions != null)
            {
                _extensions.Release();
            }
            _extensions = null;

            if (_commands != null)
            {
                _commands.Release();
            }
            _commands = null;

            // Messages still alive are released here. The list is then set to null, so later
            // dispose requests and cleanups return early.
            lock (_syncRoot)
            {
                if (_createdMessageList != null)
                {
                    foreach (GenericsWeakReference<CCaoDisposableMessage> x in _createdMessageList)
                    {
                        CCaoDisposableMessage m = x.Target;
                        if (m != null)
                        {
                            m.Release();
                        }
                    }
                }
                _createdMessageList = null;
            }

            if (_internalOnMessageEvent != null)
            {
                // GetInvocationList returns a copy, so removing handlers through OnMessage while
                // looping over it does not disturb the loop.
                Delegate[] handlers = _internalOnMessageEvent.GetInvocationList();
                foreach (Delegate handler in handlers)
                {
                    this.OnMessage -= (OnMesssageEventHandler)handler;
                }
            }
        }

        protected override void ReleaseUnmanagedObjects()
        {
            if (_rawCaoController != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoController);
            }
            _rawCaoController = null;
        }
    }

    /// <summary>
    /// Carries the message to OnMessage handlers. OnOnMessage releases that message once the
    /// handlers return, so Message must not be used afterwards.
    /// </summary>
    public class OnMessageEventArgs : EventArgs
    {
        CCaoMessage _msg;

        internal OnMessageEventArgs(CCaoMessage msg)
        {
            this._msg = msg;
        }

        public CCaoMessage Message
        {
            get
            {
                return this._msg;
            }
        }
    }
}
