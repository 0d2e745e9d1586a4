using System;
using System.Linq;
using App;

namespace MelmeVel.DLIDLib.Validation
{
    /// <summary>
    /// Client suspicion data object.
    /// </summary>
    public class SuspectData
    {
        /// <summary>
        /// Creates a new SuspectData object from the according internal suspicion code.
        /// </summary>
        /// <param name="Code">Suspicion code.</param>
        /// <param name="Args">Arguments to apply to the description.</param>
        internal SuspectData(SuspicionCode Code, params object[] Args)
        {
            // The stored code keeps only the low 20 bits, while level, type and recommended
            // actions come from separate high bit fields of the same value.
            m_Code = Code & (SuspicionCode)0xFFFFF;
            m_Args = Args;

            // Bits 28 to 30 hold the level, bits 24 to 27 the type and bits 20 to 23 the
            // recommended actions; the low 20 bits stay in the code.
            m_SuspicionLevel = (SuspicionLevel)((int)Code & 0x70000000);
            m_SuspicionType = (SuspicionType)((int)Code & 0x0F000000);
            m_RecommendedActions = (RecommendedActions)((int)Code & 0x00F00000);
        }

        /// <summary>
        /// Creates a new SuspectData object with a custom description. This overload is not necessarily intended for users.
        /// </summary>
        /// <param name="OverrideDescription">Custom description.</param>
        /// <param name="SuspicionLevel">Level of the suspicion.</param>
        /// <param name="SuspicionType">Type of the suspicion.</param>
        /// <param name="RecommendedActions">Recommended actions.</param>
        /// <param name="Args">Arguments to apply to the description.</param>
        internal SuspectData(string OverrideDescription, SuspicionLevel SuspicionLevel, SuspicionType SuspicionType, RecommendedActions RecommendedActions, params object[] Args)
        {
            m_OverrideDescription = OverrideDescription;
            m_SuspicionLevel = SuspicionLevel;
            m_SuspicionType = SuspicionType;
            m_RecommendedActions = RecommendedActions;
            m_Args = Args;
        }

        /// <summary>
        /// Creates a new SuspectData object with a custom description. This overload is not necessarily intended for users.
        /// </summary>
        /// <param name="OverrideDescription">Custom description.</param>
        /// <param name="Args">Arguments to apply to the description.</param>
        internal SuspectData(string OverrideDescription, params object[] Args)
        {
            m_OverrideDescription = OverrideDescription;
            m_SuspicionLevel = SuspicionLevel.Low;
            m_SuspicionType = SuspicionType.Unspecified;
            m_RecommendedActions = RecommendedActions.None;
            m_Args = Args;
        }

        /// <summary>
        /// Enumeration code for the suspicion.
        /// </summary>
        public SuspicionCode Code
        {
            get { return m_Code; }
        }

        /// <summary>
        /// Suspicion type.
        /// </summary>
        public SuspicionType SuspicionType
        {
            get { return m_SuspicionType; }
        }

        /// <summary>
        /// Suspicion level.
        /// </summary>
        public SuspicionLevel SuspicionLevel
        {
            get { return m_SuspicionLevel; }
        }

        /// <summary>
        /// Recommended action.
        /// </summary>
        public RecommendedActions RecommendedActions
        {
            get { return m_RecommendedActions; }
        }

        /// <summary>
        /// Arguments to apply to the description.
        /// </summary>
        public object[] Args
        {
            // A copy is returned so callers cannot alter the stored arguments.
            get { return (object[])m_Args.Clone(); }
        }

        /// <summary>
        /// Human-generated description of the Suspect Data object.
        /// </summary>
        public string Description
        {
            get
            {
                string Value;

                // The override constructors leave the code at 0, so their own text is used.
                if (m_Code == 0) //Override method does not set a Suspicion Code.
                    Value = m_OverrideDescription;
                else
                {
                    Value = App.Strings.SuspicionTexts.GetString(m_Code.ToString());

                    // A coded entry with no localized text falls back to the override description,
                    // which is null for the code-based constructor.
                    if (string.IsNullOrEmpty(Value))
                        Value = m_OverrideDescription;
                }

                if (string.IsNullOrEmpty(Value)==false)
                {
                    if (m_Args.Length > 0)
                    {
                        // Arguments fill placeholders when the text has them; otherwise they are
                        // appended after a colon and separated by spaces.
                        if (Value.Contains("{0}"))
                            return string.Format(SharedState.Culture, Value, m_Args);
                        else
                            return Value + ": " + Microsoft.VisualBasic.Strings.Join(m_Args, " "); //Using join so I don't mod the values at all.
                    }
                    else
                        return Value;
                }
                else
                {
                    // With neither text nor arguments the description is null, and ToString then
                    // leaves out the description part.
                    if (m_Args.Length > 0)
                        return "Custom Description: " + Microsoft.VisualBasic.Strings.Join(m_Args, " "); //Using join so I don't mod the values at all.
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// Human readable description of the object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string desc = Description;

            if (desc != null)
                return string.Format(SharedState.Culture, "Code: {0} Type: {1} Level: {2} Description: {3} Actions: {4}", Code.ToString(), SuspicionType.ToString(), SuspicionLevel.ToString(), desc, RecommendedActions.ToString());
            else
                return string.Format(SharedState.Culture, "Code: {0} Type: {1} Level: {2} Actions: {3}", Code.ToString(), SuspicionType.ToString(), SuspicionLevel.ToString(), RecommendedActions.ToString());
        }

        SuspicionCode m_Code;
        SuspicionType m_SuspicionType;
        SuspicionLevel m_SuspicionLevel;
        RecommendedActions m_RecommendedActions;
        object[] m_Args;
        string m_OverrideDescription;
    }
}
