/*
 * Exercises three parts of the modules library in isolation: a date-parts converter that must
 * reject impossible dates, a grouped-id data builder whose empty build must still leave a readable
 * file, and an impersonated input element whose children must come back wrapped. Small private
 * classes supply just enough of each interface for these checks. The data test deletes its temp
 * file whatever the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Xunit;

namespace Modules.Tests
{
    public class InputElementAndEvaluationTests
    {
        /// <summary>
        /// Hands the converter one date part with its text and no format string.
        /// </summary>
        private sealed class FakePart : IManyToOnePart<DateTimePart>
        {
            public FakePart(DateTimePart part, string value) { Part = part; Value = value; }
            public string Format { get { return null; } }
            public DateTimePart Part { get; private set; }
            public string Value { get; private set; }
        }

        /// <summary>
        /// Subclass made only to reach the protected TryParse, which joins several parts into one
        /// DateTime.
        /// </summary>
        private sealed class PartsConverter : DateTimePartsConverter
        {
            /// <summary>
            /// The base is given a new, unattached input element and Day as its own part; only
            /// TryParse is used here.
            /// </summary>
            public PartsConverter() : base(new InputElement(), DateTimePart.Day) { }

            public bool Combine(params IManyToOnePart<DateTimePart>[] parts)
            {
                DateTime result;
                return TryParse(parts, out result);
            }
        }

        /// <summary>
        /// Describes one file of unencrypted string ids sorted by ordinal comparison; File is
        /// settable so each test can point it at its own path.
        /// </summary>
        private sealed class Descriptor : IGroupedIdCollectionDescriptor
        {
            public IComparer Comparer { get { return StringComparer.Ordinal; } }
            public bool ContentIsEncrypted { get { return false; } }
            public FileInfo File { get; set; }
            public Type ValueType { get { return typeof(string); } }
        }

        [Fact]
        public void Day31InMonth2CombinesToNoDate()
        {
            var converter = new PartsConverter();
            // 2020 is a leap year, so February has 29 days: day 31 must fail and day 29 must pass,
            // which shows the day is checked against month and year together.
            Assert.False(converter.Combine(new FakePart(DateTimePart.Year, "2020"), new FakePart(DateTimePart.Month, "2"), new FakePart(DateTimePart.Day, "31")));
            Assert.True(converter.Combine(new FakePart(DateTimePart.Year, "2020"), new FakePart(DateTimePart.Month, "2"), new FakePart(DateTimePart.Day, "29")));
        }

        [Fact]
        public void ABuildWithNoRowsIsReadBackByALaterBuilder()
        {
            // A GUID-based name in the temp folder keeps runs from sharing a file.
            var file = new FileInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dat"));
            try
            {
                var descriptors = new List<IGroupedIdCollectionDescriptor> { new Descriptor { File = file } };
                var builder = new GroupedIdCollectionsDataBuilder(descriptors);
                builder.BeginBuild();
                // Begin then End with no rows in between is the empty build under test.
                builder.EndBuild();

                // A new FileInfo and a new builder read the file as it now stands, with nothing
                // carried over from the first builder.
                var later = new GroupedIdCollectionsDataBuilder(new List<IGroupedIdCollectionDescriptor> { new Descriptor { File = new FileInfo(file.FullName) } });
                Assert.Null(later.Count);
                // Count stays null on a builder that has not built; Read gives one sequence per
                // descriptor, here one, and it holds no ids.
                Assert.Empty(later.Read().Single());
            }
            finally
            {
                // Refresh drops any state the FileInfo cached earlier, so Exists reports whether
                // the build actually left a file.
                file.Refresh();
                if (file.Exists)
                    file.Delete();
            }
        }

        [Fact]
        public void CopyingAnImpersonatedElementsChildrenGivesTheWrappedChildren()
        {
            var element = new InputElement { Name = "parent" };
            element.Add(new InputElement { Name = "child" });
            // Impersonate yields a wrapper whose enumerated children are wrappers too.
            var impersonated = element.Impersonate();

            var copy = new IInputElement[1];
            ((ICollection<IInputElement>)impersonated).CopyTo(copy, 0);

            Assert.Same(impersonated.Single(), copy[0]);
            // The copy holds the wrapped child seen by enumeration, not the original child object.
            Assert.NotSame(element.Single(), copy[0]);
        }
    }
}
