/*
 * Hands out sequential string IDs to objects, numbered separately for each prefix. It records both
 * an ID-to-object map and a per-prefix object-to-ID map, so either side can be looked up later. An
 * object may hold one ID for each distinct prefix, and all counters live in the instance, so IDs
 * are unique only within one manager.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.Activity.Exporting.ShowMe_1_1
{
    internal class XmlIDManager
    {
        /// <summary>
        /// Last number issued for each prefix; a null prefix is stored under the empty string.
        /// </summary>
        private Dictionary<string, int> _AssignedIDs = new Dictionary<string, int>();
        private Dictionary<string, object> _IdToObject = new Dictionary<string, object>();
        /// <summary>
        /// Keyed by the object itself with its own equality, so objects that compare equal share
        /// one entry.
        /// </summary>
        private Dictionary<object, Dictionary<string, string>> _ObjectToId = new Dictionary<object, Dictionary<string, string>>();

        /// <summary>
        /// Example: AssignID(a, "Case") gives "Case_ID_1", AssignID(b, "Case") gives "Case_ID_2",
        /// AssignID(a, "Charge") gives "Charge_ID_1", and a null prefix gives "_ID_1".
        /// </summary>
        public string AssignID(object o, string prefix = null)
        {
            // Assigning the same object twice under the same prefix throws, with null and empty
            // prefixes counting as the same.
            if (_ObjectToId.ContainsKey(o) && _ObjectToId[o] != null && _ObjectToId[o].ContainsKey(prefix ?? ""))
            {
                throw new ArgumentException("The supplied object is already assigned an ID with the requested prefix. Multiple ID assignments are not allowed for the same object with the same prefix.");
            }

            if (prefix == null)
            {
                prefix = "";
            }

            if (!_AssignedIDs.ContainsKey(prefix))
            {
                _AssignedIDs[prefix] = 0;
            }
            _AssignedIDs[prefix]++;

            var id = string.Join("_", prefix, "ID", _AssignedIDs[prefix].ToString());

            _IdToObject[id] = o;
            if (!_ObjectToId.ContainsKey(o))
            {
                _ObjectToId[o] = new Dictionary<string, string>();
            }
            _ObjectToId[o][prefix] = id;

            return id;
        }

        public string LookupID(object o, string prefix = null)
        {
            // A null prefix is matched as the empty string, the same key AssignID stores it under.
            if (prefix == null)
            {
                prefix = "";
            }

            if (_ObjectToId.ContainsKey(o) && _ObjectToId[o] != null && _ObjectToId[o].ContainsKey(prefix))
            {
                return _ObjectToId[o][prefix];
            }

            return null;
        }

        /// <summary>
        /// Returns null for an unknown ID rather than throwing.
        /// </summary>
        public object LookupObject(string ID)
        {
            if (_IdToObject.ContainsKey(ID))
            {
                return _IdToObject[ID];
            }
            return null;
        }
    }
}
