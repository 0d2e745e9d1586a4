namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
    using Vellalor.digiTICKET.Data;

    /// <summary>
    /// A constrained <see cref="IInputInfo"/> class that represents properties in a <see cref="IModuleData"/>
    /// instance that will have a date (composed of a month, and year) as its data.
    /// </summary>
    /// <remarks>
    /// The <see cref="PropertyInputCollection.Day"/> property will return 1.
    /// </remarks>
    public class MonthYearStartInputCollection : MonthYearInputCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MonthYearStartInputCollection"/> class.
        /// </summary>
        /// <param name="controller">
        /// The input elements controller that will be used by the <see cref="MonthYearStartInputCollection"/> instance.
        /// </param>
        /// <param name="container">
        /// A <see cref="string"/> containing a templated module property format that the <see cref="MonthYearStartInputCollection"/>
        /// properties will consume.
        /// </param>
        /// <param name="monthName">
        /// A <see cref="string"/> containing the name of the month <see cref="IInputElement"/> that will be used
        /// by the <see cref="MonthYearStartInputCollection"/> instance.
        /// </param>
        /// <param name="yearName">
        /// A <see cref="string"/> containing the name of the year <see cref="IInputElement"/> that will be used
        /// by the <see cref="MonthYearStartInputCollection"/> instance.
        /// </param>
        public MonthYearStartInputCollection(IInputElementsController controller, string container, string monthName, string yearName)
        : base(controller, container, monthName, yearName)
        { }

        /// <summary>
        /// Retrieves the day value.
        /// </summary>
        /// <param name="month">
        /// The current month value, represented as a <see cref="int"/>.
        /// </param>
        /// <param name="year">
        /// The current year value, represented as a <see cref="int"/>.
        /// </param>
        /// <returns>
        /// A <see cref="int"/> containing the day value.
        /// </returns>
        protected override int GetDay(int month, int year)
        {
            // Every month and year has a first day, so returning 1 is valid for any inputs and
            // needs neither argument. This fixes the combined date to the start of the chosen
            // month, whatever day the base class would otherwise derive.
            return 1;
        }
    }
}
