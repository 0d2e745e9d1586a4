/*
 * Holds a prosecutor's role code, bar number and ORI; the role code fills in lazily from the
 * 'CaseOfficialRole' list's default and is checked against that list when set.
 */
using System;
using System.Xml.Serialization;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
    public class Prosecutor
    {
        String _type;

        public String Type
        {
            get
            {
                if (_type == null)
                {
                    ListItem defaultValue = XmlFileListManager.GetDefaultItem("CaseOfficialRole");
                    if (defaultValue != null)
                        _type = defaultValue.Code;
                }
                return _type;
            }
            set
            {
                // An unknown role code throws ArgumentException and keeps the earlier value.
                if (XmlFileListManager.VerifyCode("CaseOfficialRole", value))
                    _type = value;
                else
                    throw new ArgumentException(value + " is not a valid code for the 'CaseOfficialRole' list.");
            }
        }
        public string BarNumber { get; set; }
        /// <summary>
        /// XmlIgnore keeps ProsecutorOri out of anything XmlSerializer writes for this class, while
        /// it stays available in code.
        /// </summary>
        [XmlIgnore]
        public string ProsecutorOri { get; set; }
    }
}
