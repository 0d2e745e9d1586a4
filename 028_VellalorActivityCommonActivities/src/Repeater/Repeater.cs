using System;

using Vellalor.Activity.Instantiables;

namespace Vellalor.Activity.Common.Activities.Repeater
{
    public class Repeater : Instantiables.Activity
    {
        private const Boolean DEFAULT_CLEAR_REPOSITORY = true;
        private const String INPUT_COUNT = "Count";
        private const String OUTPUT_COUNT = "Count";

        public Boolean ClearRepository { get; set; }
        /// <summary>
        /// A Repetitions value of -1 means repeat forever, with no count kept or published.
        /// </summary>
        private Boolean IsInfitine => Repetitions == -1;
        public Int32? Repetitions { get; set; }
        public Int32 RepetitionsCompleteSequenceId { get; set; }

        public Repeater() => ClearRepository = DEFAULT_CLEAR_REPOSITORY;

        protected override void OnInvoke()
        {
            if (Repetitions is null)
            {
                throw new InvalidOperationException("Repetitions not defined");
            }

            var repetitionNumber = 0;

            if (!IsInfitine)
            {
                // A missing Count source leaves the count at 0, so the first pass starts at zero.
                this.TryGetSourceValue(INPUT_COUNT, out repetitionNumber);
            }

            if (ClearRepository)
            {
                // Clearing happens before the count is written back, so the new Count survives the
                // clear.
                ParentSequence.Repository.Clear();
            }

            if (!IsInfitine)
            {
                // With Repetitions 3 the count runs 0,1,2 and then at 3 routes to
                // RepetitionsCompleteSequenceId.
                if (repetitionNumber >= Repetitions)
                {
                    ParentSequence.LogInfo($"Completed with {repetitionNumber} Repetition(s)");
                    ParentSequence.NextId = RepetitionsCompleteSequenceId;
                }

                // The count is still increased and stored on the completing pass.
                ++repetitionNumber;
                this.SetTargetValue(OUTPUT_COUNT, repetitionNumber);
            }
        }
    }
}
