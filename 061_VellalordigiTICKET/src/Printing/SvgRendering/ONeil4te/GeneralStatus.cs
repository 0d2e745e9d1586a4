using Vellalor.digiTICKET.Controls.Hardware.ONeil.Printer.Commands;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te {
    /// <summary>
    /// A command used to query the printer for its general status.
    /// </summary>
    internal class GeneralStatus : PrinterState {
        /// <summary>
        /// Gets the battery temp and voltage status.
        /// </summary>
        /// <value>
        /// The battery temp and voltage status.
        /// </value>
        public BatteryStatusValue? BatteryTempandVoltageStatus {
            // Returns null when the response had no "B" entry, and Unset for a code that is not
            // recognised. Unknown is never produced here.
            get {
                BatteryStatusValue? result = null;
                string value;
                if(QueriedValues.TryGetValue("B", out value)) {
                    switch(value) {
                        case "O":
                            result = BatteryStatusValue.AllOk;
                            break;
                        case "T":
                            result = BatteryStatusValue.TemperatureError;
                            break;
                        case "V":
                            result = BatteryStatusValue.VoltageError;
                            break;
                        default:
                            result = BatteryStatusValue.Unset;
                            break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the error status.
        /// </summary>
        /// <value>
        /// The error status.
        /// </value>
        public ErrorStatusValue? ErrorStatus {
            // Error codes are case-sensitive single letters. A missing "E" gives null, and any
            // other letter gives Unset.
            get {
                ErrorStatusValue? result = null;
                string value;
                if(QueriedValues.TryGetValue("E", out value)) {
                    switch(value) {
                        case "N":
                            result = ErrorStatusValue.None;
                            break;
                        case "c":
                            result = ErrorStatusValue.Command;
                            break;
                        case "d":
                            result = ErrorStatusValue.Data;
                            break;
                        case "g":
                            result = ErrorStatusValue.GlobalParameter;
                            break;
                        case "n":
                            result = ErrorStatusValue.Name;
                            break;
                        case "p":
                            result = ErrorStatusValue.Protocol;
                            break;
                        case "s":
                            result = ErrorStatusValue.Syntax;
                            break;
                        case "x":
                            result = ErrorStatusValue.PcxFile;
                            break;
                        default:
                            result = ErrorStatusValue.Unset;
                            break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the head lever down status.
        /// </summary>
        /// <value>
        /// The head lever down status.
        /// </value>
        public bool? HeadLeverDown {
            // The key, the value that maps to true, and the value that maps to false are passed in
            // that order.
            get { return ParseExistsBool("L", "D", "U"); }
        }

        /// <summary>
        /// Gets the paper jam status.
        /// </summary>
        /// <value>
        /// The paper jam status.
        /// </value>
        public bool? PaperJam {
            // The jam flag reports "J" for jammed and "N" for not jammed.
            get { return ParseExistsBool("J", "J", "N"); }
        }

        /// <summary>
        /// Gets the paper present status.
        /// </summary>
        /// <value>
        /// The paper present status.
        /// </value>
        public bool? PaperPresent {
            // The paper flag reports "P" for present and "N" for none.
            get { return ParseExistsBool("P", "P", "N"); }
        }

        /// <summary>
        /// Gets the printer status.
        /// </summary>
        /// <value>
        /// The printer status.
        /// </value>
        public PrinterStatusValue? PrinterStatus {
            // "T" means TimeOut here, even though the battery field uses "T" for a temperature
            // error; each meaning applies only under its own key.
            get {
                PrinterStatusValue? result = null;
                string value;
                if(QueriedValues.TryGetValue("S", out value)) {
                    switch(value) {
                        case "C":
                            result = PrinterStatusValue.Complete;
                            break;
                        case "I":
                            result = PrinterStatusValue.Idle;
                            break;
                        case "K":
                            result = PrinterStatusValue.Killed;
                            break;
                        case "P":
                            result = PrinterStatusValue.Printing;
                            break;
                        case "T":
                            result = PrinterStatusValue.TimeOut;
                            break;
                        default:
                            result = PrinterStatusValue.Unset;
                            break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the remaining ram.
        /// </summary>
        /// <value>
        /// The remaining ram.
        /// </value>
        public long? RemainingRam {
            get { return ParseExistsLong("R"); }
        }

        /// <summary>
        /// Gets a description of the actual semantics behind this Query implementation.
        /// </summary>
        /// <value>
        /// The query description.
        /// </value>
        public override string QueryDescription {
            get { return "General Status"; }
        }

        /// <summary>
        /// Gets the header of all query responses used to identify the correct response data.
        /// </summary>
        /// <value>
        /// The query response header.
        /// </value>
        protected override string QueryResponseHeader {
            // Response data is matched against this header, so it has to match what the printer
            // returns for the "{ST?}" query.
            get { return "{ST!"; }
        }

        /// <summary>
        /// Gets the query to send to the device.
        /// </summary>
        /// <value>
        /// The internal query.
        /// </value>
        protected override string InternalQuery {
            get { return "{ST?}"; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralStatus"/> class.
        /// </summary>
        public GeneralStatus() {
            // These keys have to match the letters used by the property getters above.
            this.AddName("B", "Battery Temp and Voltage Status");
            this.AddName("E", "Error Status");
            this.AddName("J", "Paper Jam");
            this.AddName("L", "Head Lever Down");
            this.AddName("P", "Paper Present");
            this.AddName("R", "Remaining RAM");
            this.AddName("S", "Printer Status");
        }

        /// <summary>
        /// The battery temperature and voltage states reported by the printer.
        /// </summary>
        public enum BatteryStatusValue {
            AllOk = 79,
            TemperatureError = 84,
            Unknown = -1,
            Unset = -2,
            VoltageError = 86,
        }

        /// <summary>
        /// The error states reported by the printer.
        /// </summary>
        public enum ErrorStatusValue {
            Command = 99,
            Data = 100,
            GlobalParameter = 103,
            Name = 110,
            None = 78,
            PcxFile = 120,
            Protocol = 112,
            Syntax = 115,
            Unknown = -1,
            Unset = -2,
        }

        /// <summary>
        /// The printing states reported by the printer.
        /// </summary>
        public enum PrinterStatusValue {
            Complete = 67,
            Idle = 73,
            Killed = 75,
            Printing = 80,
            TimeOut = 84,
            Unknown = -1,
            Unset = -2,
        }
    }
}
