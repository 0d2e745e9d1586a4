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

            Assert.Equal(new[] { 1, 4, 5 }, dates.Select(x => x.Day).ToArray());
            Assert.All(dates, x => Assert.Equal(new TimeSpan(9, 30, 0), x.TimeOfDay));
        }
    }
}
