/*
 * Expands court date rules into concrete sitting dates and asks a court for its next available
 * date, covering weekday recurrence, end dates, lead days and a day taken out by a second rule.
 */
using System;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Xunit;

namespace Data.Tests
{
    public class CourtDateRuleTests
    {
        [Fact]
        public void WeekdayRuleSitsOnWeekdaysOnlyUntilItsEndDate()
        {
            var rule = new CourtDateRule
            {
                StartDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 5), Time = new DateTime(2024, 1, 1, 9, 30, 0),
                Recurrence = Recurrence.Daily, Pattern = (int)PatternDaily.Weekdays, Is5DayWeek = true, Docket = 1,
            };

            var dates = rule.GetCourtDates().ToArray();

            // 1 March 2024 is a Friday, so the weekdays from the 1st to the 5th are the 1st, 4th
            // and 5th; only the time of day of Time carries over.
            Assert.Equal(new[] { 1, 4, 5 }, dates.Select(x => x.Day).ToArray());
            Assert.All(dates, x => Assert.Equal(new TimeSpan(9, 30, 0), x.TimeOfDay));
        }

        [Fact]
        public void NextCourtDateCountsLeadWorkdaysAndSkipsNonWorkingDays()
        {
            var court = new Court { LeadDays = 1, IsLead5DayWeek = true };
            court.CourtDateRules.Add(new CourtDateRule
            {
                StartDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 15), Time = new DateTime(2024, 1, 1, 9, 30, 0),
                Recurrence = Recurrence.Daily, Pattern = (int)PatternDaily.Weekdays, Is5DayWeek = true, Docket = 5,
            });
            court.CourtDateRules.Add(new CourtDateRule { StartDate = new DateTime(2024, 3, 5), EndDate = new DateTime(2024, 3, 5), Docket = 0 });

            // One lead workday from Friday evening skips the weekend to Monday the 4th; from
            // Monday it is Tuesday the 5th, which the Docket 0 rule removes, so Wednesday the 6th
            // follows.
            Assert.Equal(new DateTime(2024, 3, 4, 9, 30, 0), court.GetNextAvailableCourtDate(new DateTime(2024, 3, 1, 22, 0, 0)));
            Assert.Equal(new DateTime(2024, 3, 6, 9, 30, 0), court.GetNextAvailableCourtDate(new DateTime(2024, 3, 4)));
            Assert.DoesNotContain(new DateTime(2024, 3, 5), court.GetAvailableCourtDates());
            // One lead workday from Friday the 15th reaches Monday the 18th, past the rules' end
            // dates, so there is no next date.
            Assert.Null(court.GetNextAvailableCourtDate(new DateTime(2024, 3, 15)));
        }
    }
}
