namespace Vellalor.digiTICKET.Data.DataFramework {

    /// <summary>Flags enumeration used to define the status of a ticket.</summary>
    [System.Flags]
    public enum TicketStatusBitmaskFlags {
        /// <summary>
        /// Bits form pairs of "can" and "has": Editable/Edited, Processable/Processed,
        /// Exportable/Exported, Archivable/Archived.
        /// </summary>
        None = 0x00000000,
        Editable = 0x00000001,
        Edited = 0x00000002,
        Processable = 0x00000004,
        Processed = 0x00000008,
        Exportable = 0x00000010,
        Exported = 0x00000020,
        Archivable = 0x00000040,
        Archived = 0x00000080,
        /// <summary>
        /// Incomplete sits outside those pairs and may be combined with any of them.
        /// </summary>
        Incomplete = 0x00000100
    }

}
