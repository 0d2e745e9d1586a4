namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws {
    using Data.DataObjects;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A scofflaw record a lookup found; the records condensed into it are its children.
    /// </summary>
    public class ScofflawResult<T> : IScofflawResult<T> where T : Scofflaw {
        private readonly IScofflawResult<T>[] _Children;

        public ScofflawResult(T value, IEnumerable<IScofflawResult<T>> children) {
            Value = value;
            _Children = children.ToArray();
        }

        public MatchType Type { get; set; }

        public T Value { get; private set; }

        Scofflaw IScofflawResult.Value => Value;

        public Controls.InteractionStatuses Status { get; set; }

        public IEnumerator<IScofflawResult<T>> GetEnumerator() => ((IEnumerable<IScofflawResult<T>>)_Children).GetEnumerator();

        IEnumerator<IScofflawResult> IEnumerable<IScofflawResult>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class ScofflawResultExtends {
        public static IScofflawResult<T> ToScofflawResult<T>(this T source) where T : Scofflaw {
            return new ScofflawResult<T>(source, Enumerable.Empty<IScofflawResult<T>>());
        }

        /// <summary>
        /// Each group becomes one result: its key as the value, its members as the children.
        /// </summary>
        public static IEnumerable<IScofflawResult<T>> ToScofflawResult<T>(this IEnumerable<IGrouping<T, IScofflawResult<T>>> source) where T : Scofflaw {
            return source.Select(x => (IScofflawResult<T>)new ScofflawResult<T>(x.Key, x));
        }
    }
}
