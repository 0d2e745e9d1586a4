/*
 * Writes the parent sequence's ContinueOnFail setting to the console and then always throws, so
 * every invocation fails.
 */
using System;

using Vellalor.Activity.Instantiables;

namespace Vellalor.Activity.Common.Activities.Sandbox
{
    public class ThrowAnException : Instantiables.Activity
    {
        protected override void OnInvoke()
        {
            Console.WriteLine("ThrowAnException - ContinueOnFail:" + ParentSequence.ContinueOnFail.ToString());
            throw new Exception("This exception was thrown on purpose");
        }
    }
}
