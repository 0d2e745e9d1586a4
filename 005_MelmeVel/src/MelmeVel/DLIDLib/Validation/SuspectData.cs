using System;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic;
using DriverLicense;

namespace MelmeVel.DLIDLib.Validation
{
    /// <summary>
    /// Stores information about data this library suspects to be incorrect based on AAMVA 2010G specifications.
    /// </summary>
    public class SuspectData
    {
        private SuspicionCode _code;
        private SuspicionType _type;
        private SuspicionLevel _level;
        private RecommendedActions _actions;
        private object[] _args;
        private string _description;

        /// <summary>
        /// The code packs several parts into one value. The low 20 bits are the code itself, then
        /// the actions (mask 0xF00000), the type (mask 0xF000000) and the level (mask 0x70000000).
        /// The description stays null, so Description depends on the resource lookup.
        /// </summary>
        internal SuspectData(SuspicionCode code, params object[] args)
        {
            // Masking removes the level, type and action bits, so Code compares and prints as the
            // bare identifier that is used as the resource key.
            _code = code & (SuspicionCode)0xFFFFF;
            _args = args;
            _level = (SuspicionLevel)((int)code & 0x70000000);
            _type = (SuspicionType)((int)code & 0xF000000);
            _actions = (RecommendedActions)((int)code & 0xF00000);
        }

        internal SuspectData(string description,
            SuspicionLevel level,
            SuspicionType type,
            RecommendedActions actions,
            params object[] args)
        {
            _description = description;
            _level = level;
            _type = type;
            _actions = actions;
            _args = args;
        }

        /// <summary>
        /// A description with no code defaults to low level, unspecified type and no actions.
        /// </summary>
        internal SuspectData(string description, params object[] args)
        {
            _description = description;
            _level = SuspicionLevel.Low;
            _type = SuspicionType.Unspecified;
            _actions = RecommendedActions.None;
            _args = args;
        }
        /// <summary>
        /// Gets the code associated with this <see cref="SuspectData"/>, if known.
        /// </summary>
        public SuspicionCode Code { get { return _code; } }
        /// <summary>
        /// Gets the type of suspicion raised by this instance of <see cref="SuspectData"/>.
        /// </summary>
        public SuspicionType SuspicionType { get { return _type; } }
        /// <summary>
        /// Gets the level of suspicion raised. Does not reflect intrinsic confidence in data.
        /// </summary>
        public SuspicionLevel SuspicionLevel { get { return _level; } }
        /// <summary>
        /// Gets the recommended actions associated with this suspicion for use by implementing software.
        /// </summary>
        public RecommendedActions RecommendedActions { get { return _actions; } }
        /// <summary>
        /// Gets the argument list that will be used to populate the <see cref="Description">Description's</see>
        /// format string.
        /// </summary>
        public Object[] Args { get { return (object[])_args.Clone(); ; } }
        /// <summary>
        /// Gets a description of the suspicion raised, if known.
        /// </summary>
        public string Description
        {
            // Args and Description both read _args directly, so a null args array would throw
            // here.
            get
            {
                string desc;
                if (_code != SuspicionCode.Unspecified)
                {
                    // The resource lookup is keyed by the enum name. If no resource is found, the
                    // stored description is used instead.
                    desc = ConfigurationModule.Resources.GetString(_code.ToString());
                    if (string.IsNullOrEmpty(desc))
                        desc = _description;
                }
                else
                    desc = _description;

                // If the text has a {0} placeholder, the arguments are formatted into it.
                // Otherwise they are added in brackets, so they are never silently dropped.
                if (!string.IsNullOrEmpty(desc))
                    if (_args.Length > 0)
                        if (desc.Contains(@"{0}"))
                            return string.Format(LicensingModule.Culture, desc, _args);
                        else
                            return desc + @" [" + Strings.Join(_args, ", ") + @"]";
                    else
                        return desc;
                else if (_args.Length > 0)
                    return @"No default description for code specified; argument list: " + Strings.Join(_args, ", ");
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets a string representation of this instance of <see cref="SuspectData"/>.
        /// </summary>
        public override string ToString()
        {
            string desc = Description;
            if (desc != null)
                return string.Format(LicensingModule.Culture,
                    @"Code: {0}, Type: {1}, Level: {2}, Desc: {3}, Action: {4}",
                    Code.ToString(),
                    this.SuspicionType.ToString(),
                    this.SuspicionLevel.ToString(),
                    desc,
                    this.RecommendedActions.ToString());
            else
                return string.Format(LicensingModule.Culture,
                    @"Code: {0}, Type: {1}, Level: {2}, Action: {3}",
                    Code.ToString(),
                    this.SuspicionType.ToString(),
                    this.SuspicionLevel.ToString(),
                    this.RecommendedActions.ToString());
        }
    }
}
