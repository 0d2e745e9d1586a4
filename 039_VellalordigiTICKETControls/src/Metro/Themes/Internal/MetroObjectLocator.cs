/*
 * Builds, combines and resolves slash-separated paths that locate objects in a theme tree rooted
 * at a MetroThemeCollection. An object's absolute path comes from walking its Parent chain and
 * joining keys. A "\0" part stands for the root and is written as a leading '/' in text. Combine
 * rebases relative paths onto an object's path, and TryParsePath walks parts from a starting
 * object through the root, "..", "current" (the enclosing theme), dictionary entries and
 * properties. JoinPaths, SplitPaths and TrySplitPaths handle comma-separated lists of paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    internal static class MetroObjectLocator
    {
        private const char ROOT_TAG_CHAR = '\0';

        private const string ROOT_TAG_STRING = "\0";

        /// <summary>
        /// A single absolute path is returned unchanged, and a null or empty single path fails
        /// inside IsRelative. Otherwise every item must be a non-empty relative path. Each is
        /// applied on top of the previous result, starting from value's absolute parts. For
        /// example, value at "/Dark/Styles" with "../Colors" and "Accent" gives
        /// "/Dark/Colors/Accent". An absolute item among several throws ArgumentException.
        /// </summary>
        public static string Combine([NotNull] MetroObject value, [NotNull] params string[] paths)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (paths == null)
            {
                throw new ArgumentNullException("paths");
            }
            if (paths.Length == 0)
            {
                throw new ArgumentException("Value is empty", "paths");
            }
            string result;
            if (paths.Length == 1 && !MetroObjectLocator.IsRelative(paths[0]))
            {
                result = paths[0];
            }
            else
            {
                string[] parts = MetroObjectLocator.GetPathParts(value);
                string[] items = paths;
                int i = 0;
                while (i < items.Length)
                {
                    string path = items[i];
                    if (string.IsNullOrEmpty(path))
                    {
                        throw new ArgumentException("Array item is empty", "paths");
                    }
                    if (!MetroObjectLocator.IsRelative(path))
                    {
                        throw new ArgumentException("Array item is not a relative path", "paths");
                    }
                    parts = MetroObjectLocator.Combine(parts, MetroObjectLocator.GetPathParts(path));
                    i++;
                }
                result = MetroObjectLocator.GetPath(parts);
            }
            return result;
        }

        /// <summary>
        /// Applies value2 to the base parts in value1. Names are appended and "." is dropped. ".."
        /// removes the last base part or, once the base is exhausted, is kept as a literal part.
        /// "\0" discards the base and restarts at the root, and "current" appends value1[1] to the
        /// base. A ".." only trims the base, never names added earlier in this call. Special parts
        /// match regardless of case. The surviving base parts go in front of the collected names.
        /// </summary>
        private static string[] Combine([NotNull] string[] value1, [NotNull] string[] value2)
        {
            if (value1 == null)
            {
                throw new ArgumentNullException("value1");
            }
            if (value2 == null)
            {
                throw new ArgumentNullException("value2");
            }
            List<string> list = new List<string>();
            List<string> baseParts = value1.ToList<string>();
            string[] array = value2;
            int i = 0;
            while (i < array.Length)
            {
                string text = array[i];
                switch (text.ToLowerInvariant())
                {
                    case "\0":
                        baseParts.Clear();
                        // Debug checks: a root part is expected before any name has been
                        // collected, and "current" expects exactly one remaining base part and at
                        // least two in value1.
                        Debug.Assert(list.Count == 0);
                        list.Add("\0");
                        break;
                    case "..":
                        if (baseParts.Count > 0)
                        {
                            baseParts.RemoveAt(baseParts.Count - 1);
                        }
                        else
                        {
                            list.Add(text);
                        }
                        break;
                    case "current":
                        Debug.Assert(baseParts.Count == 1);
                        Debug.Assert(value1.Length > 1);
                        baseParts.Add(value1[1]);
                        break;
                    default:
                        if (text != ".")
                        {
                            list.Add(text);
                        }
                        break;
                }
                i++;
            }
            for (int j = baseParts.Count - 1; j > -1; j--)
            {
                list.Insert(0, baseParts[j]);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Absolute path of value, such as "/Dark/Button"; GetPathParts throws
        /// InvalidOperationException when value has no theme collection above it.
        /// </summary>
        internal static string GetAbsolutePath([NotNull] MetroObject value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            string[] pathParts = MetroObjectLocator.GetPathParts(value);
            return MetroObjectLocator.GetPath(pathParts);
        }

        /// <summary>
        /// Lazily yields the parent, grandparent and so on up to the topmost object, excluding
        /// value itself. GetAncestorsAndSelf puts value first, so its last element is the top of
        /// the tree, which TryParsePath uses for "\0".
        /// </summary>
        private static IEnumerable<MetroObject> GetAncestors(MetroObject value)
        {
            while (value != null)
            {
                MetroObject parent = value.Parent;
                if (parent == null)
                {
                    break;
                }
                yield return parent;
                value = parent;
            }
        }

        private static IEnumerable<MetroObject> GetAncestorsAndSelf(MetroObject value)
        {
            yield return value;
            foreach (MetroObject metroObject in MetroObjectLocator.GetAncestors(value))
            {
                yield return metroObject;
            }
        }

        /// <summary>
        /// Joins with '/' and turns a leading root part into a leading '/': ["\0","Dark","Button"]
        /// gives "/Dark/Button", while ["..","Colors"] gives "../Colors".
        /// </summary>
        private static string GetPath(string[] parts)
        {
            string text = string.Join("/", parts);
            if (text[0] == '\0')
            {
                text = text.Remove(0, 1);
            }
            return text;
        }

        /// <summary>
        /// Walks up the Parent chain, inserting each key at the front until a MetroThemeCollection
        /// is reached; the collection becomes the root part. An object with an empty key
        /// contributes the literal "null". A chain that ends without a collection throws
        /// InvalidOperationException. For example, style "Button" in theme "Dark" gives
        /// ["\0","Dark","Button"].
        /// </summary>
        private static string[] GetPathParts(MetroObject value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            List<string> list = null;
            for (;;)
            {
                if (list == null)
                {
                    list = new List<string>();
                }
                if (value is MetroThemeCollection)
                {
                    list.Insert(0, "\0");
                    break;
                }
                string key;
                if (!string.IsNullOrEmpty(value.KeyRaw))
                {
                    key = value.KeyRaw;
                }
                else
                {
                    key = "null";
                }
                list.Insert(0, key);
                value = value.Parent;
                if (value == null)
                {
                    throw new InvalidOperationException();
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// "/" alone becomes just the root part. Any other text is split on '/', and a leading '/'
        /// turns the empty first piece into the root part: "/Dark/Button" gives
        /// ["\0","Dark","Button"] and "../Colors" gives ["..","Colors"].
        /// </summary>
        private static string[] GetPathParts(string value)
        {
            string[] result;
            if (value == "/")
            {
                result = new string[]
                {
                    "\0"
                };
            }
            else
            {
                string[] array = value.Split(new char[]
                {
                    '/'
                });
                if (value[0] == '/')
                {
                    array[0] = "\0";
                }
                result = array;
            }
            return result;
        }

        /// <summary>
        /// Null and empty strings throw; any other value is relative unless it starts with '/'.
        /// </summary>
        public static bool IsRelative([NotNull] string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("Value is empty", "value");
            }
            return value[0] != '/';
        }

        public static string JoinPaths([NotNull] IEnumerable<string> paths)
        {
            return MetroObjectLocator.JoinPaths(paths, true);
        }

        /// <summary>
        /// Joins with commas, by default dropping case-insensitive duplicates. An empty result, for
        /// example from an empty sequence, throws ArgumentException.
        /// </summary>
        public static string JoinPaths([NotNull] IEnumerable<string> paths, bool removeDuplicates)
        {
            if (paths == null)
            {
                throw new ArgumentNullException("paths");
            }
            string text = string.Join(",", removeDuplicates ? paths.Distinct(StringComparer.OrdinalIgnoreCase) : paths);
            if (text == string.Empty)
            {
                throw new ArgumentException("Value is empty", "paths");
            }
            return text;
        }

        /// <summary>
        /// Throwing form of TryParsePath that rethrows the error it recorded.
        /// </summary>
        private static MetroObject ParsePath([NotNull] MetroObject source, [NotNull] string[] pathParts)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (pathParts == null)
            {
                throw new ArgumentNullException("pathParts");
            }
            ParsedValueContext<MetroObject> parsedValueContext;
            if (!MetroObjectLocator.TryParsePath(source, pathParts, out parsedValueContext))
            {
                throw parsedValueContext.Error;
            }
            return parsedValueContext.Result;
        }

        internal static MetroObject ParsePath([NotNull] MetroObject source, [NotNull] string path)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            return MetroObjectLocator.ParsePath(source, MetroObjectLocator.GetPathParts(path));
        }

        /// <summary>
        /// Unlike TrySplitPaths, this keeps duplicates and empty pieces and throws on null or empty
        /// input.
        /// </summary>
        public static string[] SplitPaths([NotNull] string paths)
        {
            if (paths == null)
            {
                throw new ArgumentNullException("paths");
            }
            if (string.IsNullOrEmpty(paths))
            {
                throw new ArgumentException("Value is empty", "paths");
            }
            return paths.Split(new char[]
            {
                ','
            });
        }

        /// <summary>
        /// Climbs from owner, owner itself included, to the nearest MetroTheme. It fails for a null
        /// owner, for the theme collection and for an object with no theme above it; in that last
        /// case Result also stays null.
        /// </summary>
        private static bool TryGetCurrent(MetroObject owner, out ParsedValueContext<MetroTheme> result)
        {
            result = new ParsedValueContext<MetroTheme>();
            if (owner == null)
            {
                result.Error = new ArgumentNullException("owner");
            }
            else if (owner is MetroThemeCollection)
            {
                result.Error = new ArgumentException("Cannot determine current from theme collection", "owner");
            }
            else
            {
                MetroObject metroObject = owner;
                while (!(metroObject is MetroTheme))
                {
                    MetroObject parent = metroObject.Parent;
                    if (parent == null)
                    {
                        result.Error = new ArgumentException("Object is not part of any theme", "owner");
                        break;
                    }
                    metroObject = parent;
                }
                result.Result = (metroObject as MetroTheme);
            }
            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Walks pathParts from owner one step at a time and stops at the first failed step; Result
        /// is set only when every step succeeds. "\0" jumps to the topmost ancestor, ".." to the
        /// parent, and "." stays put. "current" moves to the theme enclosing the starting object.
        /// Any other part looks first for a dictionary entry with that key, then for a property of
        /// that name holding a MetroObject.
        /// </summary>
        private static bool TryParsePath(MetroObject owner, string[] pathParts, out ParsedValueContext<MetroObject> result)
        {
            result = new ParsedValueContext<MetroObject>();
            if (owner == null)
            {
                result.Error = new ArgumentNullException("owner");
            }
            else if (pathParts == null)
            {
                result.Error = new ArgumentNullException("pathParts");
            }
            else if (pathParts.Length == 0)
            {
                result.Error = new ArgumentException("Value is empty", "pathParts");
            }
            else
            {
                // source trails two steps behind. When "current" is the second part after the
                // root, source is still owner, so the theme is found from where the walk began
                // rather than from the root. For example, "/current/Colors" from a style inside
                // theme Dark ends at Dark's "Colors" entry or property.
                MetroObject metroObject = owner;
                MetroObject previous = owner;
                for (int i = 0; i < pathParts.Length; i++)
                {
                    MetroObject source = previous;
                    previous = metroObject;
                    string text = pathParts[i];
                    // Special parts match regardless of case, while keys and property names are
                    // looked up with the text as written.
                    switch (text.ToLowerInvariant())
                    {
                        case "\0":
                            metroObject = MetroObjectLocator.GetAncestorsAndSelf(metroObject).Last<MetroObject>();
                            break;
                        case "..":
                            metroObject = metroObject.Parent;
                            break;
                        case "current":
                            Debug.Assert(i == 1 && pathParts[0] == "\0");
                            ParsedValueContext<MetroTheme> parsedValueContext;
                            if (MetroObjectLocator.TryGetCurrent(source, out parsedValueContext))
                            {
                                metroObject = parsedValueContext.Result;
                            }
                            else
                            {
                                result.Error = parsedValueContext.Error;
                            }
                            break;
                        default:
                            if (text != ".")
                            {
                                // A dictionary entry wins over a property of the same name.
                                MetroDictionaryBase metroDictionaryBase = metroObject as MetroDictionaryBase;
                                MetroObject item;
                                if (metroDictionaryBase != null && metroDictionaryBase.TryGetValue(text, out item))
                                {
                                    metroObject = item;
                                }
                                else
                                {
                                    object propertyValue;
                                    if (MetroMemberInfoCache.TryGetPropertyValue(metroObject, text, out propertyValue))
                                    {
                                        // A property that exists but is null, or whose value
                                        // cannot be cast to MetroObject, ends the walk with an
                                        // error; no further lookup is tried.
                                        if (propertyValue == null)
                                        {
                                            result.Error = new InvalidOperationException(string.Format("Property '{0}' of object '{1}' is null", text, metroObject));
                                        }
                                        else
                                        {
                                            MetroObject castValue;
                                            if (!MetroTypeHelper.TryCastValue<MetroObject>(propertyValue, out castValue))
                                            {
                                                result.Error = new InvalidOperationException(string.Format("Property '{0}' value type '{1}' cannot be cast to type '{2}'", text, propertyValue.GetType().Name, typeof(MetroObject).Name));
                                            }
                                            else
                                            {
                                                metroObject = castValue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        result.Error = new InvalidOperationException(string.Format("Invalid step '{0}' in path '{1}", text, MetroObjectLocator.GetPath(pathParts)));
                                    }
                                }
                            }
                            break;
                    }
                    if (result.Error != null)
                    {
                        break;
                    }
                }
                if (result.Error == null)
                {
                    result.Result = metroObject;
                }
            }
            return result.Error == null;
        }

        /// <summary>
        /// Splits the text by the same rules as ParsePath before walking it.
        /// </summary>
        internal static bool TryParsePath(MetroObject owner, string path, out ParsedValueContext<MetroObject> result)
        {
            return MetroObjectLocator.TryParsePath(owner, MetroObjectLocator.GetPathParts(path), out result);
        }

        /// <summary>
        /// Returns false with a null result for null or empty input. Otherwise it returns the
        /// comma-separated pieces with case-insensitive duplicates removed, so "a,B,A" gives "a"
        /// and "B".
        /// </summary>
        public static bool TrySplitPaths(string paths, out IEnumerable<string> result)
        {
            result = (string.IsNullOrEmpty(paths) ? null : paths.Split(new char[]
            {
                ','
            }).Distinct(StringComparer.OrdinalIgnoreCase).ToArray<string>());
            return result != null;
        }
    }
}
