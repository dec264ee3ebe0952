/*
 * Wraps a CaoEngineStatus COM object and reads engine status through it: current and start times,
 * computer name, object counts and values by name. Each member calls straight into the COM object
 * with no caching. The unmanaged release hands that object to MarshalUtil.ReleaseComObject and
 * nulls the field.
 */
using System;
using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
    public class CCaoEngineStatus : CCaoBase
    {
        /// <summary>
        /// The wrapped COM object. It is null once ReleaseUnmanagedObjects has run, and any member
        /// that reads it after that throws NullReferenceException.
        /// </summary>
        CaoEngineStatus _rawCaoEngineStatus;

        internal CCaoEngineStatus(CaoEngineStatus status)
            : base()
        {
            _rawCaoEngineStatus = status;
        }

        public DateTime CurrentDataTime
        {
            // The COM value comes back boxed. The cast unboxes it to DateTime and throws if it
            // holds another type.
            get { return (DateTime)_rawCaoEngineStatus.CurrentDateTime; }
        }

        public string ComputerName
        {
            get { return _rawCaoEngineStatus.ComputerName; }
        }

        public Int64 ObjectCounts(string strName)
        {
            return _rawCaoEngineStatus.get_ObjectCounts(strName);
        }

        public DateTime StartDateTime
        {
            get { return (DateTime)_rawCaoEngineStatus.StartDateTime; }
        }

        public object Values(string strName)
        {
            return _rawCaoEngineStatus.get_Values(strName);
        }

        public string Version(string strName)
        {
            return _rawCaoEngineStatus.Version;
        }

        /// <summary>
        /// Nothing managed is owned here, so only the COM object needs releasing.
        /// </summary>
        protected override void ReleaseManagedObjects()
        {}

        protected override void ReleaseUnmanagedObjects()
        {
            if (_rawCaoEngineStatus != null)
            {
                MarshalUtil.ReleaseComObject(_rawCaoEngineStatus);
            }
            _rawCaoEngineStatus = null;
        }
    }
}
