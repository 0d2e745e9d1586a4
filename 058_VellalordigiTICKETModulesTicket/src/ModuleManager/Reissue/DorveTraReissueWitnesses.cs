using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers.Reissue;

namespace Vellalor.digiTICKET.Modules.Ticket.ModuleManager.Reissue
{
    /// <summary>
    /// The DorveTraReissueWitnesses class handles reissuing witnesses.
    /// </summary>
    public class DorveTraReissueWitnesses : ReissueItemBase<Incident>
    {
        #region Public ctors

        #region DorveTraReissueWitnesses

        /// <summary>
        /// Initializes a new instance of the <see cref="DorveTraReissueWitnesses"/> class.
        /// </summary>
        public DorveTraReissueWitnesses()
        {
        }

        #endregion // DorveTraReissueWitnesses

        #region DorveTraReissueWitnesses

        /// <summary>
        /// Initializes a new instance of the <see cref="DorveTraReissueWitnesses"/> class.
        /// </summary>
        /// <param name="defaultSelected">if set to <c>true</c> [default selected].</param>
        public DorveTraReissueWitnesses(bool defaultSelected)
            : base(defaultSelected)
        {
        }
        #endregion // DorveTraReissueWitnesses

        #endregion // Public ctors

        #region Protected properties

        /// <summary>
        /// Gets the text.
        /// </summary>
        protected override string Text
        {
            // This is the fixed label for this reissue item.
            get { return "Witnesses"; }
        }
        #endregion // Protected properties

        #region Protected functions

        /// <summary>
        /// Reissues the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        protected override void Reissue(Incident source, Incident target)
        {
            // The source list is copied before anything is inserted. This keeps the loop valid
            // even if source and target share the same witness collection, since inserting while
            // enumerating a live collection would fail.
            var witnesses = source.Witnesses.ToList();
            // An empty source copies nothing and leaves the target untouched. No check is made for
            // witnesses the target already holds, so a repeated reissue can add them twice.
            for (var i = 0; i < witnesses.Count; i++)
            {
                // Inserting at index i puts the copied witnesses at the front, in their source
                // order, ahead of any witnesses the target already had. For example, source [A, B]
                // and target [C] give [A, B, C].
                target.Witnesses.Insert(i, witnesses[i]);
            }
        }
        #endregion // Protected functions

        #region Public functions

        /// <summary>
        /// Includes the item.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static bool IncludeItem(Incident value)
        {
            // Always true, so witnesses are offered for reissue on every incident, whether or not
            // it has any.
            return true;
        }
        #endregion // Public functions
    }
}
