namespace Vellalor.digiTICKET.UserInterface.Components
{
   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.ComponentModel.DataAnnotations;
   using System.Linq;
   using Vellalor.digiTICKET.Utilities;

   partial class LayoutComponent
   {
      /// <summary>
      /// Null means no errors; the setter is the only path that raises ErrorsChanged.
      /// </summary>
      private IDictionary<String, IEnumerable<String>> _MemberErrorMessages;

      /// <summary>
      /// Gets or sets the dictionary of member errors.  Should never be directly modified.
      /// </summary>
      /// <value>The errors.</value>
      /// <returns>Errors dictionary.</returns>
      private IDictionary<String, IEnumerable<String>> MemberErrorMessages
      {
         get
         {
            return _MemberErrorMessages;
         }
         set
         {
            // Compared by reference, so an equal but new dictionary still triggers change
            // detection.
            if (_MemberErrorMessages != value)
            {
               IDictionary<String, IEnumerable<String>> oldValue = _MemberErrorMessages;
               _MemberErrorMessages = value;
               OnMemberMessagesChanged(oldValue, value);
            }
         }
      }

      /// <summary>
      /// Occurs when the validation errors have changed for a property or for the entire entity.
      /// </summary>
      public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

      /// <summary>
      /// Gets a value indicating whether the entity has validation errors.
      /// </summary>
      /// <returns><see langword="true"/> if the entity has validation errors; otherwise, <see langword="false"/>.</returns>
      public virtual Boolean HasErrors
      {
         // Null and an empty dictionary both mean no errors.
         get { return null != _MemberErrorMessages && 0 < _MemberErrorMessages.Count; }
      }

      /// <summary>
      /// Gets the validation errors for a specified property.
      /// </summary>
      /// <param name="propertyName">The name of the property to retrieve message errors for.</param>
      /// <returns>Errors for a property.</returns>
      public virtual IEnumerable GetErrors(String propertyName)
      {
         IEnumerable<String> result;

         // Unknown or null-dictionary lookups return null, not an empty list.
         if (null == _MemberErrorMessages || !_MemberErrorMessages.TryGetValue(propertyName, out result))
            result = null;

         return result;
      }

      /// <summary>
      /// Sets <see cref="MemberErrorMessages"/>.
      /// </summary>
      /// <param name="value"></param>
      private void SetMemberErrorMessages(IEnumerable<ValidationResult> value)
      {
         MemberErrorMessages = CreateErrorMessageInfos(value);
      }

      /// <summary>
      /// Notifies listeners of <see cref="MemberErrorMessages"/> changes.
      /// </summary>
      /// <param name="oldValue">The old value.</param>
      /// <param name="newValue">The new value.</param>
      private void OnMemberMessagesChanged(IDictionary<String, IEnumerable<String>> oldValue, IDictionary<String, IEnumerable<String>> newValue)
      {
         // Skips the diff entirely when nobody listens.
         if (null != ErrorsChanged)
         {
            foreach (String propertyName in GetChangedPropertyNames(oldValue, newValue))
            {
               OnErrorsChanged(propertyName);
            }
         }
      }

      /// <summary>
      /// Raises the <see cref="ErrorsChanged"/> event.
      /// </summary>
      /// <param name="propertyName">Name of the property.</param>
      protected virtual void OnErrorsChanged(String propertyName)
      {
         EventHandler<DataErrorsChangedEventArgs> handler = ErrorsChanged;
         if (null != handler)
            handler(this, new DataErrorsChangedEventArgs(propertyName));
      }

      /// <summary>
      /// Returns null for null or empty results, never an empty dictionary, keeping HasErrors and
      /// the diff consistent.
      /// </summary>
      private static IDictionary<String, IEnumerable<String>> CreateErrorMessageInfos(IEnumerable<ValidationResult> value)
      {
         Dictionary<String, IEnumerable<String>> result = null;

         if (null != value)
         {
            if (value.Any())
            {
               // Groups messages by member; for example two results on "Name" and one on "Age"
               // give {Name: 2 messages, Age: 1}.
               result = GetMemberMessages(value)
                  .GroupBy(x => x.Key, x => x.Value)
                  .ToDictionary(x => x.Key, y => y.Cast<String>());
            }
         }

         return result;
      }

      private static IEnumerable<KeyValuePair<String, String>> GetMemberMessages(IEnumerable<ValidationResult> value)
      {
         List<KeyValuePair<String, String>> result = new List<KeyValuePair<String, String>>();

         foreach (ValidationResult validationResult in value)
         {
            // Results with no member names are filed under the empty-string key for entity-level
            // errors.
            IEnumerable<String> memberNames = null != validationResult.MemberNames && validationResult.MemberNames.Any() ? validationResult.MemberNames : new[] { String.Empty };

            foreach (String memberName in memberNames)
            {
               result.Add(new KeyValuePair<String, String>(memberName, validationResult.ErrorMessage));
            }
         }

         return result;
      }

      private static IEnumerable<String> GetChangedPropertyNames(IDictionary<String, IEnumerable<String>> oldValue, IDictionary<String, IEnumerable<String>> newValue)
      {
         List<String> result = new List<String>();

         // Null and empty dictionaries are treated the same when diffing.
         if (null == newValue || 0 == newValue.Count)
         {
            if (null == oldValue || 0 == oldValue.Count)
            {
               //both new and old are empty
               //do nothing since nothing has changed
            }
            else
            {
               //has one or more errors that resolved

               result = oldValue.Keys.ToList();
               // Each resolved key appears twice, so ErrorsChanged is raised twice per key in this
               // branch.
               result.AddRange(oldValue.Keys);
            }
         }
         else if (null == oldValue || 0 == oldValue.Count)
         {
            //had no errors and now has one or more

            result = newValue.Keys.ToList();
         }
         else
         {
            // Keys only in the old set, i.e. errors that were resolved.
            String[] removedKeys = oldValue.Keys.Except(newValue.Keys).ToArray();
            String[] addedKeys = newValue.Keys.Except(oldValue.Keys).ToArray();
            // Keys present in both sets; these are reported only if their messages differ
            // regardless of order.
            String[] commonKeys = newValue.Keys.Except(addedKeys).ToArray();

            result.AddRange(removedKeys);
            result.AddRange(addedKeys);

            foreach (String key in commonKeys)
            {
               // Order-insensitive compare, so reordered identical messages raise no event.
               if (!oldValue[key].NonSequentialEquals(newValue[key]))
                  result.Add(key);
            }
         }

         return result;
      }
   }
}
