namespace Vellalor.digiTICKET.Data.DataFramework {
    using System.Collections.Generic;
    using System.ComponentModel;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>Provides the user-defined functionality for recognized officers.</summary>
    public interface IOfficer : IUser, IPerson, IDataFramework, IChangeTracking, IDatabaseSelectable, INotifyPropertyChanged, IExternalMapping, IDataFrameworkServerLookup, IDataFrameworkBase, IXmlConvertiblePrint, IDatabaseObject, IXmlConvertible {

        /// <summary>
        /// Text as entered; SortableBadgeNumber gives the numeric ordering.
        /// </summary>
        string BadgeNumber { get; }

        IParameter Division { get; }

        int? DivisionParameterId { get; }

        bool? IsCvsaCertified { get; }

        bool? IsHazMatCertified { get; }

        int OfficerId { get; }

        string Rank { get; }

        /// <summary>
        /// Not nullable, so every officer yields a number even when BadgeNumber has no digits.
        /// </summary>
        int SortableBadgeNumber { get; }

        IList<TicketBook> TicketBooks { get; }

        /// <summary>
        /// The ticket numbers left in the officer's unlocked books of the ticket type.
        /// </summary>
        int GetRemainingTicketCount(IParameter ticketType);

        /// <summary>
        /// A null rawCitationNumber is allowed; ticketIndex and isWarning let one incident give
        /// several distinct citation numbers.
        /// </summary>
        string GetFormattedCitationNumber(IDevice device, int? rawCitationNumber, bool isWarning, string incidentNumber, int ticketIndex, ICourt court);

    }

}
