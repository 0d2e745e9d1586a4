/*
 * A scofflaw search result whose Type and Status can be set. Each result also enumerates further
 * results, and the typed form narrows Value covariantly to T.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws {
    using Data.DataObjects;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Utilities.Annotations;

    public interface IScofflawResult : IEnumerable<IScofflawResult> {
        MatchType Type { get; set; }
        Scofflaw Value { get; }
        Controls.InteractionStatuses Status { get; set; }
    }

    public interface IScofflawResult<out T> : IScofflawResult, IEnumerable<IScofflawResult<T>> where T : Scofflaw {
        new T Value { get; }
    }
}
