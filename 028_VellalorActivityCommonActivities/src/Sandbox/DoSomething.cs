/*
 * Writes SomeIntProperty plus a fixed 123 to the console, so for SomeIntProperty 7 it prints "7 +
 * 123 = 130".
 */
using System;

using Vellalor.Activity.Instantiables;

namespace Vellalor.Activity.Common.Activities.Sandbox
{
    public class DoSomething : Instantiables.Activity
    {
        public Int32 SomeIntProperty { get; set; }

        protected override void OnInvoke()
        {
            var foo = 123;
            var total = foo + SomeIntProperty;

            Console.WriteLine($"Doing Something : {SomeIntProperty} + {foo} = {total}");
        }
    }
}
