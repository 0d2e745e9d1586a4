/*
 * Works out the style name a component uses to find its theme style. It first gets a raw name: a
 * non-empty IMetroRawStyleName.RawStyleName wins, otherwise the name comes from the
 * MetroStyleNameAttribute on the component's type, or its AlternateName when IMetroAlternateStyle
 * asks for it. It then formats the raw name: each '*' becomes the parent style name from
 * IMetroChildStyle, and each '$' becomes the attribute name of the type given by
 * IMetroStyleTypeAlias. The private Try methods record failures in a ParsedValueContext instead of
 * throwing. The Get methods rethrow that stored Error, and the public string Try methods turn any
 * failure into null and false.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    using System;
    using System.Linq;
    using System.Reflection;

    using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
    using Vellalor.digiTICKET.Utilities.Annotations;

    internal class MetroStyleNameResolver
    {
        #region Public Methods

        /// <summary>
        /// The caller passes the substitutions in directly. Each one is required only when its
        /// placeholder appears in the raw name, so it may otherwise be null. Example: raw "*Item"
        /// with parent "ContextMenu" gives "ContextMenuItem", and aliasName is never checked.
        /// Replace swaps every occurrence, not just the first.
        /// </summary>
        public static string FormatStyleName([NotNull] string rawStyleName, string parentStyleName, string aliasName)
        {
            if (rawStyleName == null)
            {
                throw new ArgumentNullException("rawStyleName");
            }

            var value = rawStyleName;

            // '*' is substituted before '$', so any '$' that parentStyleName brings in is also
            // replaced by aliasName.
            if (value.Contains("*"))
            {
                if (parentStyleName == null)
                {
                    throw new ArgumentNullException("parentStyleName");
                }

                value = value.Replace("*", parentStyleName);
            }

            if (value.Contains("$"))
            {
                if (aliasName == null)
                {
                    throw new ArgumentNullException("aliasName");
                }

                value = value.Replace("$", aliasName);
            }

            return value;
        }

        /// <summary>
        /// Throws whatever TryGetRawStyleName recorded: ArgumentNullException for null, or the
        /// attribute lookup's error when the type has no usable attribute. No placeholders are
        /// expanded here.
        /// </summary>
        public static string GetRawStyleName(IMetroComponent value)
        {
            ParsedValueContext<string> result;

            if (!TryGetRawStyleName(value, out result))
            {
                throw result.Error;
            }

            return result.Result;
        }

        /// <summary>
        /// With only a type there is no instance to ask about alternate styles or raw-name
        /// overrides, so only the attribute's Name is returned.
        /// </summary>
        public static string GetRawStyleName(Type value)
        {
            ParsedValueContext<string> result;

            if (!TryGetRawStyleName(value, out result))
            {
                throw result.Error;
            }

            return result.Result;
        }

        /// <summary>
        /// Runs the full pipeline: raw-name lookup, then placeholder expansion against the same
        /// component. The first error from either step is thrown.
        /// </summary>
        public static string GetStyleName([NotNull] IMetroComponent value)
        {
            ParsedValueContext<string> result;

            if (!TryGetStyleName(value, out result))
            {
                throw result.Error;
            }

            return result.Result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each placeholder is expanded only if the component implements the interface that
        /// supplies its value. A missing interface or an unresolved parent name is stored as an
        /// InvalidOperationException rather than thrown.
        /// </summary>
        private static bool TryFormatStyleName(
            IMetroComponent value, 
            string rawStyleName, 
            out ParsedValueContext<string> result)
        {
            if (value == null)
            {
                result = new ParsedValueContext<string> { Error = new ArgumentNullException("value") };
            }
            else if (rawStyleName == null)
            {
                result = new ParsedValueContext<string> { Error = new ArgumentNullException("rawStyleName") };
            }
            else
            {
                // Result starts as the raw name so that a name with no placeholders passes through
                // unchanged.
                result = new ParsedValueContext<string> { Result = rawStyleName };

                if (result.Result.Contains("*"))
                {
                    var metroChildStyle = value as IMetroChildStyle;

                    if (metroChildStyle == null)
                    {
                        result.Error = new InvalidOperationException(
                            string.Format("Component does not implement '{0}'", typeof(IMetroChildStyle).Name));
                    }
                    else
                    {
                        string parentStyleName;

                        if (!metroChildStyle.TryGetParentStyleName(out parentStyleName))
                        {
                            result.Error = new InvalidOperationException("Unable to determine parent style name");
                        }
                        else
                        {
                            result.Result = result.Result.Replace("*", parentStyleName);
                        }
                    }
                }

                // Checking Error first skips the alias step once the parent step has failed.
                // Result may then still contain '*', but the method returns false and callers
                // discard it.
                if (result.Error == null && result.Result.Contains("$"))
                {
                    var metroStyleTypeAlias = value as IMetroStyleTypeAlias;

                    if (metroStyleTypeAlias == null)
                    {
                        result.Error = new InvalidOperationException(
                            string.Format("Component does not implement '{0}'", typeof(IMetroStyleTypeAlias).Name));
                    }
                    else
                    {
                        // The alias type goes through the same attribute lookup. It must itself be
                        // assignable to IMetroComponent and carry a MetroStyleNameAttribute, or
                        // that lookup's error becomes this result's error.
                        var styleTypeAliasType = metroStyleTypeAlias.StyleTypeAlias;
                        ParsedValueContext<MetroStyleNameAttribute> metroStyleNameAttribute;

                        if (!TryGetStyleNameAttribute(styleTypeAliasType, out metroStyleNameAttribute))
                        {
                            result.Error = metroStyleNameAttribute.Error;
                        }
                        else
                        {
                            result.Result = result.Result.Replace("$", metroStyleNameAttribute.Result.Name);
                        }
                    }
                }
            }

            return result.Error == null;
        }

        /// <summary>
        /// Precedence: an explicit non-empty RawStyleName, then the type attribute.
        /// UseAlternateStyle only picks between the attribute's AlternateName and Name.
        /// </summary>
        private static bool TryGetRawStyleName(IMetroComponent value, out ParsedValueContext<string> result)
        {
            ParsedValueContext<MetroStyleNameAttribute> metroStyleNameAttribute;

            if (value == null)
            {
                result = new ParsedValueContext<string> { Error = new ArgumentNullException("value") };
            }
            else
            {
                var rawStyleName = value as IMetroRawStyleName;
                // An empty RawStyleName counts as absent and falls through to the attribute.
                if (rawStyleName != null && !string.IsNullOrEmpty(rawStyleName.RawStyleName))
                {
                    result = new ParsedValueContext<string> { Result = rawStyleName.RawStyleName };
                }
                else if (!TryGetStyleNameAttribute(value.GetType(), out metroStyleNameAttribute))
                {
                    result = new ParsedValueContext<string> { Error = metroStyleNameAttribute.Error };
                }
                else
                {
                    var metroStyleName = metroStyleNameAttribute.Result;
                    var alternateStyle = value as IMetroAlternateStyle;

                    result = new ParsedValueContext<string>
                        {
                            Result =
                                 alternateStyle != null && alternateStyle.UseAlternateStyle
                                     ? metroStyleName.AlternateName
                                     : metroStyleName.Name
                        };
                }
            }

            return result.Error == null;
        }

        private static bool TryGetRawStyleName(Type value, out ParsedValueContext<string> result)
        {
            ParsedValueContext<MetroStyleNameAttribute> metroStyleNameAttribute;

            if (value == null)
            {
                result = new ParsedValueContext<string> { Error = new ArgumentNullException("value") };
            }
            else if (!TryGetStyleNameAttribute(value, out metroStyleNameAttribute))
            {
                result = new ParsedValueContext<string> { Error = metroStyleNameAttribute.Error };
            }
            else
            {
                var metroStyleName = metroStyleNameAttribute.Result;
                result = new ParsedValueContext<string> { Result = metroStyleName.Name };
            }

            return result.Error == null;
        }

        /// <summary>
        /// Besides any failure, this also returns false when the lookup succeeds but yields an
        /// empty string, for example an attribute with an empty Name. On failure, result is null.
        /// </summary>
        public static bool TryGetRawStyleName(IMetroComponent value, out string result)
        {
            ParsedValueContext<string> context;

            result = TryGetRawStyleName(value, out context) ? context.Result : null;
            return !string.IsNullOrEmpty(result);
        }

        /// <summary>
        /// Same contract as the raw overload, but the name has its '*' and '$' placeholders
        /// expanded.
        /// </summary>
        public static bool TryGetStyleName(IMetroComponent value, out string result)
        {
            ParsedValueContext<string> context;

            result = TryGetStyleName(value, out context) ? context.Result : null;
            return !string.IsNullOrEmpty(result);
        }

        private static bool TryGetStyleName(IMetroComponent value, out ParsedValueContext<string> result)
        {
            ParsedValueContext<string> rawStyleName;
            ParsedValueContext<string> formattedStyleName;

            if (value == null)
            {
                result = new ParsedValueContext<string> { Error = new ArgumentNullException("value") };
            }
            else if (!TryGetRawStyleName(value, out rawStyleName))
            {
                result = new ParsedValueContext<string> { Error = rawStyleName.Error };
            }
            else if (!TryFormatStyleName(value, rawStyleName.Result, out formattedStyleName))
            {
                result = new ParsedValueContext<string> { Error = formattedStyleName.Error };
            }
            else
            {
                result = new ParsedValueContext<string> { Result = formattedStyleName.Result };
            }

            return result.Error == null;
        }

        /// <summary>
        /// Three failure cases: a null type, a type not assignable to IMetroComponent
        /// (InvalidCastException whose message is just "type"), and a type with no
        /// MetroStyleNameAttribute.
        /// </summary>
        private static bool TryGetStyleNameAttribute(Type type, out ParsedValueContext<MetroStyleNameAttribute> result)
        {
            MetroStyleNameAttribute metroStyleNameAttribute;

            if (type == null)
            {
                result = new ParsedValueContext<MetroStyleNameAttribute> { Error = new ArgumentNullException("type") };
            }
            else if (!typeof(IMetroComponent).IsAssignableFrom(type))
            {
                result = new ParsedValueContext<MetroStyleNameAttribute> { Error = new InvalidCastException("type") };
            }
            else if (
                (metroStyleNameAttribute =
                 type.GetCustomAttributes(typeof(MetroStyleNameAttribute), true).Cast<MetroStyleNameAttribute>()
                     .FirstOrDefault()) == null)
            {
                result =
                    new ParsedValueContext<MetroStyleNameAttribute>
                        {
                            Error =
                                new InvalidOperationException(
                                    string.Format("Style name attribute not set for type '{0}'", type.Name))
                        };
            }
            else
            {
                result = new ParsedValueContext<MetroStyleNameAttribute> { Result = metroStyleNameAttribute };
            }

            return result.Error == null;
        }

        #endregion
    }
}
