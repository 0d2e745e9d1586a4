/*
 * Demonstrates activity conventions: rejecting a missing required property, logging an exception
 * without leaving the method, and wrapping an exception before rethrowing it, which fails the
 * invocation.
 */
using System;
using System.Diagnostics;

using Vellalor.Activity.Instantiables;

namespace Vellalor.Activity.Common.Activities.Sandbox
{
    public class DoSomeLearning : Instantiables.Activity
    {
        private const String DEFAULT_SOME_STRING_PROPERTY_WITH_DEFAULT_VALUE = "A Necessary Value";

        public Boolean SomeBoolProperty { get; set; }
        public Int32 SomeIntProperty { get; set; }
        public String? SomeStringPropertyThatCanBeIgnored { get; set; }
        public String? SomeStringPropertyThatMustBeDefined { get; set; }
        public String SomeStringPropertyWithDefaultValue { get; set; }

        public DoSomeLearning() => SomeStringPropertyWithDefaultValue = DEFAULT_SOME_STRING_PROPERTY_WITH_DEFAULT_VALUE;

        protected override void OnInvoke()
        {
            if (String.IsNullOrEmpty(SomeStringPropertyThatMustBeDefined))
                throw new InvalidOperationException("SomeStringPropertyThatMustBeDefined not defined");

            var random = new Random();
            // x is 1 to 9 because the upper bound is exclusive, so y is 1 to 81.
            var x = random.Next(1, 10);
            var y = x * x;

            try
            {
                // ^ is XOR, and any value XORed with itself is 0, so z is 0 and the throw is not
                // reached.
                var z = y ^ y;

                if (z > 0)
                {
                    throw new ArithmeticException();
                }
            }
            catch (ArithmeticException ae)
            {
                ParentSequence.LogError(ae, "This is how you can log the exception but not leave the method");
            }

            var someNumber = 6;
            Debug.WriteLine(someNumber);

            char[] someCharArary = { 'N', 'O' };

            try
            {
                // Index 2 is past the end of a two-element array, so an IndexOutOfRangeException
                // is raised and rethrown as the inner exception of a new one.
                Debug.WriteLine(someCharArary[2]);
            }
            catch (Exception e)
            {
                throw new Exception("I thought this might get an exception, and here is why.....", e);
            }
        }
    }
}
