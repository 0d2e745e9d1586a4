/*
 * Holds one prior-offense record that can be filled from XML, written back to XML, graded against
 * an incident's defendant and expanded into alert rows. SetValueFromXml fills the column
 * properties one element at a time, and WriteXml writes them in a fixed order before handing off
 * to the base class. IsMatch returns Confirmed when the license number and state both match,
 * Likely when the first and last names match, and None otherwise. Values turns each
 * comma-separated code in Warnings and Citations into its own row, labelled with the AlertOn text
 * and the ordinance description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Scofflaws
{
    /// <summary>The dummy scofflaw.</summary>
    [ScofflawAttribute(Description = "Defendant Repeat Offense")]
    class DummyScofflaw : Scofflaw<Incident>
    {
        #region Constant Definitions

        /// <summary>
        /// These three names are the keys of every dictionary that Values yields.
        /// </summary>
        const string ALERT_INFO_HEADER = "AlertInfo";
        const string ALERT_ON_HEADER = "AlertOn";
        const string ALERT_TYPE_HEADER = "AlertType";
        /// <summary>
        /// These element names are shared by SetValueFromXml and WriteXml, so a renamed constant
        /// changes both the XML this class reads and the XML it writes.
        /// </summary>
        const string CITATIONS = "Citations";
        const string DL_NUMBER = "DLNumber";
        const string DL_STATE_PARAMETER_ID = "DLStateParameterId";
        const string FIRST_NAME = "FirstName";
        const string LAST_NAME = "LastName";
        const string MIDDLE_NAME = "MiddleName";
        const string SCOFFLAW_ID = "ScofflawId";
        const string WARNINGS = "Warnings";

        #endregion

        #region Custom Properties

        /// <summary>
        /// Comma-separated ordinance codes. Each piece from Split(',') is passed to OrdinanceCache
        /// untrimmed, so "A, B" looks up " B" with its leading space.
        /// </summary>
        [Column]
        public string Citations
        {
            get;
            private set;
        }

        [Column]
        public string DLNumber
        {
            get;
            private set;
        }

        /// <summary>
        /// Nullable. When it is null, AlertOn closes the license bracket without a state, and
        /// IsMatch compares it with lifted nullable equality.
        /// </summary>
        [Column]
        public int? DLStateParameterId
        {
            get;
            private set;
        }

        [Column]
        public string FirstName
        {
            get;
            private set;
        }

        [Column]
        public string LastName
        {
            get;
            private set;
        }

        [Column]
        public string MiddleName
        {
            get;
            private set;
        }

        /// <summary>Computes this instance's alert on.</summary>
        /// <value>The alert on.</value>
        string AlertOn
        {
            // The name is added only when both first and last are non-empty. For example, "Ann",
            // no middle name, "Lee", license "X1" and no state give "Ann Lee License=[X1]". With a
            // license but no name, the result starts with a space: " License=[X1]".
            get
            {
                System.Text.StringBuilder text = new System.Text.StringBuilder();

                if (!string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName))
                {
                    if (!string.IsNullOrEmpty(MiddleName))
                    {
                        text.AppendFormat("{0} {1} {2}", FirstName, MiddleName, LastName);
                    }
                    else
                    {
                        text.AppendFormat("{0} {1}", FirstName, LastName);
                    }
                }

                if (!string.IsNullOrEmpty(DLNumber))
                {
                    text.Append(" License=[" + DLNumber);
                    if (DLStateParameterId.HasValue)
                    {
                        // The state shown is the Text of the parameter looked up by id, not the id
                        // itself.
                        text.AppendFormat("/{0}]", ParameterCache.Default.Lookup(DLStateParameterId.Value).Text);
                    }
                    else
                    {
                        text.Append(']');
                    }
                }

                return text.ToString();
            }
        }

        #endregion

        #region Column Properties

        protected override object PKeyValue
        {
            get
            {
                // Zero stands for "no key" in both directions: a zero id reads back as null, and
                // setting null stores 0.
                return ScofflawId == 0 ? null : (object)ScofflawId;
            }
            set
            {
                ScofflawId = value == null ? 0 : (int)value;
            }
        }

        [PrimaryKeyColumn]
        public int ScofflawId
        {
            get;
            private set;
        }

        [Column]
        public string Warnings
        {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// This is a lazy iterator, so the work runs again on each enumeration, and AlertOn is
        /// rebuilt for every row. All warning rows come before all citation rows. For example,
        /// Warnings "W1,W2" and Citations "C1" yield three rows. A null or empty list yields none.
        /// </summary>
        public override IEnumerable<IDictionary<string, object>> Values
        {
            get
            {
                if (!string.IsNullOrEmpty(Warnings))
                {
                    foreach (string warningCode in Warnings.Split(',').ToList())
                    {
                        yield return new Dictionary<string, object>
                        {
                            { ALERT_ON_HEADER, AlertOn },
                            { ALERT_TYPE_HEADER, "Warning" },
                            { ALERT_INFO_HEADER, OrdinanceCache.Default.Lookup(warningCode).Description }
                        };
                    }
                }

                if (!string.IsNullOrEmpty(Citations))
                {
                    foreach (string citationCode in Citations.Split(',').ToList())
                    {
                        yield return new Dictionary<string, object>
                        {
                            { ALERT_ON_HEADER, AlertOn },
                            { ALERT_TYPE_HEADER, "Citation" },
                            { ALERT_INFO_HEADER, OrdinanceCache.Default.Lookup(citationCode).Description }
                        };
                    }
                }
            }
        }

        /// <summary>
        /// License and name checks use exact, case-sensitive string equality. The license check
        /// runs first, so a defendant who matches on both is reported as Confirmed, never Likely.
        /// </summary>
        public override MatchType IsMatch(Incident value)
        {
            if (value != null && value.Defendant != null)
            {
                // compare dl number and state
                if (value.Defendant.DLNumber == DLNumber && value.Defendant.DLStateParameterId == DLStateParameterId)
                {
                    return MatchType.Confirmed;
                }

                //compare first and last name
                if (((Person)value.Defendant).FirstName == FirstName && ((Person)value.Defendant).LastName == LastName)
                {
                    return MatchType.Likely;
                }
            }

            return MatchType.None;
        }

        protected override void SetValueFromXml(System.Xml.XmlReader reader)
        {
            // Each ReadElementContentAs call consumes the whole element. Names not listed here go
            // to the base class, so shared columns are still read.
            switch (reader.Name)
            {
                case SCOFFLAW_ID:
                    ScofflawId = reader.ReadElementContentAsInt();
                    break;
                case FIRST_NAME:
                    FirstName = reader.ReadElementContentAsString();
                    break;
                case MIDDLE_NAME:
                    MiddleName = reader.ReadElementContentAsString();
                    break;
                case LAST_NAME:
                    LastName = reader.ReadElementContentAsString();
                    break;
                case DL_NUMBER:
                    DLNumber = reader.ReadElementContentAsString();
                    break;
                case DL_STATE_PARAMETER_ID:
                    // The int read puts a value into the nullable property; only an absent element
                    // leaves the property null.
                    DLStateParameterId = reader.ReadElementContentAsInt();
                    break;
                case WARNINGS:
                    Warnings = reader.ReadElementContentAsString();
                    break;
                case CITATIONS:
                    Citations = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WriteXml(System.Xml.XmlWriter writer)
        {
            // These items are written before the base class writes its own, in the same set of
            // names that SetValueFromXml accepts.
            writer.AddItem(SCOFFLAW_ID, ScofflawId);
            writer.AddItem(FIRST_NAME, FirstName);
            writer.AddItem(MIDDLE_NAME, MiddleName);
            writer.AddItem(LAST_NAME, LastName);
            writer.AddItem(DL_NUMBER, DLNumber);
            // The explicit int type argument selects the AddItem overload that takes the nullable
            // state id.
            writer.AddItem<int>(DL_STATE_PARAMETER_ID, DLStateParameterId);
            writer.AddItem(WARNINGS, Warnings);
            writer.AddItem(CITATIONS, Citations);
            base.WriteXml(writer);
        }
    }
}
