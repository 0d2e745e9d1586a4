namespace Vellalor.Activity.Common.Activities
{
    using Vellalor.digiTICKET.Utilities;

    /// <summary>
    /// Do nothing when called
    /// </summary>
    public class DoNothing : Activity<DoNothingDef>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DoNothing"/> class.
        /// </summary>
        /// <param name="activityDef">
        /// The activity definition.
        /// </param>
        public DoNothing(DoNothingDef activityDef)
            : base(activityDef)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Cancelling disposes the activity instead of completing it.
        /// </summary>
        protected override void OnCancel()
        {
            this.Dispose();
        }

        /// <summary>
        /// Logs and completes at once, so the workflow moves straight on to its next step.
        /// </summary>
        protected override void OnInvoke()
        {
            Log.Add("Doing nothing. Probably restarting the loop.", LogMessageType.Info);
            Log.Flush();

            this.OnCompleted();
        }

        #endregion
    }
}
