/*
 * Keeps a CaoFiles COM collection and a managed list of CCaoFile wrappers in step. Add creates the
 * COM file, wraps it and appends the wrapper, while the remove and clear overrides forward to the
 * COM collection.
 */
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
    public class CCaoFiles : CCaoCollection<CCaoFile>
    {
        CaoFiles _rawCaoFiles;

        internal CCaoFiles(CaoFiles files)
            : base()
        {
            _rawCaoFiles = files;
        }

        internal CaoFiles RawCaoFiles { get { return _rawCaoFiles; } }

        public CCaoFile Add(string strName, string strOption)
        {
            CaoFile file = _rawCaoFiles.Add(strName, strOption);
            CCaoFile managedfile = new CCaoFile(file);
            // This resolves to the inherited one-argument Add, since this class declares only the
            // two-string overload.
            this.Add(managedfile);
            return managedfile;
        }

        protected override void ReleaseUnmanagedObjects()
        {
            if (_rawCaoFiles != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoFiles);
            }
            _rawCaoFiles = null;
        }

        protected override void RemoveRawObject(string name)
        {
            _rawCaoFiles.Remove(name);
        }

        protected override void ClearRawObject()
        {
            _rawCaoFiles.Clear();
        }
    }
}
