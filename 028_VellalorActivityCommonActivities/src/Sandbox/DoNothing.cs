/*
 * Writes one fixed line to the console and does nothing else, leaving the sequence's data
 * untouched.
 */
using Vellalor.Activity.Instantiables;
using System;

namespace Vellalor.Activity.Common.Activities.Sandbox
{
    public class DoNothing : Instantiables.Activity
    {
        protected override void OnInvoke()
        {
            Console.WriteLine("Doing Nothing Slept for 100ms");
        }
    }
}
