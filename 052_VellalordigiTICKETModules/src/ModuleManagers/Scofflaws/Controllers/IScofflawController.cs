/*
 * Layers the scofflaw search contracts from untyped to typed. The base interface works on object
 * input and plain Scofflaw results, the next one narrows the results to TScofflaw, and the last
 * one also types the search input as TIn.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws.Controllers {
    using Data.DataObjects;
    using System.Collections.Generic;
    using Utilities.Annotations;

    public interface IScofflawController {
        bool CanSearch(object value);
        void DisplayMatches(IEnumerable<IScofflawResult> value, IDictionary<string, object> additionalData);
        /// <summary>
        /// Unlike the overload that takes TIn, this one takes no additional data.
        /// </summary>
        bool TryDisplayMatches(object value);
        bool TryGetMatches(object value, IDictionary<string, object> additionalData, out IEnumerable<IScofflawResult> result);
    }

    public interface IScofflawController<TScofflaw> : IScofflawController where TScofflaw : Scofflaw {
        void DisplayMatches(IEnumerable<IScofflawResult<TScofflaw>> value, IDictionary<string, object> additionalData);
        bool TryGetMatches(object value, IDictionary<string, object> additionalData, out IEnumerable<IScofflawResult<TScofflaw>> result);
    }

    /// <summary>
    /// TIn is contravariant, so a controller for a base input type can serve derived inputs.
    /// </summary>
    public interface IScofflawController<in TIn, TScofflaw> : IScofflawController<TScofflaw> where TScofflaw : Scofflaw {
        bool CanSearch(TIn value);
        bool TryDisplayMatches(TIn value, IDictionary<string, object> additionalData);
        bool TryGetMatches(TIn value, IDictionary<string, object> additionalData, out IEnumerable<IScofflawResult<TScofflaw>> result);
    }
}
