/*
 * Classifies one run of digits by its length and leading digits into the roles it could play in a
 * date, and parses it into a date when the run is complete on its own. The constructor records the
 * text and classifies it once. The flags and Result can't be set from outside and are combined by
 * DateDigitGroup.GetDate. Runs whose length is not 1, 2, 4, 6 or 8 get no flags and no Result.
 */
using System;

namespace Vellalor.Activity.digiTICKET.Decoding.Decoders
{
    internal class DateDigitGroupItem
    {
        #region Constructors and Destructors (1) 

        /// <summary>
        /// Value must be set before evaluation because the four-digit case parses the Value
        /// property rather than the character array.
        /// </summary>
        public DateDigitGroupItem(string value)
        {
            Value = value;
            EvaluateDigitGroup(value.ToCharArray());
        }

        #endregion Constructors and Destructors

        #region Properties (7) 

        public bool CanBeDay
        {
            get;
            private set;
        }

        public bool CanBeFullDate
        {
            get;
            private set;
        }

        public bool CanBeMonth
        {
            get;
            private set;
        }

        public bool CanBeYear2
        {
            get;
            private set;
        }

        public bool CanBeYear4
        {
            get;
            private set;
        }

        public DateTime? Result
        {
            get;
            private set;
        }

        public string Value
        {
            get;
            private set;
        }

        #endregion Properties

        #region Methods (4) 

        // Private Methods (1) 

        private void EvaluateDigitGroup(char[] value)
        {
            // An exception while building a date, such as "02302020" for 30 February, leaves
            // Result null, and any flags already set stay set.
            try
            {
                switch (value.Length)
                {
                    // A single digit is accepted as day, month or two-digit year without checks.
                    case 1:
                        CanBeDay = true;
                        CanBeMonth = true;
                        CanBeYear2 = true;
                        break;

                    // The month test comes first: "07" or "12" can take any of the three roles,
                    // "25" passes only the day test and becomes day or year, and "45" can only be
                    // a two-digit year.
                    case 2:
                        if (CheckMonth2(value, 0))
                        {
                            CanBeDay = true;
                            CanBeMonth = true;
                            CanBeYear2 = true;
                        }
                        else if (CheckDay2(value, 0))
                        {
                            CanBeDay = true;
                            CanBeYear2 = true;
                        }
                        else
                        {
                            CanBeYear2 = true;
                        }
                        break;

                    case 4:
                        // Only the first digit is checked, so any run from "1000" to "2999" is a
                        // year, while "0999" or "3000" gets no flags at all.
                        if (CheckYear4(value, 0))
                        {
                            CanBeYear4 = true;
                            // The four digits are taken as a year, so "2021" gives
                            // 1 January 2021.
                            Result = new DateTime(int.Parse(Value), 1, 1);
                        }
                        break;

                    case 6:
                        // Six digits are read only as MMYYYY, so "032021" gives 1 March 2021. No
                        // year flag is set, so GetDate ranks this item as a full date.
                        if (CheckMonth2(value, 0) && CheckYear4(value, 2))
                        {
                            Result = new DateTime(int.Parse(new string(value, 2, 4)), int.Parse(new string(value, 0, 2)), 1);
                        }
                        break;

                    case 8:
                        // MMDDYYYY is tried before YYYYMMDD. "12252020" gives 25 December 2020,
                        // while "20201225" fails the month test at position 0 and falls through to
                        // the second form.
                        if (CheckMonth2(value, 0) && CheckDay2(value, 2) && CheckYear4(value, 4))
                        {
                            Result = new DateTime(int.Parse(new string(value, 4, 4)), int.Parse(new string(value, 0, 2)), int.Parse(new string(value, 2, 2)));
                        }
                        else if (CheckYear4(value, 0) && CheckMonth2(value, 4) && CheckDay2(value, 6))
                        {
                            Result = new DateTime(int.Parse(new string(value, 0, 4)), int.Parse(new string(value, 4, 2)), int.Parse(new string(value, 6, 2)));
                        }
                        break;
                }
            }
            catch (Exception)
            {
                Result = null;
            }
        }

        // Private Methods (3) 

        private static bool CheckDay2(char[] value, int startIndex)
        {
            // Compares characters by their ordinal value, reading the second character only when
            // the first is '3'.
            return (value[startIndex] < '3' || (value[startIndex] == '3' && value[startIndex + 1] < '3'));
        }

        private static bool CheckMonth2(char[] value, int startIndex)
        {
            // Accepts a leading '0', or a '1' followed by a digit below '3', so "07" and "12" pass
            // while "13" fails.
            return (value[startIndex] < '1' || (value[startIndex] == '1' && value[startIndex + 1] < '3'));
        }

        private static bool CheckYear4(char[] value, int startIndex)
        {
            // Looks at the first character only; the other three digits are not checked.
            return (value[startIndex] == '1' || value[startIndex] == '2');
        }

        #endregion Methods
    }
}
