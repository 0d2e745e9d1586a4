using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// A switch on a string written as a chain: Case(value, action) runs the action for that value,
    /// Case(test) lets the test handle the value (true when it did), Default runs when nothing
    /// matched, and Do(value) runs the chain.
    /// </summary>
    internal static class Switch
    {
        public static Builder Case(string value, Action action)
        {
            return new Builder().Case(value, action);
        }

        internal sealed class Builder
        {
            private readonly List<Func<string, bool>> _Cases = new List<Func<string, bool>>();
            private Action _Default;

            public Builder Case(string value, Action action)
            {
                _Cases.Add(x =>
                {
                    if (x != value) return false;
                    action();
                    return true;
                });
                return this;
            }

            public Builder Case(Func<string, bool> test)
            {
                _Cases.Add(test);
                return this;
            }

            public Builder Default(Action action)
            {
                _Default = action;
                return this;
            }

            public void Do(string value)
            {
                foreach (var test in _Cases)
                    if (test(value))
                        return;
                if (_Default != null)
                    _Default();
            }
        }
    }
}
