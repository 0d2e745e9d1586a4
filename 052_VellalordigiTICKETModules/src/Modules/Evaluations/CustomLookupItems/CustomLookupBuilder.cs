/*
 * Builds evaluation data from the custom lookup records stored locally for one lookup type, and
 * skips the rebuild when a builder's cached data is still current. TryGet compares the builder's
 * ModifiedDate and Count with the latest ModifiedDate and the record count in the store. Only on a
 * mismatch does TryCreate read every record, deserialize it, pull one value per property
 * descriptor and feed the rows to the builder between BeginBuild and EndBuild. The first
 * descriptor in the list supplies the lookup type and the deserialized value type for the whole
 * list.
 */
namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems
{
  using Data.Client;
  using Data.DataFramework;
  using System;
  using System.Collections.Generic;
  using Utilities;

  static class CustomLookupBuilder
  {
    /// <summary>
    /// A CustomLookup with only Type set is passed as the selection criteria, so the query is
    /// limited to records of that lookup type.
    /// </summary>
    static IEnumerable<CustomLookup> GetCustomLookupItems(IParameter customLookupType)
    {
      var criteria = new CustomLookup { Type = customLookupType };
      return LocalDataAccess.Select(criteria.AsEnumerable());
    }

    static bool TryCreate<T>(IList<ICustomLookupPropertyDescriptor> properties, IEvaluationDataBuilder<T> dataBuilder)
    {
      bool result = false;

      if ((properties != null) && (properties.Count > 0))
      {
        var descriptor = properties[0].Descriptor;
        IEnumerable<CustomLookup> customLookupItems;
        // When no records are obtained, the builder is left untouched, no BeginBuild or EndBuild
        // is issued, and the method returns false.
        if (TryGetCustomLookups(descriptor.CustomLookupType, out customLookupItems))
        {
          var deserializedType = descriptor.DeserializedValueType;
          int count = properties.Count;
          // One array is refilled for each record and handed to Append, and index i always holds
          // the value read by properties[i].
          var values = new object[count];
          dataBuilder.BeginBuild();
          foreach (var customLookupItem in customLookupItems)
          {
            var customLookupValue = customLookupItem.ValueAs(deserializedType);
            for (int index = 0; index < count; index++)
            {
              values[index] = properties[index].GetValue(customLookupValue);
            }
            // The deserialized object is disposed as soon as its property values have been read,
            // before Append runs.
            Disposable.TryDispose(customLookupValue);

            dataBuilder.Append(
              customLookupItem.CustomLookupId,
              values,
              customLookupItem.ModifiedDate);
          }
          dataBuilder.EndBuild();
          result = true;
        }
      }

      return result;
    }

    public static bool TryGet<T>(IList<ICustomLookupPropertyDescriptor> properties, IEvaluationDataBuilder<T> dataBuilder, out T result)
    {
      bool found = false;
      result = default(T);

      if (properties != null && (properties.Count > 0) && (dataBuilder != null))
      {
        var customLookupType = properties[0].Descriptor.CustomLookupType;
        DateTime customLookupModifiedDateMax;
        int customLookupItemsCount;
        if (TryGetCustomLookupModifiedDateMax(customLookupType, out customLookupModifiedDateMax) &&
            TryGetCustomLookupModifiedDateCount(customLookupType, out customLookupItemsCount))
        {
          var modifiedDate = dataBuilder.ModifiedDate;
          var count = dataBuilder.Count;
          // Both checks are needed because they catch different changes. If the cached
          // ModifiedDate equals the store's maximum but the cached Count is 5 while 4 records are
          // stored, as after a deletion, TryCreate still rebuilds. A null ModifiedDate or Count on
          // the builder also forces a rebuild.
          if (((modifiedDate != null) && modifiedDate.Value == customLookupModifiedDateMax &&
               (count != null) && (count.Value == customLookupItemsCount)) ||
              TryCreate(properties, dataBuilder))
          {
            result = dataBuilder.Read();
            found = true;
          }
        }
      }

      return found;
    }

    static bool TryGetCustomLookups(IParameter customLookupType, out IEnumerable<CustomLookup> result)
    {
      result = null;
      return customLookupType != null && GetCustomLookupItems(customLookupType).TryGetAny(out result);
    }

    static bool TryGetCustomLookupModifiedDateMax(IParameter customLookupType, out DateTime result)
    {
      var criteria = new CustomLookup();
      criteria.Type = customLookupType;
      return LocalDataAccess.Select(criteria.AsEnumerable(), Aggregate.Max("ModifiedDate"))
        .TryGetFirst(x => (DateTime)x[0],
          out result);
    }

    static bool TryGetCustomLookupModifiedDateCount(IParameter customLookupType, out int result)
    {
      var criteria = new CustomLookup();
      criteria.Type = customLookupType;
      return LocalDataAccess.Select(criteria.AsEnumerable(), Aggregate.Count("ModifiedDate"))
        .TryGetFirst(x => (int)x[0],
          out result);
    }
  }
}
