namespace PrintersHelper {
    using System.Drawing.Printing;

    public enum PrinterKinds
    {
        PDF,
        EPL,
        FISCAL,
        DOTMATRIX
    }

    /// <summary>
    /// Interface IPrinter that defines the contract between systems regarding attached printers
    /// </summary>
    public interface IPrinter
    {
        /// <summary>
        /// A unique, system-identified for this printer
        /// </summary>
        string UniqueSystemId { get; }

        /// <summary>
        /// System device name
        /// </summary>
        string SystemDeviceName { get; }

        /// <summary>
        /// The name of the printer
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The description of the printer
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Figure out the kind of this printer
        /// </summary>
        PrinterKinds Kind { get; }

        /// <summary>
        /// Is the printer available for usage ?
        /// </summary>
        bool Available { get; }

        /// <summary>
        /// Is the printer ready to be used ?
        /// </summary>
        bool Ready { get; }

        /// <summary>
        /// Is the printer ready out of paper ?
        /// </summary>
        bool OutOfPaper { get; }

        /// <summary>
        /// A string describing the printer's current status (if available)
        /// </summary>
        string StatusDescription { get; }

        /// <summary>
        /// Shows if the printer has or not a queue (receipt printers that print directly can't have a queue for instance)
        /// </summary>
        bool hasQueue { get; }

        /// <summary>
        /// How many jobs are pending in that queue?
        /// </summary>
        int JobsInQueue { get; }

        /// <summary>
        /// The connection string for the printer. For the various ports, no authentication will be made, but for USB printers we might at least open them!
        /// </summary>
        string ConnectedTo { get; }

        /// <summary>
        /// Contains XML describing the capabilities of the printer
        /// </summary>
        string Capabilities { get; }

        /// <summary>
        /// Refreshes al status reports from the system's printer spooler.
        /// </summary>
        void RefreshPrinterStatuses();
    }
}
