/*
 * Provides base classes for reissue items. Each IReissueItem member is implemented explicitly and
 * forwards to a protected member that subclasses supply, so callers work only through the
 * interface while subclasses provide Text, DefaultSelected and the reissue step. The generic
 * variant seals the untyped Reissue and casts both data objects to TDataObject before calling a
 * typed abstract overload.
 */
#region Using Directives

using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;

#endregion Using Directives

#pragma warning disable 1591

namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue
{
    public abstract class ReissueItemBase : IReissueItem
    {
        Boolean _DefaultSelected;
        bool IReissueItem.DefaultSelected
        {
            get { return DefaultSelected; }
        }

        string IReissueItem.Text
        {
            get { return Text; }
        }

        [NotNull]
        protected abstract String Text { get; }

        protected ReissueItemBase(Boolean defaultSelected)
        {
            _DefaultSelected = defaultSelected;
        }

        /// <summary>
        /// With this constructor _DefaultSelected keeps its default of false unless a subclass
        /// overrides DefaultSelected.
        /// </summary>
        protected ReissueItemBase() { }

        protected virtual Boolean DefaultSelected { get { return _DefaultSelected; } }

        protected abstract void Reissue([NotNull] IModuleDataObject source, [NotNull] IModuleDataObject target);

        void IReissueItem.Reissue([NotNull] IModuleDataObject source, [NotNull] IModuleDataObject target)
        {
            this.Reissue(source, target);
        }

        public override string ToString()
        {
            // Falls back to an empty string when Text returns null.
            return this.Text ?? "";
        }        
    }

    public abstract class ReissueItemBase<TDataObject> : ReissueItemBase where TDataObject : IModuleDataObject
    {
        protected ReissueItemBase() { }

        protected ReissueItemBase(Boolean defaultSelected) : base(defaultSelected)
        {
        }

        /// <summary>
        /// If an argument is not a TDataObject, the cast throws InvalidCastException before any
        /// subclass code runs.
        /// </summary>
        protected sealed override void Reissue(IModuleDataObject source, IModuleDataObject target)
        {
            this.Reissue((TDataObject)source, (TDataObject)target);
        }

        protected abstract void Reissue([NotNull] TDataObject source, [NotNull] TDataObject target);

        public override string ToString()
        {
            return this.Text ?? "";
        }
    }
}
