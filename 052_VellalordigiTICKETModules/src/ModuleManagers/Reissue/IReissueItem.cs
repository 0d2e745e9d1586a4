/*
 * One selectable part of a reissue, with its display text, its initial selection state and the
 * step that applies it from source to target.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Reissue {
    using Data.DataFramework;
    using Utilities.Annotations;

    public interface IReissueItem {
        bool DefaultSelected { get; }
        string Text { get; }

        void Reissue([NotNull] IModuleDataObject source, [NotNull] IModuleDataObject target);
    }
}
