namespace Vellalor.digiTICKET.Data.DataFramework {
    using System;

    /// <summary>Flags enumeration to define which aspects of a data object are to have a portion of their data adjusted for rich text formatting.</summary>
    [Flags]
    public enum TemplateParts {
        /// <summary>
        /// Each part uses its own bit so parts combine with OR; a new part needs the next free bit.
        /// </summary>
        None = 0x00000000,
        IncidentPhotos = 0x00000001,
        IncidentSketches = 0x00000002,
        IncidentVoiceNotes = 0x00000004,
        PersonSignature = 0x00000008,
        IncidentTickets = 0x00000010,
        IncidentDefendant = 0x00000020,
        IncidentVehicle = 0x00000040,
        TicketExportItems = 0x00000080,
        IncidentRacialProfile = 0x00000100,
        TicketApprovedBy = 0x00000200,
        IncidentRestitutions = 0x00000400,
        CourtCourtDateRules = 0x00000800,
        OfficerTicketBooks = 0x00001000,
        GroupGroupUsers = 0x00002000,
        GroupFilters = 0x00004000,
        PersonFingerprints = 0x00008000,
        UserProperties = 0x00010000,
        IncidentWitnesses = 0x00020000,
        RacialProfileSearches = 0x00040000,
        IncidentPedestrianStop = 0x00080000,
        /// <summary>
        /// 0x280 = TicketExportItems (0x80) | TicketApprovedBy (0x200).
        /// </summary>
        AllServerOnly = 0x00000280,
        /// <summary>
        /// 0x800F = photos, sketches, voice notes, signature (0x1+0x2+0x4+0x8) plus
        /// PersonFingerprints (0x8000).
        /// </summary>
        AllBinary = 0x0000800F,
        /// <summary>
        /// 0xFFFFF sets bits 0 to 19, which covers every part up to IncidentPedestrianStop
        /// (0x80000); a part at 0x100000 would fall outside All.
        /// </summary>
        All = 0x000FFFFF
    }

}
