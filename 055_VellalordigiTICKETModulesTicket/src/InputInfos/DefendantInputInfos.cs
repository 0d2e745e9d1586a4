/*
 * Builds the defendant's set of form inputs on top of the shared person inputs. The constructor
 * hands the base class the control names for name, address line, city, state and zip, then creates
 * one typed input per defendant-only control, keyed by that control's name. These inputs and a
 * nested parent input set are added to this collection. Height is held as two separate nullable
 * whole numbers, feet and inches.
 */
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Ticket.InputInfos
{
    public class DefendantInputInfos : CommonPersonInputInfos
    {
        /// <summary>
        /// Each field stores an input whose type parameter is the value type the control yields;
        /// the nullable types allow a blank field to have no value.
        /// </summary>
        private IInputInfo<string> _Phone;
        private IInputInfo<int?> _HeightFeet;
        private IInputInfo<int?> _HeightInches;
        private IInputInfo<int?> _Weight;
        private IInputInfo<string> _EyeColor;
        private IInputInfo<string> _HairColor;
        private IInputInfo<string> _Gender;
        private IInputInfo<string> _Race;
        private IInputInfo<string> _DLNumber;
        private IInputInfo<DateTime?> _DateOfBirth;
        private DefendantParentInputInfos _Parent;

        public IInputInfo<string> Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }

        public IInputInfo<int?> HeightFeet
        {
            get { return _HeightFeet; }
            set { _HeightFeet = value; }
        }

        public IInputInfo<int?> HeightInches
        {
            get { return _HeightInches; }
            set { _HeightInches = value; }
        }

        public IInputInfo<int?> Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }

        public IInputInfo<string> EyeColor
        {
            get { return _EyeColor; }
            set { _EyeColor = value; }
        }

        public IInputInfo<string> HairColor
        {
            get { return _HairColor; }
            set { _HairColor = value; }
        }

        public IInputInfo<string> Gender
        {
            get { return _Gender; }
            set { _Gender = value; }
        }

        public IInputInfo<string> Race
        {
            get { return _Race; }
            set { _Race = value; }
        }

        public IInputInfo<string> DLNumber
        {
            get { return _DLNumber; }
            set { _DLNumber = value; }
        }

        public IInputInfo<DateTime?> DateOfBirth
        {
            get { return _DateOfBirth; }
            set { _DateOfBirth = value; }
        }

        /// <summary>
        /// The setter is private, so the parent inputs are created and added to the collection only
        /// in the constructor.
        /// </summary>
        public DefendantParentInputInfos Parent
        {
            get { return _Parent; }
            private set { _Parent = value; }
        }

        /// <summary>
        /// The strings passed to the base constructor and to each InputInfo are control names;
        /// their prefixes follow the control kind, for example "txt" for text boxes, "ddl" for
        /// drop-down lists and "cal" for the date picker.
        /// </summary>
        public DefendantInputInfos(IModuleInternal module)
            : base(module,
                  "txtLastName",
                  "txtFirstName",
                  "txtMiddleName",
                  "txtSuffix",
                  "txtAddressLine1",
                  "txtCity",
                  "ddlState",
                  "txtZip")
        {
            Phone = new InputInfo<string>("txtPhone", module);
            HeightFeet = new InputInfo<int?>("txtHeightFeet", module);
            HeightInches = new InputInfo<int?>("txtHeightInches", module);
            Weight = new InputInfo<int?>("txtWeight", module);
            EyeColor = new InputInfo<string>("ddlEyeColor", module);
            HairColor = new InputInfo<string>("ddlHairColor", module);
            // The property name differs from its control, which is named "ddlSex".
            Gender = new InputInfo<string>("ddlSex", module);
            Race = new InputInfo<string>("ddlRace", module);
            DLNumber = new InputInfo<string>("txtDLNumber", module);
            DateOfBirth = new InputInfo<DateTime?>("calDateOfBirth", module);

            // The property setters change only the backing fields, so an input assigned later
            // through a setter is not added to the collection by this class; this call adds only
            // the instances created above.
            this.AddRange(new IInputInfo[] { Phone, HeightFeet, HeightInches, Weight, EyeColor, HairColor, Gender, Race, DLNumber, DateOfBirth });

            // The parent inputs are added as one nested entry rather than merged field by field
            // into this collection.
            Parent = new DefendantParentInputInfos(module);
            this.Add(Parent);
        }
    }
}
