namespace Vellalor.digiTICKET.Utilities.Arrays
{
    using System;    
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents a type that serves as a buffer for appending data to an
    /// array object of the specified type.
    /// </summary>
    /// <typeparam name="T">The element type of the array that is being built.</typeparam>
    public class ArrayBuilder<T>
    {
        #region Instance Fields

        /// <summary>
        /// Every access to _Buffer and _Array is made under this lock, so appends from several
        /// threads can run alongside Flush.
        /// </summary>
        private object _SyncObject = new object();

        /// <summary>
        /// Holds everything merged so far; Flush grows it with each batch of buffered chunks.
        /// </summary>
        private T[] _Array;
        /// <summary>
        /// Pending chunks in append order; they are kept separate until ToArray so that appends
        /// only add a reference and do not copy the merged array.
        /// </summary>
        private List<T[]> _Buffer;

        #endregion

        #region Constructors

        public ArrayBuilder()
        {
            this._Array = new T[0];
            this._Buffer = new List<T[]>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends a single value to the current array.
        /// </summary>
        /// <param name="value">The value to append.</param>
        public void Append(T value)
        {
            lock (this._SyncObject)
            {
                // Each single value becomes its own one-element chunk, so many single appends cost
                // one small array each until the next flush.
                this._Buffer.Add(new[] { value });
            }
        }

        /// <summary>
        /// Appends the specified array to the end of the current array.
        /// </summary>
        /// <param name="value">The array to write.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="value"/> is null.
        /// </exception>
        public void Append(T[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Only add non-empty arrays.
            if (value.Length > 0)
            {
                lock (this._SyncObject)
                {
                    // The caller's array is stored by reference, not copied, so changes the caller
                    // makes to it before the next ToArray appear in the result.
                    this._Buffer.Add(value);
                }
            }
        }

        /// <summary>
        /// Appends a range of elements from the specified array starting at the specified position.
        /// </summary>
        /// <param name="value">The array to append.</param>
        /// <param name="startIndex">The position in the array to begin reading.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="value"/> is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when <paramref name="startIndex"/> is less than zero or greater than or equal to 
        /// <paramref name="value"/>.Length.
        /// </exception>
        public void Append(T[] value, int startIndex)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Because startIndex must be less than Length, an empty array always throws here, even
            // though the empty-array check below suggests it could be allowed.
            if (startIndex < 0 || startIndex >= value.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            // Only write if the array length and start position are valid.
            if (value.Length > 0)
            {
                // The count here is everything from startIndex to the end. For example, a length
                // of 10 and a startIndex of 4 append 6 elements.
                this.WriteChecked(value, startIndex, value.Length - startIndex);
            }
        }

        /// <summary>
        /// Appends a range of elements from the specified array starting at the specified position.
        /// </summary>
        /// <param name="value">The array to write.</param>
        /// <param name="startIndex">The position in the array to begin reading.</param>
        /// <param name="count">The number of elements to be written to the array.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="value"/> is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when <paramref name="startIndex"/> is less than zero or greater than or equal to 
        /// <paramref name="value"/>.Length.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when <paramref name="count"/> is less than zero or greater than the number of 
        /// elements following <paramref name="startIndex"/>.
        /// </exception>
        public void Append(T[] value, int startIndex, int count)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            
            // Passing startIndex equal to Length with a count of 0 still throws here, before the
            // count check runs.
            if (startIndex < 0 || startIndex >= value.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || (startIndex + count) > value.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            // Only write the number of elements actually avaialble in the array.
            if (count > 0)
            {
                this.WriteChecked(value, startIndex, count);
            }
        }

        private void WriteChecked(T[] value, int startIndex, int count)
        {
            // Only create a chunk if the range is valid.
            if (count > 0)
            {
                // The range is copied outside the lock so the lock is held only for the add; later
                // changes to the source array do not affect the copy.
                T[] chunk = new T[count];
                Array.Copy(value, startIndex, chunk, 0, count);

                lock (this._SyncObject)
                {
                    this._Buffer.Add(chunk);
                }
            }
        }

        /// <summary>
        /// Converts the current buffer to an array.
        /// </summary>
        /// <returns>
        /// The array of elements.
        /// </returns>
        public T[] ToArray()
        {
            this.Flush();
            // This returns the builder's own array, not a copy, so writes to it change what later
            // ToArray calls return until the next flush resizes it.
            return this._Array;
        }

        private void Flush()
        {
            lock (this._SyncObject)
            {
                if (this._Buffer.Count > 0)
                {
                    // The new length is the merged length plus every pending chunk. For example, a
                    // merged length of 5 with chunks of 2 and 3 gives 10.
                    int bufferLength = 
                        this._Array.Length + this._Buffer.Sum(x => x.Length);

                    int bufferOffset = this._Array.Length;
                    Array.Resize(ref this._Array, bufferLength);

                    foreach (T[] buffer in this._Buffer)
                    {
                        int count = buffer.Length;

                        // Chunks are copied in the order they were appended, each starting where
                        // the previous one ended.
                        Array.Copy(buffer, 0, this._Array, bufferOffset, count);
                        bufferOffset = bufferOffset + count;
                    }

                    // The buffer is cleared only after every chunk has been copied, so a repeated
                    // ToArray does not append the same chunks twice.
                    this._Buffer.Clear();
                }
            }
        }

        #endregion
    }
}
