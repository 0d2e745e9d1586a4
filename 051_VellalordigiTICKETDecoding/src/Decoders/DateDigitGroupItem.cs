/*
 * Sorts one run of digits into the date parts it could be, judging by its length and leading
 * digits. When the run alone forms a complete date, it parses that date straight away. The
 * constructor runs this check once, so every flag and the result are fixed after construction and
 * are read-only from outside.
 */
namespace Vellalor.digiTICKET.Decoding.Decoders
{
	using System;
	using Vellalor.digiTICKET.Utilities;
	
	class DateDigitGroupItem
	{
		#region Fields

		bool canBeDay;
		bool canBeFullDate;
		bool canBeMonth;
		bool canBeYear2;
		bool canBeYear4;
		DateTime? result;
		string value;
		
		#endregion
		
		#region Constructor
		
		/// <summary>
		/// value must not be null, because its characters are read at once. It is stored before the
		/// check runs so that the four-digit case can parse it back from Value.
		/// </summary>
		public DateDigitGroupItem(string value)
		{
			this.Value = value;
			this.EvaluateDigitGroup(value.ToCharArray());
		}
		
		#endregion
		
		#region Methods
		
		static bool CheckDay2(char[] value, int startIndex)
		{
			// Accepts a first digit below 3, or a 3 followed by a digit below 3. So "29" and "31"
			// pass and "35" fails; whether the day fits its month is left to the DateTime
			// constructor.
			return (value[startIndex] < '3' ||
			        (value[startIndex] == '3' && value[startIndex + 1] < '3'));
		}
		
		static bool CheckMonth2(char[] value, int startIndex)
		{
			// Accepts a leading 0, or a 1 followed by 0, 1 or 2. So "09" and "12" pass and "13"
			// fails.
			return (value[startIndex] < '1' ||
			        (value[startIndex] == '1' && value[startIndex + 1] < '3'));
		}
		
		static bool CheckYear4(char[] value, int startIndex)
		{
			// Only the leading digit is checked, so any four digits starting with 1 or 2 count as
			// a year.
			return (value[startIndex] == '1' ||
			        value[startIndex] == '2');
		}
		
		void EvaluateDigitGroup(char[] value)
		{
			try
			{
				switch(value.Length)
				{
					// A single digit could be a day, a month or a two-digit year. Lengths 3, 5, 7
					// and above 8 match no case, so every flag stays false and there is no result.
					case 1:
						this.CanBeDay = true;
						this.CanBeMonth = true;
						this.CanBeYear2 = true;
						break;
	
					case 2:
						// Month is tested first because every month-shaped pair is also
						// day-shaped. For example, "25" fails the month test and passes the day
						// test, so it may be a day or a year, while "45" can only be a two-digit
						// year.
						if(CheckMonth2(value, 0))
						{
							this.CanBeDay = true;
							this.CanBeMonth = true;
							this.CanBeYear2 = true;
						}
						else if(CheckDay2(value, 0))
						{
							this.CanBeDay = true;
							this.CanBeYear2 = true;
						}
						else
						{
							this.CanBeYear2 = true;
						}
						break;
					
					case 4:
						if(CheckYear4(value, 0))
						{
							this.CanBeYear4 = true;
							this.Result = new DateTime(int.Parse(this.Value), 1, 1);
						}
						break;
	
					// Six digits are read as a month followed by a four-digit year, and give the
					// first day of that month.
					case 6:
						if(CheckMonth2(value, 0) && CheckYear4(value, 2))
						{
							this.Result = new DateTime(int.Parse(new string(value, 2, 4)), int.Parse(new string(value, 0, 2)), 1);
						}
						break;
	
					// Eight digits are tried as month-day-year first, then as year-month-day. A
					// run starting with "13" fails the month test and falls through to the
					// year-first layout.
					case 8:
						if(CheckMonth2(value, 0) && CheckDay2(value, 2) && CheckYear4(value, 4))
						{
							this.Result = new DateTime(int.Parse(new string(value, 4, 4)), int.Parse(new string(value, 0, 2)), int.Parse(new string(value, 2, 2)));
						}
						else if(CheckYear4(value, 0) && CheckMonth2(value, 4) && CheckDay2(value, 6))
						{
							this.Result = new DateTime(int.Parse(new string(value, 0, 4)), int.Parse(new string(value, 4, 2)), int.Parse(new string(value, 6, 2)));
						}
						break;
				}
			}
			catch(Exception ex)
			{
				// The DateTime constructor throws for a day past the end of its month, so such a
				// run ends with no result instead of raising an error.
				this.Result = null;
				ex.Handle();
			}
		}
		
		#endregion
		
		public bool CanBeDay
		{
			get 
			{ 
				return this.canBeDay; 
			}
			private set
			{ 
				this.canBeDay = value; 
			}
		}

		public bool CanBeFullDate
		{
			get 
			{ 
				return this.canBeFullDate; 
			}
			private set
			{ 
				this.canBeFullDate = value; 
			}
		}

		public bool CanBeMonth
		{
			get 
			{ 
				return this.canBeMonth; 
			}
			private set
			{ 
				this.canBeMonth = value; 
			}
		}

		public bool CanBeYear2
		{
			get 
			{ 
				return this.canBeYear2; 
			}
			private set
			{ 
				this.canBeYear2 = value; 
			}
		}

		public bool CanBeYear4
		{
			get 
			{ 
				return this.canBeYear4; 
			}
			private set
			{ 
				this.canBeYear4 = value; 
			}
		}

		public DateTime? Result
		{
			get 
			{ 
				return this.result; 
			}
			private set
			{ 
				this.result = value; 
			}
		}
		
		public string Value
		{
			get 
			{ 
				return this.value; 
			}
			private set
			{ 
				this.value = value; 
			}
		}
	}
}
