/*
 * Defines the main activity flow, passing TimeSpan.MaxValue to the base and naming no repository
 * sources or targets.
 */
using System;
using Vellalor.Activity.ActivityFlows;

namespace Vellalor.Activity.Common.ActivityFlows
{
    public class MainFlowDef : ActivityFlowDef
    {
        protected override string[] RepositoryTargetNames { get { return null; } }
        protected override string[] RepositorySourceNames { get { return null; } }

        public MainFlowDef()
            : base(TimeSpan.MaxValue)
        {
        }
    }
}
