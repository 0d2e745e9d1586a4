/*============================================================
** 
** Class:  CallContext
**
** Purpose: Provides methods to store properties that are 
**          call context specific (i.e similar to TLS but 
**          flows properly over async calls)
**
===========================================================*/

namespace System.Runtime.Remoting.Messaging {
    using System.Runtime.Remoting.Messaging;
    using System.Collections;
    using System;    
    using System.Runtime.Remoting;
    using System.Security.Permissions;
    using System.Runtime.InteropServices;


    /// <summary>
    /// Holds named values per logical call in a lazily created Hashtable, plus a remoting record
    /// carrying one call identifier.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed class LogicalCallContext : ICloneable
    {
        /// <summary>
        /// Stays null until the first SetData, so every reader checks for null first.
        /// </summary>
        private Hashtable _data;
        private CallContextRemotingData _remotingData = new CallContextRemotingData();

         //////////////////////////////////////////////////////////////////////
         // Constructors
         internal LogicalCallContext(){}

         //////////////////////////////////////////////////////////////////////
         // Instance Methods
         public bool HasInfo {
             get {
                 // False both before any SetData and after every name has been freed.
                 return _data != null && _data.Count > 0;
             }
         }

         //////////////////////////////////////////////////////////////////////
         public void FreeNamedDataSlot(string name) {
             if (_data != null) {
                 _data.Remove(name);
             }
         }


         //////////////////////////////////////////////////////////////////////
         public Object GetData(string name) {
             // A missing name also yields null, so a stored null and an absent entry look the
             // same.
             return (_data != null) ? _data[name] : null;
         }

         //////////////////////////////////////////////////////////////////////
         public void SetData(String name, Object data) {
             if(_data == null)
                 _data = new Hashtable();

             // Setting an existing name replaces its value instead of adding a duplicate.
             _data[name] = data;
         }

         //////////////////////////////////////////////////////////////////////
         public Object Clone()
         {
             LogicalCallContext newCallCtx = new LogicalCallContext();

			 // The remoting record is copied, so changing the clone's call identifier leaves this
			 // instance alone.
			 newCallCtx._remotingData = (CallContextRemotingData)_remotingData.Clone();
			 if (_data != null)
			 {
				 // Hashtable.Clone copies only the table, so the clone and the original share the
				 // stored value objects, although names can be added or removed independently.
				 newCallCtx._data = (Hashtable)_data.Clone();
			 }
             return newCallCtx;
         }

        /// <summary>
        /// Returns and replaces the live table, not a copy; assigning null empties the context for
        /// HasInfo and GetData.
        /// </summary>
        internal Hashtable Datastore {
            get {
                return _data;
            }
            set {
                _data = value;
            }        
        } //Datastore
    }

    [Serializable]
    internal class CallContextRemotingData : ICloneable
    {
        private String _logicalCallID;

        public String LogicalCallID 
        {
            get { return _logicalCallID; }
            set { _logicalCallID = value; }
        }

        public Object Clone()
        {
            CallContextRemotingData ccRemotingData = new CallContextRemotingData();
            // A string copy is enough here because strings are immutable.
            ccRemotingData._logicalCallID = _logicalCallID;
            return ccRemotingData;
        }
    }
}
