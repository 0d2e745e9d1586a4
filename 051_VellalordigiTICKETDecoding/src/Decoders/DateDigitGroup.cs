namespace Vellalor.digiTICKET.Decoding.Decoders
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Linq;
	using System.Text.RegularExpressions;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Providers;
	
	class DateDigitGroup : Collection<DateDigitGroupItem>
	{
		public DateTime? GetDate()
		{
			DateTime? result;
			
			switch(this.Count)
			{
				case 0:
					result = null;
					break;
				
				case 1:
					result = this[0].Result;
					break;

				default:
					var today = DateTime.Today;
				
					// When several items already hold a full date, the one closest to today in
					// either direction wins. Items without a date, and a lone four-digit year, are
					// excluded, so the year is left to the logic below.
					var first = (from x in this where x.Result.HasValue && !x.CanBeYear4 orderby Math.Abs(x.Result.GetValueOrDefault(DateTime.MinValue).Subtract(today).Days) select x).FirstOrDefault();

					if(first != null)
					{
						result = first.Result;
					}
					else
					{
						// Two loose groups are read as month/year or year/month, with day 1. For
						// example, "03 2019" gives 2019-03-01.
						if(this.Count == 2)
						{
							if(this[0].CanBeMonth && this[1].CanBeYear4)
								result = new DateTime(int.Parse(this[1].Value), int.Parse(this[0].Value), 1);
							else if(this[0].CanBeYear4 && this[1].CanBeMonth)
								result = new DateTime(int.Parse(this[0].Value), int.Parse(this[1].Value), 1);
							else
								result = null;
						}
						else
						{
							result = null;
							
							// Each window of three consecutive groups is tried as M D YYYY, then
							// as YYYY M D. An impossible combination such as 02 31 2020 throws and
							// moves on to the next window.
							for(int index = 0; index < this.Count - 2; index++)
							{
								try
								{
									if(this[index].CanBeMonth && this[index + 1].CanBeDay && this[index + 2].CanBeYear4)
									{
										result = new DateTime(int.Parse(this[index + 2].Value), int.Parse(this[index].Value), int.Parse(this[index + 1].Value));
										break;
									}
									else if(this[index].CanBeYear4 && this[index + 1].CanBeMonth && this[index + 2].CanBeDay)
									{
										result = new DateTime(int.Parse(this[index].Value), int.Parse(this[index + 1].Value), int.Parse(this[index + 2].Value));
										break;
									}
								}
								catch(Exception ex)
								{
									ex.Handle();
								}
							}
						
							// Two-digit years are only tried after no four-digit pattern matched.
							// They are expanded by the current calendar, so "05 12 99" becomes
							// 1999.
							if(!result.HasValue)
							{
								for(int index = 0; index < this.Count - 2; index++)
								{
									try
									{
										if(this[index].CanBeMonth && this[index + 1].CanBeDay && this[index + 2].CanBeYear2)
										{
											result = new DateTime(CultureInfo.CurrentCulture.Calendar.ToFourDigitYear(int.Parse(this[index + 2].Value)), int.Parse(this[index].Value), int.Parse(this[index + 1].Value));
											break;
										}
										else if(this[index].CanBeYear2 && this[index + 1].CanBeMonth && this[index + 2].CanBeDay)
										{
											result = new DateTime(CultureInfo.CurrentCulture.Calendar.ToFourDigitYear(int.Parse(this[index].Value)), int.Parse(this[index + 1].Value), int.Parse(this[index + 2].Value));
											break;
										}
									}
									catch(Exception ex)
									{
										ex.Handle();
									}
								}
							}
						}
					}
					break;
			}
			
			return result;
		}

		public static DateTime? Parse(string value)
		{
			var result = new DateDigitGroup();

			// This iterates every match of the pattern, so each run of digits is examined.
			foreach(Match group in RegexProvider.Default.GetItem(@"\d+", RegexOptions.None).Matches(value))
				if(!String.IsNullOrEmpty(group.Value))
					result.Add(new DateDigitGroupItem(group.Value));
			
			return result.GetDate();
		}
	}
}
