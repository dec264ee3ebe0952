/*
 * Wraps a CaoExtension COM object and passes reads and writes of attribute, help, index, name,
 * tag, ID and variable names straight through to it. The variables collection is wrapped once in
 * the constructor, so Variables returns the same CCaoVariables instance until release. Release is
 * split in two: the managed override releases that wrapper, and the unmanaged one hands the COM
 * object to MarshalUtil.ReleaseComObject.
 */
using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
    public class CCaoExtension : CCaoObject
    {
        CaoExtension _rawCaoExtension = null;
        CCaoVariables _variables;

        internal CCaoExtension(CaoExtension exts)
            : base()
        {
            _rawCaoExtension = exts;
            // This reads exts.Variables at once, so a null exts throws here rather than at first
            // use.
            _variables = new CCaoVariables(exts.Variables);
        }

        public Int32 Attribute { get { return _rawCaoExtension.Attribute; } }

        public string Help { get { return _rawCaoExtension.Help; } }

        public override Int32 Index { get { return _rawCaoExtension.Index; } }

        public override string Name { get { return _rawCaoExtension.Name; } }

        public object Tag
        {
            get { return _rawCaoExtension.Tag; }
            set { _rawCaoExtension.Tag = value; }
        }

        public string[] GetVariableNames(string bstrOption)
        {
            // The COM call returns the names as an object. The cast makes them a string array and
            // throws if the runtime type differs.
            return (string[])_rawCaoExtension.get_VariableNames(bstrOption);
        }

        public CCaoVariables Variables
        {
            get { return _variables; }
        }

        public object ID
        {
            get { return _rawCaoExtension.ID; }
            set { _rawCaoExtension.ID = value; }
        }

        protected override void ReleaseManagedObjects()
        {
            if (_variables != null)
            {
                _variables.Release();
            }
            // Nulling the field after Release makes a repeated call skip the release.
            _variables = null;
        }

        protected override void ReleaseUnmanagedObjects()
        {
            if (_rawCaoExtension != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoExtension);
            }
            _rawCaoExtension = null;
        }
    }
}
