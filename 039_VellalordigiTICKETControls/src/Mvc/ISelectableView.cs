namespace Vellalor.digiTICKET.Controls.Mvc {
    /// <summary>
    /// View that can report the size of its selected view.
    /// </summary>
    public interface ISelectableView {
        #region Properties

        /// <summary>
        /// Gets the size of the selected view.
        /// </summary>
        System.Drawing.Size SelectedViewSize {
            get;
        }

        #endregion

    }

}
