/*
 * Builds Package objects that wrap a Request addressed to a user id and device name. The
 * non-generic provider makes a utility request from a utility option. The generic provider makes a
 * request of a given type from a list of XML-convertible items. Both copy option pairs into the
 * request header as strings and report success by whether a package was built.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Communications
{
    internal class PackageProvider : AssociatedItemProviderBase<int?, string, string, IEnumerable<KeyValuePair<string, object>>, Package>
{
    protected override bool TryGetValue(int? userId, string deviceName, string utilityOption, IEnumerable<KeyValuePair<string, object>> options, out Package result)
    {
        result = null;

        // A null or empty utility option builds no package, so the method returns false.
        if (!string.IsNullOrEmpty(utilityOption))
        {
            var request = new Request
                {
                    RequestType = RequestType.Utility,
                    UtilityOption = utilityOption
                };

            IEnumerable<KeyValuePair<string, object>> optionList;

            // Header values are strings, so each value is converted using its runtime type; a null
            // value has no type to convert with and becomes an empty string.
            if (options != null && options.TryGetAny(out optionList))
                foreach (var option in optionList)
                    request.Header.Add(option.Key, option.Value != null ? SystemTypeConverter.ConvertToString(option.Value.GetType(), option.Value) : string.Empty);

            result = new Package
                {
                    UserId     = userId,
                    DeviceName = deviceName,
                    Request    = request,
                };
        }

        // True only when the package above was built.
        return result != null;
    }
}

internal class PackageProvider<T> : AssociatedItemProviderBase<int?, string, RequestType, IEnumerable<T>, IEnumerable<KeyValuePair<string, object>>, Package>
    where T : IXmlConvertible
{
    protected override bool TryGetValue(int? userId, string deviceName, RequestType requestType, IEnumerable<T> items, IEnumerable<KeyValuePair<string, object>> options, out Package result)
    {
        result = null;

        IEnumerable<T> itemList;

        // Without items there is nothing to send, so result stays null and false is returned;
        // options alone never produce a package.
        if (items != null && items.TryGetAny(out itemList))
        {
            var request = new Request
                {
                    RequestType = requestType,
                    RequestList = itemList.Cast<IXmlConvertible>(),
                };

            IEnumerable<KeyValuePair<string, object>> optionList;

            if (options != null && options.TryGetAny(out optionList))
                foreach (var option in optionList)
                    request.Header.Add
                    (
                        option.Key,
                        option.Value != null ? SystemTypeConverter.ConvertToString(option.Value.GetType(), option.Value) : string.Empty
                    );

            result = new Package
                {
                    UserId     = userId,
                    DeviceName = deviceName,
                    Request    = request,
                };
        }

        return result != null;
    }
}
}
