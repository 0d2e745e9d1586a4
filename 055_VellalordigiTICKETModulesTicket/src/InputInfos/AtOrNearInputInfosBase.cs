/*
 * Declares the contract for a set of typed inputs that describe one at-or-near location: five
 * category pickers, street address parts, a cross street set (the X-prefixed members), area,
 * other, city, state and zip. Every member is abstract and read-only, so a derived collection
 * decides how each input is created. The only constructor is protected and hands the module to
 * InputInfoCollection.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Interaction;

namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
    public abstract class AtOrNearInputInfosBase : InputInfoCollection
    {
        /// <summary>
        /// The category and state inputs carry Parameter values, while every other input here
        /// carries a string.
        /// </summary>
        public abstract IInputInfo<Parameter> Category1 { get; }
        public abstract IInputInfo<Parameter> Category2 { get; }
        public abstract IInputInfo<Parameter> Category3 { get; }
        public abstract IInputInfo<Parameter> Category4 { get; }
        public abstract IInputInfo<Parameter> Category5 { get; }
        public abstract IInputInfo<string> NumberRange { get; }
        public abstract IInputInfo<string> PreDirection { get; }
        public abstract IInputInfo<string> Name { get; }
        public abstract IInputInfo<string> Suffix { get; }
        public abstract IInputInfo<string> PostDirection { get; }
        public abstract IInputInfo<string> OccupancyCode { get; }
        public abstract IInputInfo<string> OccupancyNumber { get; }
        public abstract IInputInfo<string> XPreDirection { get; }
        public abstract IInputInfo<string> XName { get; }
        public abstract IInputInfo<string> XSuffix { get; }
        public abstract IInputInfo<string> XPostDirection { get; }
        public abstract IInputInfo<string> Area { get; }
        public abstract IInputInfo<string> Other { get; }
        public abstract IInputInfo<string> City { get; }
        public abstract IInputInfo<Parameter> State { get; }
        public abstract IInputInfo<string> ZipCode { get; }

        protected AtOrNearInputInfosBase(IModuleInternal module) : base(module) { }
    }
}
