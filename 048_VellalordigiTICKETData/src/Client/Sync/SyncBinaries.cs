/*
 * Collects the binary data types (photos, voice notes, sketches, fingerprints) whose template part
 * is enabled, holding them as a work list. It also keeps a list of string keys paired with
 * exceptions that the Completed event hands to its subscribers. Each entry in _BinaryTypes links a
 * data type to the TemplateParts flag that must be enabled before that type takes part.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Communications;
using Vellalor.digiTICKET.Data.Client.Caching;
using Vellalor.digiTICKET.Data.Client.Offline.Sync;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Errors;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Query;
using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Data.Client.Sync
{
    internal class SyncBinaries
    {
        public event EventHandler<ItemEventArgs<IEnumerable<KeyValuePair<string, Exception>>>> Completed;

        /// <summary>
        /// Static and shared by every instance; each value is a single TemplateParts flag, tested
        /// against the enabled parts with a bitwise AND in the constructor.
        /// </summary>
        private static readonly IDictionary<Type, TemplateParts> _BinaryTypes = new Dictionary<Type, TemplateParts>()
                                                                                    {
                                                                                        {
                                                                                            typeof (Photo),
                                                                                            TemplateParts.IncidentPhotos
                                                                                            },
                                                                                        {
                                                                                            typeof (VoiceNote),
                                                                                            TemplateParts.IncidentVoiceNotes
                                                                                            },
                                                                                        {
                                                                                            typeof (Sketch),
                                                                                            TemplateParts.IncidentSketches
                                                                                            },
                                                                                        {
                                                                                            typeof (Fingerprint),
                                                                                            TemplateParts.PersonFingerprints
                                                                                            }
                                                                                    };

        /// <summary>
        /// Pairs a string key with the exception raised for it; this same list object is passed to
        /// Completed subscribers.
        /// </summary>
        private List<KeyValuePair<string, Exception>> _PrimaryKeysAndErrors;

        /// <summary>
        /// Work list built once per instance in the constructor; it holds only types whose template
        /// part is enabled.
        /// </summary>
        private List<Type> _RemainingTypes;

        public SyncBinaries()
        {
            _PrimaryKeysAndErrors = new List<KeyValuePair<string, Exception>>();
            _RemainingTypes = new List<Type>();

            // If AllAvaliableTemplateParts includes IncidentPhotos and PersonFingerprints but not
            // the other two flags, only Photo and Fingerprint are added here.
            foreach(KeyValuePair<Type, TemplateParts> binaryType in _BinaryTypes)
            {
                if((DataFrameworkObject.AllAvaliableTemplateParts & binaryType.Value) != TemplateParts.None)
                {
                    _RemainingTypes.Add(binaryType.Key);
                }
            }
        }


        #region Methods

        public void SyncBinaryData()
        {
        }


        #endregion

        #region Helpers

        private void SyncNextItem()
        {
            if(_RemainingTypes.Count > 0)
            {
                Type objectType = _RemainingTypes[0];
                _RemainingTypes.RemoveAt(0);

                SyncItem(objectType);
            }
            else
            {
                OnCompleted();
            }
        }

        private void SyncItem(Type type)
        {
        }


        #endregion

        #region Events


        private void OnCompleted()
        {
            // The null check stops a NullReferenceException when no handler is attached; the
            // argument is the live list, not a copy taken here.
            if (Completed != null)
            {
                Completed(this, new ItemEventArgs<IEnumerable<KeyValuePair<string, Exception>>>(_PrimaryKeysAndErrors));
            }
        }


        #endregion

    }
}
