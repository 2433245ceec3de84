namespace GP.Controls
{
    /// <summary>
    /// A control that only holds other controls: a page of level tiles, a list of rows.
    /// </summary>
    public class PanelControl : Control
    {
        /// <summary>
        /// Adds nothing to Control; a PanelControl behaves exactly as its base.
        /// </summary>
        public PanelControl()
        {
        }
    }
}
