/*
 * Defines three collection wrappers, for controllers, workspaces and commands, that each pair a
 * COM collection with a managed list of wrapper objects. Each Add method creates the item in the
 * COM collection first, wraps it, appends the wrapper through the inherited Add and returns it.
 * Remove and clear overrides forward to the COM collection, and the unmanaged release hands it to
 * MarshalUtil.ReleaseComObject. Only the workspaces wrapper fills its managed list, at
 * construction, from items already in the COM collection.
 */
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
    public class CCaoControllers : CCaoCollection<CCaoController>
    {
        CaoControllers _rawCaoControllers;

        internal CCaoControllers(CaoControllers ctrls)
            : base()
        {
            _rawCaoControllers = ctrls;
        }

        public CCaoController Add(string strName, string strProvider, string strMachine, string strOption)
        {
            CaoController controller = _rawCaoControllers.Add(strName, strProvider, strMachine, strOption);
            // If the COM Add throws, nothing is appended to the managed list, so the two stay
            // matched.
            CCaoController managedctrl = new CCaoController(controller);
            this.Add(managedctrl);
            return managedctrl;
        }

        protected override void ReleaseUnmanagedObjects()
        {
            if (_rawCaoControllers != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoControllers);
            }
            _rawCaoControllers = null;
        }

        protected override void RemoveRawObject(string name)
        {
            _rawCaoControllers.Remove(name);
        }

        protected override void ClearRawObject()
        {
            _rawCaoControllers.Clear();
        }
    }

    public class CCaoWorkspaces : CCaoCollection<CCaoWorkspace>
    {
        CaoWorkspaces _rawCaoWorkspaces;

        internal CCaoWorkspaces(CaoWorkspaces wss)
            : base()
        {
            _rawCaoWorkspaces = wss;

            // Count is read again on each pass. With three existing workspaces, the loop fetches
            // Item(0), Item(1) and Item(2) and wraps each one.
            for (int i = 0; i < _rawCaoWorkspaces.Count; i++)
            {
                CaoWorkspace rawws = _rawCaoWorkspaces.Item(i);
                CCaoWorkspace managedws = new CCaoWorkspace(rawws);
                Add(managedws);
            }
        }

        public CCaoWorkspace Add(string strName, string strOption)
        {
            CaoWorkspace ws = _rawCaoWorkspaces.Add(strName, strOption);
            CCaoWorkspace managedws = new CCaoWorkspace(ws);
            this.Add(managedws);
            return managedws;
        }

        protected override void ReleaseUnmanagedObjects()
        {
            if (_rawCaoWorkspaces != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoWorkspaces);
            }
            _rawCaoWorkspaces = null;
        }

        /// <summary>
        /// This touches only the COM collection. Any change to the managed list happens outside
        /// this method.
        /// </summary>
        protected override void RemoveRawObject(string name)
        {
            _rawCaoWorkspaces.Remove(name);
        }

        protected override void ClearRawObject()
        {
            _rawCaoWorkspaces.Clear();
        }
    }

    public class CCaoCommands : CCaoCollection<CCaoCommand>
    {
        CaoCommands _rawCaoCommands;

        internal CCaoCommands(CaoCommands cmds)
            : base()
        {
            _rawCaoCommands = cmds;
        }

        public CCaoCommand Add(string strName, string strOption)
        {
            // The name and option reach the COM collection unchanged. The returned COM command is
            // then wrapped and tracked in the managed list.
            CaoCommand cmd = _rawCaoCommands.Add(strName, strOption);
            CCaoCommand managedcmd = new CCaoCommand(cmd);
            this.Add(managedcmd);
            return managedcmd;
        }

        protected override void ReleaseUnmanagedObjects()
        {
            if (_rawCaoCommands != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoCommands);
            }
            _rawCaoCommands = null;
        }

        protected override void RemoveRawObject(string name)
        {
            _rawCaoCommands.Remove(name);
        }

        protected override void ClearRawObject()
        {
            _rawCaoCommands.Clear();
        }
    }
}
