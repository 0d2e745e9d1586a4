/*
 * Adds 123 to the "Bar" source and writes the sum to the "Total" target, so Bar 7 gives Total 130,
 * then removes Bar from the sources.
 */
using System;

using Vellalor.Activity.Instantiables;

namespace Vellalor.Activity.Common.Activities.Sandbox
{
    public class DoSomethingWithRepository : Instantiables.Activity
    {
        private const String INPUT_BAR = "Bar";
        private const String OUTPUT_TOTAL = "Total";

        protected override void OnInvoke()
        {
            var foo = 123;

            if (this.TryGetSourceValue<int>(INPUT_BAR, out var bar))
            {
                var total = foo + bar;

                System.Console.WriteLine($"Doing Something : {bar} + {foo} = {total}");
                this.SetTargetValue(OUTPUT_TOTAL, total);
            }

            // Removing Bar means a later invocation does not see the same value again.
            if (this.TryRemoveSource<Int32>(INPUT_BAR, out var _))
            {
                this.TryGetSourceValue<Int32>(INPUT_BAR, out var _);
            }
        }
    }
}
