/*
 * Base for types whose fields can be assigned once and then never changed. Each SetOnce overload
 * stores a value only while the field is still unset, and throws InvalidOperationException on any
 * later attempt.
 */
using System;

namespace MelmeVel.DLIDLib.Licensing
{
    public abstract class SerializableReadOnlyClass
    {
        #region Construction

        internal SerializableReadOnlyClass() { }


        #endregion


        #region Helpers

        /// <summary>
        /// For references, null means unset, so storing null leaves the field open for a later
        /// call.
        /// </summary>
        protected void SetOnce<T>(ref T Var, T Value) where T :class
        {
            if (Var == null)
            {
                Var = Value;
            }
            else
            {
                throw new InvalidOperationException(SerializableReadOnlyClass.m_cantChangeReadOnly);
            }
        }

        /// <summary>
        /// Assigning a null Nullable leaves the field unset, so a real value can still be stored
        /// afterwards.
        /// </summary>
        protected void SetOnce<T>(ref System.Nullable<T> Var, System.Nullable<T> Value) where T :struct
        {
            if (!Var.HasValue)
            {
                if (Value.HasValue)
                {
                    Var = Value;
                }
                else
                {
                    Var = null;
                }
            }
            else
            {
                throw new InvalidOperationException(SerializableReadOnlyClass.m_cantChangeReadOnly);
            }
        }

        /// <summary>
        /// Value types have no unset state, so IsSet tracks it instead; it becomes true even when
        /// Value equals the default.
        /// </summary>
        protected void SetOnce<T>(ref bool IsSet, ref T Var, T Value) where T : struct
        {
            if (!IsSet)
            {
                Var = Value;
                IsSet = true;
            }
            else
            {
                throw new InvalidOperationException(SerializableReadOnlyClass.m_cantChangeReadOnly);
            }
        }


        #endregion

        #region Implementation

        #region State

        private const string m_cantChangeReadOnly = "Property is read-only.";

        #endregion

        #endregion
    }
}
