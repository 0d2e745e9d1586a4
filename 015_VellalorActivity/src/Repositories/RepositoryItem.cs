using System;

namespace Vellalor.Activity.Repositories
{
    /// <summary>
    /// A value held in an <see cref="IRepository"/>, marked when the job is to return it as output.
    /// </summary>
    [Serializable]
    public class RepositoryItem
    {
        public RepositoryItem(bool isJobOutput, object value)
        {
            IsJobOutput = isJobOutput;
            Value = value;
        }

        public bool IsJobOutput { get; }

        public object Value { get; }
    }
}
