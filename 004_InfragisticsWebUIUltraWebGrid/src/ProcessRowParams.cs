namespace Infragistics.WebUI.UltraWebGrid
{
    /// <summary>
    /// Holds parameter that are used by ProcessRow and ProcessRows methods to determine export behavior
    /// </summary>
    public class ProcessRowParams
    {
        /// <summary>
        /// If this parameter is set to true, children will be skipped in the current processing cycle
        /// </summary>
        public bool SkipDescendants;

        /// <summary>
        /// If this parameter is set to true, siblings will be skipped in the current processing cycle
        /// </summary>
        public bool SkipSiblings;

        /// <summary>
        /// If this parameter is set to true, processing of the grid will be terminated
        /// </summary>
        public bool TerminateExport;

        /// <summary>
        /// Clears all three flags so a choice made for one row does not carry over to the next
        /// processing step; callers reset before each use.
        /// </summary>
        internal void Reset()
        {
            SkipDescendants = false;
            SkipSiblings = false;
            TerminateExport = false;
        }
    }
}
