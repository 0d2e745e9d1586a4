/*
 * Binding element for one data-path step, whose Name always equals its StepPath, so each subclass
 * supplies only StepPath.
 */
using System;


namespace Vellalor.digiTICKET.Utilities.Binding.DataPaths
{
    abstract class DataPathStep : DataBindingElement, IDataPathStep
    {
        public abstract string StepPath { get; }

        /// <summary>
        /// Sealed, so no derived step can make Name differ from StepPath.
        /// </summary>
        protected sealed override string Name
        {
            get { return StepPath; }
        }

        protected DataPathStep(Type sourceType)
			: base(sourceType)
		{
		}
    }
}
