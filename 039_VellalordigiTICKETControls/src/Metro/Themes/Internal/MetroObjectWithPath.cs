/*
 * Resolves the path links between MetroObject theme nodes (based-ons, copies, default values and
 * keyed children) into pairs that hold the resolved object and the path text that reached it. Raw
 * path strings come from the MetroObject's raw accessors and become objects through
 * MetroObjectLocator.TryParsePath, either directly or through the TryParse overloads. The public
 * Try methods report through a ParsedValueContext and return true only when Error is null and
 * Result is set. So false with a null Error means nothing was found, and false with an Error means
 * failure. The applied lookups merge an object's own links with those inherited from its Parent
 * and its based-ons, reading relative paths again from the object being asked. Most of them drop
 * objects they have already gathered.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>
    /// Pairs a resolved MetroObject with the path that located it, so callers can keep the path
    /// text relative while still holding the object. Instances are plain mutable holders filled by
    /// object initializers. The two transforms return a new holder for a relative path and the same
    /// instance otherwise.
    /// </summary>
    internal class MetroObjectWithPath
    {
        /// <summary>
        /// Path text as read from raw data or built here as 'prefix/key'; it may be relative to
        /// some owner, and nothing in this class checks it against Value after assignment.
        /// </summary>
        public string Path;
        /// <summary>
        /// AbsolutePath is the only member here that tolerates a null Value; ToAbsolute passes it
        /// straight to Combine and the lookups dereference it directly.
        /// </summary>
        public MetroObject Value;

        /// <summary>
        /// Taken from the resolved object rather than from Path, so two holders with different
        /// relative paths to the same object report the same value; null when Value is unset.
        /// </summary>
        public string AbsolutePath
        {
            get { return this.Value != null ? this.Value.AbsolutePath : null; }
        }

        /// <summary>
        /// What counts as relative is decided by MetroObjectLocator's path syntax; most transforms
        /// and parsers in this class branch on this flag.
        /// </summary>
        public bool IsRelative
        {
            get { return MetroObjectLocator.IsRelative(this.Path); }
        }

        /// <summary>
        /// A relative holder yields a new instance with the same Value and a Path from
        /// MetroObjectLocator.Combine(Value, Path); a non-relative holder is returned as-is, so
        /// callers may get back the very instance they passed.
        /// </summary>
        public MetroObjectWithPath ToAbsolute()
        {
            return this.IsRelative ? new MetroObjectWithPath { Value = this.Value, Path = MetroObjectLocator.Combine(this.Value, this.Path) } : this;
        }

        /// <summary>
        /// Puts one '../' step in front of a relative path, e.g. 'Base' becomes '../Base', keeping
        /// Value; this is how a path read from an owner is reused from one of the owner's children.
        /// Non-relative holders come back unchanged, so repeated calls stack prefixes only on
        /// relative paths, as TryGetImplicitCopies does per ancestor level.
        /// </summary>
        public MetroObjectWithPath ToChildReference()
        {
            return this.IsRelative ? new MetroObjectWithPath { Value = this.Value, Path = string.Format("../{0}", this.Path) } : this;
        }

        /// <summary>
        /// Unwraps to Value; because the member access is unguarded, a null holder throws
        /// NullReferenceException instead of converting to null.
        /// </summary>
        public static explicit operator MetroObject(MetroObjectWithPath value)
        {
            return value.Value;
        }

        /// <summary>
        /// Appends to the caller's appliedCopies and duplicateChecker the applied copies of every
        /// entry in copies, with value as the object that relative paths are resolved from. Returns
        /// true when no error was recorded; an empty copies list leaves both collections untouched
        /// and returns true. The out error carries a failure reported by a nested lookup or parse.
        /// </summary>
        private static bool TryAddAppliedCopies([NotNull] List<MetroObjectWithPath> appliedCopies, [NotNull] HashSet<MetroObject> duplicateChecker, [NotNull] MetroObject value, [NotNull] List<MetroObjectWithPath> copies, out Exception error)
        {
            error = null;
            if (copies.Count > 0)
            {
                // Declared once and reused for every copy; each Try call overwrites them through
                // its out parameter.
                ParsedValueContext<IEnumerable<MetroObjectWithPath>> copiesOfCopies;
                ParsedValueContext<MetroObjectWithPath> parsedCopyOfCopy;
                foreach (MetroObjectWithPath copy in copies)
                {
                    // A copy with no applied copies and no error is skipped; an error from this
                    // lookup stops the scan of the remaining copies.
                    if (copy.Value.TryGetAppliedCopies(out copiesOfCopies))
                    {
                        foreach (MetroObjectWithPath copyOfCopy in copiesOfCopies.Result)
                        {
                            // A relative entry is resolved again from value, so its text can reach
                            // a different object than it did from the copy; that object is added
                            // if the set has not seen it.
                            if (copyOfCopy.IsRelative)
                            {
                                if (TryParse(value, copyOfCopy, out parsedCopyOfCopy))
                                {
                                    var absoluteCopyOfCopy = parsedCopyOfCopy.Result;
                                    if (duplicateChecker.Add(absoluteCopyOfCopy.Value))
                                    {
                                        appliedCopies.Add(absoluteCopyOfCopy);
                                    }
                                }
                                else if (parsedCopyOfCopy.Error != null)
                                {
                                    error = parsedCopyOfCopy.Error;
                                    break;
                                }
                            }

                            // The entry's own object is then considered too, relative or not, so
                            // one relative entry can contribute two objects; when both are the
                            // same object, this Add returns false and nothing is doubled.
                            if (duplicateChecker.Add(copyOfCopy.Value))
                            {
                                appliedCopies.Add(copyOfCopy);
                            }
                        }
                    }
                    else if (copiesOfCopies.Error != null)
                    {
                        error = copiesOfCopies.Error;
                        break;
                    }
                }
            }

            return error == null;
        }

        /// <summary>
        /// Collects the based-ons that apply to value from one of three sources tried in order:
        /// value's own based-ons; otherwise, with a Parent, the parent's default value plus that
        /// default's applied based-ons; otherwise the parent's applied based-ons looked up under
        /// value.KeyRaw. Entries from the parent become child references so their relative paths
        /// start from value. Objects are kept once in first-seen order, and Result is set only when
        /// something was found, so an object with none returns false with no error.
        /// </summary>
        public static bool TryGetAppliedBasedOns([NotNull] MetroObject value, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            if (value == null)
            {
                result.Error = new ArgumentNullException("value");
            }
            else
            {
                // Compared on Value, so the same object reached through two paths is listed once,
                // under the first path seen.
                var duplicateChecker = new HashSet<MetroObject>();
                var appliedBasedOns = new List<MetroObjectWithPath>();

                ParsedValueContext<IEnumerable<MetroObjectWithPath>> basedOns;
                // When value lists based-ons of its own, they are used alone and the parent is not
                // consulted.
                if (value.TryGetBasedOns(out basedOns))
                {
                    // The Where filter adds to duplicateChecker while it is enumerated, so the
                    // first entry for an object wins and later entries naming the same object are
                    // dropped.
                    foreach (var basedOn in basedOns.Result.Where(x => duplicateChecker.Add(x.Value)))
                    {
                        // Checked only in debug builds: value is expected never to appear among
                        // its own based-ons.
                        Debug.Assert(!object.ReferenceEquals(basedOn.Value, value));
                        appliedBasedOns.Add(basedOn);
                    }
                }
                else if (basedOns.Error != null)
                {
                    // An error from value's own based-ons ends the lookup; the parent fallbacks
                    // are not tried.
                    result.Error = basedOns.Error;
                }
                else
                {
                    MetroObject owner;
                    // With no based-ons of its own and no Parent, nothing is collected and the
                    // call returns false without an error.
                    if ((owner = value.Parent) != null)
                    {
                        ParsedValueContext<MetroObjectWithPath> defaultValue;
                        // The default is used only when found and not value itself. A default that
                        // points back at value carries no error, so control falls through to the
                        // keyed lookup below instead.
                        if (owner.TryGetDefaultValue(out defaultValue) && !object.ReferenceEquals(value, defaultValue.Result.Value))
                        {
                            // The default's path was read relative to owner, so it gains a '../'
                            // step to be read from value, e.g. 'Base' becomes '../Base'.
                            var m = defaultValue.Result.ToChildReference();
                            if (duplicateChecker.Add(m.Value))
                            {
                                Debug.Assert(!object.ReferenceEquals(m.Value, value));
                                appliedBasedOns.Add(m);

                                ParsedValueContext<IEnumerable<MetroObjectWithPath>> appliedOfDefaultValue;
                                // The default's own applied based-ons follow it in the list, each
                                // turned into a child reference the same way, so the default
                                // precedes whatever it inherits.
                                if (m.Value.TryGetAppliedBasedOns(out appliedOfDefaultValue))
                                {
                                    // The projection is lazy; the Where below enumerates it once,
                                    // building child references and filtering duplicates in a
                                    // single pass.
                                    var n1 = appliedOfDefaultValue.Result.Select(x => x.ToChildReference());
                                    foreach (var n2 in n1.Where(x => duplicateChecker.Add(x.Value)))
                                    {
                                        Debug.Assert(!object.ReferenceEquals(n2.Value, value));
                                        appliedBasedOns.Add(n2);
                                    }
                                }
                                else if (appliedOfDefaultValue.Error != null)
                                {
                                    result.Error = appliedOfDefaultValue.Error;
                                }
                            }
                        }
                        else if (defaultValue.Error != null)
                        {
                            // A failure resolving owner's default value is reported and the keyed
                            // lookup is not attempted.
                            result.Error = defaultValue.Error;
                        }
                        else
                        {
                            ParsedValueContext<IEnumerable<MetroObjectWithPath>> appliedBasedOnsWithKey;
                            // Without a usable default, value's counterparts come from what owner
                            // inherits: each applied based-on of owner that holds value.KeyRaw
                            // contributes that entry. A null or empty KeyRaw comes back as an
                            // argument error from TryGetAppliedBasedOnsWithKey and is reported.
                            if (TryGetAppliedBasedOnsWithKey(owner, value.KeyRaw, out appliedBasedOnsWithKey))
                            {
                                // Keyed paths are relative to owner, so each gets a '../' step;
                                // 'Base/Header' becomes '../Base/Header' when read from value.
                                var appliedBasedOnsWithKeyRelative = appliedBasedOnsWithKey.Result.Select(x => x.ToChildReference());
                                foreach (var basedOn in appliedBasedOnsWithKeyRelative.Where(x => duplicateChecker.Add(x.Value)))
                                {
                                    Debug.Assert(!object.ReferenceEquals(basedOn.Value, value));
                                    appliedBasedOns.Add(basedOn);
                                }
                            }
                            else if (appliedBasedOnsWithKey.Error != null)
                            {
                                result.Error = appliedBasedOnsWithKey.Error;
                            }
                        }
                    }
                }

                // An error discards everything gathered; an empty list leaves Result null, so the
                // method returns false.
                if (result.Error == null && appliedBasedOns.Count > 0)
                {
                    result.Result = appliedBasedOns;
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// For every applied based-on of value that is a MetroDictionaryBase holding keyRaw,
        /// returns that entry with the based-on's path extended by '/keyRaw', e.g. '../Base' with
        /// 'Header' gives '../Base/Header'. Based-ons that are not dictionaries or lack the key are
        /// skipped, and no duplicate check is made. The lookup uses TryGetValue, while the
        /// copy-side lookups use TryGetExplicitValue.
        /// </summary>
        public static bool TryGetAppliedBasedOnsWithKey([NotNull] MetroObject value, [NotNull] string keyRaw, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            var appliedBasedOnsWithKey = new List<MetroObjectWithPath>();
            if (value == null)
            {
                result.Error = new ArgumentNullException("value");
            }
            else if (keyRaw == null)
            {
                result.Error = new ArgumentNullException("keyRaw");
            }
            else if (string.IsNullOrEmpty(keyRaw))
            {
                // Only the empty string reaches this branch, since null was caught above.
                result.Error = new ArgumentException("Value is empy", "keyRaw");
            }
            else
            {
                ParsedValueContext<IEnumerable<MetroObjectWithPath>> basedOns;
                // If value has no applied based-ons and no error, the list stays empty and the
                // call returns false without an error.
                if (value.TryGetAppliedBasedOns(out basedOns))
                {
                    foreach (var basedOn in basedOns.Result)
                    {
                        MetroObject v;
                        var dictionary = basedOn.Value as MetroDictionaryBase;
                        if (dictionary != null)
                        {
                            if (dictionary.TryGetValue(keyRaw, out v))
                            {
                                appliedBasedOnsWithKey.Add(
                                    new MetroObjectWithPath
                                    {
                                        Value = v,
                                        Path = string.Format("{0}/{1}", basedOn.Path, keyRaw),
                                    });
                            }
                        }
                    }
                }
                else if (basedOns.Error != null)
                {
                    result.Error = basedOns.Error;
                }
            }

            // This gate sits outside the argument checks, so an argument error also leaves Result
            // null.
            if (result.Error == null && appliedBasedOnsWithKey.Count > 0)
            {
                result.Result = appliedBasedOnsWithKey;
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Forwards to TryGetAppliedCopies_NewB, so any change to that method changes what this one
        /// returns.
        /// </summary>
        public static bool TryGetAppliedCopies([NotNull] MetroObject value, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            return TryGetAppliedCopies_NewB(value, out result);
        }

        /// <summary>
        /// Gathers the copies that apply to value in three stages, each run only while no error has
        /// been recorded. The stages are: value's own copies plus each one's applied copies; the
        /// entry under value.KeyRaw in every relative applied copy of its Parent; and the applied
        /// copies of value's applied based-ons, resolved again from value. Objects are added once,
        /// in that order.
        /// </summary>
        public static bool TryGetAppliedCopies_New([NotNull] MetroObject value, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            if (value == null)
            {
                result.Error = new ArgumentNullException("value");
            }
            else
            {
                var duplicateChecker = new HashSet<MetroObject>();
                var appliedCopies = new List<MetroObjectWithPath>();

                ParsedValueContext<IEnumerable<MetroObjectWithPath>> copies;
                if (value.TryGetCopies(out copies))
                {
                    // ToArray runs the filter exactly once, so duplicateChecker holds the direct
                    // copies before their nested copies are examined; enumerating the lazy query
                    // twice would rerun Add and yield nothing the second time.
                    var copiesArray = copies.Result.Where(x => duplicateChecker.Add(x.Value)).ToArray();
                    appliedCopies.AddRange(copiesArray);

                    foreach (var copy in copiesArray)
                    {
                        ParsedValueContext<IEnumerable<MetroObjectWithPath>> copiesOfCopies;
                        if (copy.Value.TryGetAppliedCopies(out copiesOfCopies))
                        {
                            // Nested copies are kept with the paths they were returned with; they
                            // are not resolved again from value.
                            appliedCopies.AddRange(copiesOfCopies.Result.Where(x => duplicateChecker.Add(x.Value)));
                        }
                        else if (copiesOfCopies.Error != null)
                        {
                            result.Error = copiesOfCopies.Error;
                            break;
                        }
                    }
                }
                else if (copies.Error != null)
                {
                    result.Error = copies.Error;
                }

                if (result.Error == null)
                {
                    // Owner counterparts are looked up only when the first stage left no error.
                    var owner = value.Parent;
                    if (owner != null)
                    {
                        ParsedValueContext<IEnumerable<MetroObjectWithPath>> ownerCopies;
                        if (owner.TryGetAppliedCopies(out ownerCopies))
                        {
                            foreach (MetroObjectWithPath ownerCopy in ownerCopies.Result)
                            {
                                // Only relative owner copies are followed here; absolute ones
                                // contribute nothing.
                                if (ownerCopy.IsRelative)
                                {
                                    ParsedValueContext<MetroObjectWithPath> parsedOwnerCopy;
                                    // The owner copy's path gets a '../' step and is resolved from
                                    // value; the object reached must be a MetroDictionaryBase,
                                    // otherwise an InvalidOperationException is recorded.
                                    if (TryParse(value, ownerCopy.ToChildReference(), out parsedOwnerCopy))
                                    {
                                        var parsedOwnerCopyDictionary = parsedOwnerCopy.Result.Value as MetroDictionaryBase;
                                        if (parsedOwnerCopyDictionary == null)
                                        {
                                            result.Error = new InvalidOperationException();
                                        }
                                        else
                                        {
                                            MetroObject ownerCopyValue;
                                            // Because of the &&, the object enters
                                            // duplicateChecker only after TryGetExplicitValue
                                            // finds it. Path example: owner copy 'Dark' and KeyRaw
                                            // 'Accent' give '../Dark/Accent'.
                                            if (parsedOwnerCopyDictionary.TryGetExplicitValue(value.KeyRaw, out ownerCopyValue) && duplicateChecker.Add(ownerCopyValue))
                                            {
                                                var ownerCopyValueWithPath = new MetroObjectWithPath
                                                {
                                                    Value = ownerCopyValue,
                                                    Path = string.Format("{0}/{1}", ownerCopy.ToChildReference().Path, value.KeyRaw),
                                                };
                                                appliedCopies.Add(ownerCopyValueWithPath);
                                            }
                                        }
                                    }
                                    else if (parsedOwnerCopy.Error != null)
                                    {
                                        result.Error = parsedOwnerCopy.Error;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (ownerCopies.Error != null)
                        {
                            result.Error = ownerCopies.Error;
                        }
                    }
                }

                if (result.Error == null)
                {
                    ParsedValueContext<IEnumerable<MetroObjectWithPath>> basedOns;
                    // Copies of value's based-ons are resolved again from value: an absolute entry
                    // comes back unchanged from TryParse, and a relative one may reach a different
                    // object than it did from the based-on.
                    if (value.TryGetAppliedBasedOns(out basedOns))
                    {
                        foreach (MetroObjectWithPath basedOn in basedOns.Result)
                        {
                            ParsedValueContext<IEnumerable<MetroObjectWithPath>> copiesOfBasedOn;
                            if (basedOn.Value.TryGetAppliedCopies(out copiesOfBasedOn))
                            {
                                foreach (MetroObjectWithPath copyOfBasedOn in copiesOfBasedOn.Result)
                                {
                                    ParsedValueContext<MetroObjectWithPath> parsedCopyOfBasedOn;
                                    if (TryParse(value, copyOfBasedOn, out parsedCopyOfBasedOn))
                                    {
                                        var absoluteCopyOfBasedOn = parsedCopyOfBasedOn.Result;
                                        if (duplicateChecker.Add(absoluteCopyOfBasedOn.Value))
                                        {
                                            appliedCopies.Add(absoluteCopyOfBasedOn);
                                        }
                                    }
                                    else if (parsedCopyOfBasedOn.Error != null)
                                    {
                                        result.Error = parsedCopyOfBasedOn.Error;
                                        break;
                                    }
                                }
                            }
                            else if (copiesOfBasedOn.Error != null)
                            {
                                result.Error = copiesOfBasedOn.Error;
                                break;
                            }
                        }
                    }
                    else if (basedOns.Error != null)
                    {
                        result.Error = basedOns.Error;
                    }
                }

                // Any recorded error discards the whole list; an empty list leaves Result null.
                if (result.Error == null && appliedCopies.Count > 0)
                {
                    result.Result = appliedCopies;
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Runs the same three stages as TryGetAppliedCopies_New, except in the owner stage. There,
        /// absolute owner copies are also searched for value.KeyRaw directly, and a relative one
        /// that does not resolve to a dictionary is skipped without an error.
        /// </summary>
        public static bool TryGetAppliedCopies_NewA([NotNull] MetroObject value, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            if (value == null)
            {
                result.Error = new ArgumentNullException("value");
            }
            else
            {
                var duplicateChecker = new HashSet<MetroObject>();
                var appliedCopies = new List<MetroObjectWithPath>();

                ParsedValueContext<IEnumerable<MetroObjectWithPath>> copies;
                if (value.TryGetCopies(out copies))
                {
                    // Materialised with ToArray so the filter's Add calls run once, before the
                    // nested copies are merged in.
                    var directlyAvailableCopies = copies.Result.Where(x => duplicateChecker.Add(x.Value)).ToArray();
                    appliedCopies.AddRange(directlyAvailableCopies);

                    foreach (var directlyAvailableCopy in directlyAvailableCopies)
                    {
                        ParsedValueContext<IEnumerable<MetroObjectWithPath>> copiesOfCopies;
                        if (directlyAvailableCopy.Value.TryGetAppliedCopies(out copiesOfCopies))
                        {
                            foreach (MetroObjectWithPath copyOfCopiesValue in copiesOfCopies.Result)
                            {
                                if (duplicateChecker.Add(copyOfCopiesValue.Value))
                                {
                                    appliedCopies.Add(copyOfCopiesValue);
                                }
                            }
                        }
                        else if (copiesOfCopies.Error != null)
                        {
                            result.Error = copiesOfCopies.Error;
                            break;
                        }
                    }
                }
                else if (copies.Error != null)
                {
                    result.Error = copies.Error;
                }

                if (result.Error == null)
                {
                    var owner = value.Parent;
                    if (owner != null)
                    {
                        ParsedValueContext<IEnumerable<MetroObjectWithPath>> ownerCopies;
                        if (owner.TryGetAppliedCopies(out ownerCopies))
                        {
                            foreach (MetroObjectWithPath ownerCopy in ownerCopies.Result)
                            {
                                if (ownerCopy.IsRelative)
                                {
                                    // Computed once so the same '../'-prefixed text is both
                                    // resolved and used as the start of the result path.
                                    var parentOfCopyPath = ownerCopy.ToChildReference().Path;
                                    ParsedValueContext<MetroObjectWithPath> parsedOwnerCopy;
                                    // The string overload resolves the text as given, which is why
                                    // only the relative case, already turned into a child
                                    // reference, goes through it.
                                    if (TryParse(value, parentOfCopyPath, out parsedOwnerCopy))
                                    {
                                        var absoluteParsedOwnerCopy = parsedOwnerCopy.Result;
                                        var parsedOwnerCopyDictionary = absoluteParsedOwnerCopy.Value as MetroDictionaryBase;
                                        // A resolved object that is not a dictionary is passed
                                        // over silently.
                                        if (parsedOwnerCopyDictionary != null)
                                        {
                                            MetroObject ownerCopyValue;
                                            if (parsedOwnerCopyDictionary.TryGetExplicitValue(value.KeyRaw, out ownerCopyValue))
                                            {
                                                if (duplicateChecker.Add(ownerCopyValue))
                                                {
                                                    var ownerCopyValueWithPath = new MetroObjectWithPath
                                                    {
                                                        Value = ownerCopyValue,
                                                        Path = string.Format("{0}/{1}", parentOfCopyPath, value.KeyRaw),
                                                    };
                                                    appliedCopies.Add(ownerCopyValueWithPath);
                                                }
                                            }
                                        }
                                    }
                                    else if (parsedOwnerCopy.Error != null)
                                    {
                                        result.Error = parsedOwnerCopy.Error;
                                        break;
                                    }
                                }
                                else
                                {
                                    // An absolute owner copy is read directly, without resolving
                                    // anything from value; the result path is that copy's own path
                                    // followed by '/' and KeyRaw.
                                    var ownerCopyDictionary = ownerCopy.Value as MetroDictionaryBase;
                                    if (ownerCopyDictionary != null)
                                    {
                                        MetroObject ownerCopyValue;
                                        if (ownerCopyDictionary.TryGetExplicitValue(value.KeyRaw, out ownerCopyValue))
                                        {
                                            if (duplicateChecker.Add(ownerCopyValue))
                                            {
                                                var ownerCopyValueWithPath = new MetroObjectWithPath
                                                {
                                                    Value = ownerCopyValue,
                                                    Path = string.Format("{0}/{1}", ownerCopy.Path, value.KeyRaw),
                                                };
                                                appliedCopies.Add(ownerCopyValueWithPath);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (ownerCopies.Error != null)
                        {
                            result.Error = ownerCopies.Error;
                        }
                    }
                }

                if (result.Error == null)
                {
                    ParsedValueContext<IEnumerable<MetroObjectWithPath>> basedOns;
                    if (value.TryGetAppliedBasedOns(out basedOns))
                    {
                        foreach (MetroObjectWithPath basedOn in basedOns.Result)
                        {
                            ParsedValueContext<IEnumerable<MetroObjectWithPath>> copiesOfBasedOn;
                            // Same based-on stage as in TryGetAppliedCopies_New: each applied copy
                            // of a based-on is resolved again from value before being added.
                            if (basedOn.Value.TryGetAppliedCopies(out copiesOfBasedOn))
                            {
                                foreach (MetroObjectWithPath copyOfBasedOn in copiesOfBasedOn.Result)
                                {
                                    ParsedValueContext<MetroObjectWithPath> parsedCopyOfBasedOn;
                                    if (TryParse(value, copyOfBasedOn, out parsedCopyOfBasedOn))
                                    {
                                        var absoluteCopyOfBasedOn = parsedCopyOfBasedOn.Result;
                                        if (duplicateChecker.Add(absoluteCopyOfBasedOn.Value))
                                        {
                                            appliedCopies.Add(absoluteCopyOfBasedOn);
                                        }
                                    }
                                    else if (parsedCopyOfBasedOn.Error != null)
                                    {
                                        result.Error = parsedCopyOfBasedOn.Error;
                                        break;
                                    }
                                }
                            }
                            else if (copiesOfBasedOn.Error != null)
                            {
                                result.Error = copiesOfBasedOn.Error;
                                break;
                            }
                        }
                    }
                    else if (basedOns.Error != null)
                    {
                        result.Error = basedOns.Error;
                    }
                }

                if (result.Error == null && appliedCopies.Count > 0)
                {
                    result.Result = appliedCopies;
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Builds the applied copies of value in four numbered stages, each run only while no error
        /// has been recorded. Stage two resolves nested copies again from value and also keeps
        /// their own objects. Stage three follows only owner copies that are dictionaries, relative
        /// or not. Stage four adds based-on copies. Objects are kept once in the order found, and
        /// Result stays null when nothing was found.
        /// </summary>
        public static bool TryGetAppliedCopies_NewB([NotNull] MetroObject value, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            if (value == null)
            {
                result.Error = new ArgumentNullException("value");
            }
            else
            {
                var duplicateChecker = new HashSet<MetroObject>();
                var appliedCopies = new List<MetroObjectWithPath>();
                // Kept apart from appliedCopies so stage two walks only the direct copies and not
                // the entries it appends itself.
                var directlyAvailableCopies = new List<MetroObjectWithPath>();

                // 1. Start from the direct copies
                ParsedValueContext<IEnumerable<MetroObjectWithPath>> copies;
                if (value.TryGetCopies(out copies))
                {
                    foreach (MetroObjectWithPath directlyAvailableCopy in copies.Result)
                    {
                        // Deduplicated on Value: a copy reached through two raw paths is kept
                        // once, under the first path.
                        if (duplicateChecker.Add(directlyAvailableCopy.Value))
                        {
                            appliedCopies.Add(directlyAvailableCopy);
                            directlyAvailableCopies.Add(directlyAvailableCopy);
                        }
                    }
                }
                else if (copies.Error != null)
                {
                    result.Error = copies.Error;
                }

                // 2. Then resolve the copies of each direct copy
                if (result.Error == null)
                {
                    if (directlyAvailableCopies.Count > 0)
                    {
                        foreach (MetroObjectWithPath directlyAvailableCopy in directlyAvailableCopies)
                        {
                            ParsedValueContext<IEnumerable<MetroObjectWithPath>> copiesOfCopies;
                            // A direct copy with no applied copies and no error contributes
                            // nothing; an error stops the walk over the direct copies.
                            if (directlyAvailableCopy.Value.TryGetAppliedCopies(out copiesOfCopies))
                            {
                                foreach (var copyOfDirectCopy in copiesOfCopies.Result)
                                {
                                    ParsedValueContext<MetroObjectWithPath> parsedCopyOfDirectCopy;
                                    // Each nested copy is first resolved again from value; for a
                                    // relative path this can reach a different object than the one
                                    // it named from the direct copy, and that object is added if
                                    // new.
                                    if (TryParse(value, copyOfDirectCopy, out parsedCopyOfDirectCopy))
                                    {
                                        var absoluteCopyOfDirectCopy = parsedCopyOfDirectCopy.Result;
                                        if (duplicateChecker.Add(absoluteCopyOfDirectCopy.Value))
                                        {
                                            appliedCopies.Add(absoluteCopyOfDirectCopy);
                                        }
                                    }
                                    else if (parsedCopyOfDirectCopy.Error != null)
                                    {
                                        result.Error = parsedCopyOfDirectCopy.Error;
                                        break;
                                    }

                                    // The nested copy's own object is then added as well, its path
                                    // made absolute with ToAbsolute so it no longer depends on the
                                    // object it is read from. When re-resolution reached the same
                                    // object, this Add returns false and nothing is added twice.
                                    if (duplicateChecker.Add(copyOfDirectCopy.Value))
                                    {
                                        appliedCopies.Add(copyOfDirectCopy.ToAbsolute());
                                    }
                                }
                            }
                            else if (copiesOfCopies.Error != null)
                            {
                                result.Error = copiesOfCopies.Error;
                                break;
                            }
                        }
                    }
                }

                // 3. Resolve the value's counterparts via the owner's copies
                if (result.Error == null)
                {
                    var owner = value.Parent;
                    if (owner != null)
                    {
                        ParsedValueContext<IEnumerable<MetroObjectWithPath>> ownerCopies;
                        if (owner.TryGetAppliedCopies(out ownerCopies))
                        {
                            // Only dictionary copies of the owner are kept, since only they can
                            // hold an entry under value.KeyRaw.
                            foreach (MetroObjectWithPath ownerCopy in ownerCopies.Result.Where(x => x.Value is MetroDictionaryBase))
                            {
                                // A relative owner copy path gets a '../' step so it is read from
                                // value, e.g. 'Dark' becomes '../Dark'; an absolute one is left as
                                // it is and TryParse hands it back unchanged.
                                var childReference = ownerCopy.ToChildReference();

                                ParsedValueContext<MetroObjectWithPath> parsedCopyOfOwnerCopy;
                                if (TryParse(value, childReference, out parsedCopyOfOwnerCopy))
                                {
                                    var parsedCopyOfOwnerCopy_Object = parsedCopyOfOwnerCopy.Result;
                                    var parsedOwnerCopyDictionary = parsedCopyOfOwnerCopy_Object.Value as MetroDictionaryBase;
                                    if (parsedOwnerCopyDictionary != null)
                                    {
                                        MetroObject altVersionOfValue;
                                        // The result path is the resolved path plus '/' and
                                        // KeyRaw, e.g. '../Dark/Accent' for KeyRaw 'Accent'; the
                                        // entry is added only if its object is new.
                                        if (parsedOwnerCopyDictionary.TryGetExplicitValue(value.KeyRaw, out altVersionOfValue))
                                        {
                                            if (duplicateChecker.Add(altVersionOfValue))
                                            {
                                                var ownerCopyValueWithPath = new MetroObjectWithPath
                                                {
                                                    Value = altVersionOfValue,
                                                    Path = string.Format("{0}/{1}", parsedCopyOfOwnerCopy_Object.Path, value.KeyRaw),
                                                };

                                                appliedCopies.Add(ownerCopyValueWithPath);
                                            }
                                        }
                                    }
                                }
                                else if (parsedCopyOfOwnerCopy.Error != null)
                                {
                                    result.Error = parsedCopyOfOwnerCopy.Error;
                                    break;
                                }
                            }
                        }
                        else if (ownerCopies.Error != null)
                        {
                            result.Error = ownerCopies.Error;
                        }
                    }
                }

                // 4. Look for copies from BasedOns which may not be visible otherwise without deep scan.
                if (result.Error == null)
                {
                    ParsedValueContext<IEnumerable<MetroObjectWithPath>> basedOns;
                    // Value's applied based-ons are asked for their applied copies, and each of
                    // those is resolved again from value before being added.
                    if (value.TryGetAppliedBasedOns(out basedOns))
                    {
                        foreach (MetroObjectWithPath basedOn in basedOns.Result)
                        {
                            ParsedValueContext<IEnumerable<MetroObjectWithPath>> copiesOfBasedOn;
                            if (basedOn.Value.TryGetAppliedCopies(out copiesOfBasedOn))
                            {
                                foreach (MetroObjectWithPath copyOfBasedOn in copiesOfBasedOn.Result)
                                {
                                    ParsedValueContext<MetroObjectWithPath> parsedCopyOfBasedOn;
                                    if (TryParse(value, copyOfBasedOn, out parsedCopyOfBasedOn))
                                    {
                                        var absoluteCopyOfBasedOn = parsedCopyOfBasedOn.Result;
                                        if (duplicateChecker.Add(absoluteCopyOfBasedOn.Value))
                                        {
                                            appliedCopies.Add(absoluteCopyOfBasedOn);
                                        }
                                    }
                                    else if (parsedCopyOfBasedOn.Error != null)
                                    {
                                        result.Error = parsedCopyOfBasedOn.Error;
                                        break;
                                    }
                                }
                            }
                            else if (copiesOfBasedOn.Error != null)
                            {
                                result.Error = copiesOfBasedOn.Error;
                                break;
                            }
                        }
                    }
                    else if (basedOns.Error != null)
                    {
                        result.Error = basedOns.Error;
                    }
                }

                // A recorded error from any stage discards everything gathered.
                if (result.Error == null && appliedCopies.Count > 0)
                {
                    result.Result = appliedCopies;
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Runs the same three stages as TryGetAppliedCopies_New, with two differences. Owner
        /// counterparts are found by parsing one combined path, '../' plus the owner copy plus
        /// '/KeyRaw', instead of a dictionary lookup. Of the based-on copies, only relative ones
        /// are used.
        /// </summary>
        public static bool TryGetAppliedCopies_Orig([NotNull] MetroObject value, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            if (value == null)
            {
                result.Error = new ArgumentNullException("value");
            }
            else
            {
                var duplicateChecker = new HashSet<MetroObject>();
                var appliedCopies = new List<MetroObjectWithPath>();

                ParsedValueContext<IEnumerable<MetroObjectWithPath>> copies;
                if (value.TryGetCopies(out copies))
                {
                    // Materialised with ToArray because the filter adds to duplicateChecker as it
                    // runs and must run only once.
                    var copiesArray = copies.Result.Where(x => duplicateChecker.Add(x.Value)).ToArray();
                    appliedCopies.AddRange(copiesArray);

                    foreach (var copy in copiesArray)
                    {
                        ParsedValueContext<IEnumerable<MetroObjectWithPath>> copiesOfCopies;
                        if (copy.Value.TryGetAppliedCopies(out copiesOfCopies))
                        {
                            appliedCopies.AddRange(copiesOfCopies.Result.Where(x => duplicateChecker.Add(x.Value)));
                        }
                        else if (copiesOfCopies.Error != null)
                        {
                            result.Error = copiesOfCopies.Error;
                            break;
                        }
                    }
                }
                else if (copies.Error != null)
                {
                    result.Error = copies.Error;
                }

                if (result.Error == null)
                {
                    var owner = value.Parent;
                    if (owner != null)
                    {
                        ParsedValueContext<IEnumerable<MetroObjectWithPath>> ownerCopies;
                        if (owner.TryGetAppliedCopies(out ownerCopies))
                        {
                            foreach (var ownerCopy in ownerCopies.Result)
                            {
                                if (ownerCopy.IsRelative)
                                {
                                    // Example: relative owner copy 'Dark' and KeyRaw 'Accent' give
                                    // '../Dark/Accent', resolved from value; whatever object that
                                    // reaches is added, dictionary or not.
                                    var path = string.Format("{0}/{1}", ownerCopy.ToChildReference().Path, value.KeyRaw);
                                    ParsedValueContext<MetroObjectWithPath> parsedOwnerCopy;
                                    if (TryParse(value, path, out parsedOwnerCopy))
                                    {
                                        var ownerCopyValue = parsedOwnerCopy.Result;

                                        if (duplicateChecker.Add(ownerCopyValue.Value))
                                        {
                                            appliedCopies.Add(ownerCopyValue);
                                        }
                                    }
                                    else if (parsedOwnerCopy.Error != null)
                                    {
                                        result.Error = parsedOwnerCopy.Error;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (ownerCopies.Error != null)
                        {
                            result.Error = ownerCopies.Error;
                        }
                    }
                }

                if (result.Error == null)
                {
                    ParsedValueContext<IEnumerable<MetroObjectWithPath>> basedOns;
                    if (value.TryGetAppliedBasedOns(out basedOns))
                    {
                        foreach (MetroObjectWithPath basedOn in basedOns.Result)
                        {
                            ParsedValueContext<IEnumerable<MetroObjectWithPath>> copiesOfBasedOn;
                            if (basedOn.Value.TryGetAppliedCopies(out copiesOfBasedOn))
                            {
                                foreach (MetroObjectWithPath copyOfBasedOn in copiesOfBasedOn.Result)
                                {
                                    // Absolute based-on copies are skipped here; only relative
                                    // ones are resolved from value.
                                    if (copyOfBasedOn.IsRelative)
                                    {
                                        ParsedValueContext<MetroObjectWithPath> parsedCopyOfBasedOn;
                                        if (TryParse(value, copyOfBasedOn.Path, out parsedCopyOfBasedOn))
                                        {
                                            var absoluteCopyOfBasedOn = parsedCopyOfBasedOn.Result;
                                            if (duplicateChecker.Add(absoluteCopyOfBasedOn.Value))
                                            {
                                                appliedCopies.Add(absoluteCopyOfBasedOn);
                                            }
                                        }
                                        else if (parsedCopyOfBasedOn.Error != null)
                                        {
                                            result.Error = parsedCopyOfBasedOn.Error;
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (copiesOfBasedOn.Error != null)
                            {
                                result.Error = copiesOfBasedOn.Error;
                                break;
                            }
                        }
                    }
                    else if (basedOns.Error != null)
                    {
                        result.Error = basedOns.Error;
                    }
                }

                if (result.Error == null && appliedCopies.Count > 0)
                {
                    result.Result = appliedCopies;
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// For each applied copy of value that is a dictionary explicitly holding keyRaw, returns
        /// that entry with path 'copy path/keyRaw'. A copy that is not a dictionary is searched in
        /// turn by calling this method on it, and its results keep the paths that inner call built.
        /// No duplicate check is made, so one object can appear more than once.
        /// </summary>
        public static bool TryGetAppliedCopiesWithKey([NotNull] MetroObject value, [NotNull] string keyRaw, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            var appliedCopiesWithKey = new List<MetroObjectWithPath>();
            if (value == null)
            {
                result.Error = new ArgumentNullException("value");
            }
            else if (keyRaw == null)
            {
                result.Error = new ArgumentNullException("keyRaw");
            }
            else if (string.IsNullOrEmpty(keyRaw))
            {
                // Only the empty string reaches this branch, since null was handled above.
                result.Error = new ArgumentException("Value is empty", "keyRaw");
            }
            else
            {
                ParsedValueContext<IEnumerable<MetroObjectWithPath>> copies;
                if (value.TryGetAppliedCopies(out copies))
                {
                    foreach (MetroObjectWithPath copy in copies.Result)
                    {
                        MetroObject v;
                        var dictionary = copy.Value as MetroDictionaryBase;
                        if (dictionary != null)
                        {
                            // TryGetExplicitValue is used, as in the owner stages of the
                            // applied-copy lookups.
                            if (dictionary.TryGetExplicitValue(keyRaw, out v))
                            {
                                appliedCopiesWithKey.Add(
                                    new MetroObjectWithPath
                                    {
                                        Value = v,
                                        Path = string.Format("{0}/{1}", copy.Path, keyRaw),
                                    });
                            }
                        }
                        else
                        {
                            ParsedValueContext<IEnumerable<MetroObjectWithPath>> appliedCopiesWithKeyOfCopy;
                            // Recursing into a non-dictionary copy lets keyed entries be found
                            // through chains of copies; an error there stops the scan of the
                            // remaining copies.
                            if (TryGetAppliedCopiesWithKey(copy.Value, keyRaw, out appliedCopiesWithKeyOfCopy))
                            {
                                appliedCopiesWithKey.AddRange(appliedCopiesWithKeyOfCopy.Result);
                            }
                            else if (appliedCopiesWithKeyOfCopy.Error != null)
                            {
                                result.Error = appliedCopiesWithKeyOfCopy.Error;
                                break;
                            }
                        }
                    }
                }
                else if (copies.Error != null)
                {
                    result.Error = copies.Error;
                }
            }

            if (result.Error == null && appliedCopiesWithKey.Count > 0)
            {
                result.Result = appliedCopiesWithKey;
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Resolves value's raw based-on paths, reading them from value itself. Without a raw list
        /// the method returns false with no error. With one, the list from TryGetFromPaths passes
        /// through even if empty, so true can come with zero entries. uniqueItemsOnly drops later
        /// paths that reach an object already listed.
        /// </summary>
        public static bool TryGetBasedOns([NotNull] MetroObject value, bool uniqueItemsOnly, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            if (value == null)
            {
                result.Error = new ArgumentNullException("value");
            }
            else
            {
                IEnumerable<string> basedOns;
                if (value.TryGetBasedOnRaw(out basedOns))
                {
                    ParsedValueContext<IEnumerable<MetroObjectWithPath>> result2;
                    if (TryGetFromPaths(value, basedOns, uniqueItemsOnly, out result2))
                    {
                        result.Result = result2.Result;
                    }
                    else if (result2.Error != null)
                    {
                        result.Error = result2.Error;
                    }
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Resolves value's raw copy paths the same way, always with duplicates removed, so two raw
        /// paths to one object yield one entry, under the first path.
        /// </summary>
        public static bool TryGetCopies([NotNull] MetroObject value, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            if (value == null)
            {
                result.Error = new ArgumentNullException("value");
            }
            else
            {
                IEnumerable<string> copies;
                if (value.TryGetCopiesRaw(out copies))
                {
                    ParsedValueContext<IEnumerable<MetroObjectWithPath>> result2;
                    if (TryGetFromPaths(value, copies, true, out result2))
                    {
                        result.Result = result2.Result;
                    }
                    else if (result2.Error != null)
                    {
                        result.Error = result2.Error;
                    }
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Resolves value's raw default path from value. An unparsable path always yields an error,
        /// an InvalidOperationException naming the path when the locator gives none, so false
        /// without an error here means only that no raw default path exists.
        /// </summary>
        public static bool TryGetDefaultValue([NotNull] MetroObject value, out ParsedValueContext<MetroObjectWithPath> result)
        {
            result = new ParsedValueContext<MetroObjectWithPath>();
            if (value == null)
            {
                result.Error = new ArgumentNullException("value");
            }
            else
            {
                string path;
                if (value.TryGetDefaultValueRaw(out path))
                {
                    ParsedValueContext<MetroObject> result2;
                    if (MetroObjectLocator.TryParsePath(value, path, out result2))
                    {
                        result.Result = new MetroObjectWithPath { Value = result2.Result, Path = path };
                    }
                    else
                    {
                        result.Error = result2.Error ?? new InvalidOperationException(string.Format("Cannot parse path '{0}'", path));
                    }
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Resolves each path from value in order and stops at the first one that fails, reporting
        /// the locator's error or an InvalidOperationException naming the path. Result is set
        /// before the loop, so an empty sequence returns true with an empty list. A failure returns
        /// false even though the partial list stays attached. paths is enumerated directly and must
        /// not be null.
        /// </summary>
        private static bool TryGetFromPaths([NotNull] MetroObject value, IEnumerable<string> paths, bool uniqueItemsOnly, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            // Consulted only when uniqueItemsOnly is true; compares resolved objects, not path
            // text.
            var list = new HashSet<MetroObject>();
            var list2 = new List<MetroObjectWithPath>();
            result.Result = list2;
            foreach (string currentPath in paths)
            {
                ParsedValueContext<MetroObject> result2;
                if (!MetroObjectLocator.TryParsePath(value, currentPath, out result2))
                {
                    result.Error = result2.Error ?? new InvalidOperationException(string.Format("Cannot parse path '{0}'", currentPath));
                    break;
                }

                var before = result2.Result;
                // With uniqueItemsOnly false, every path adds an entry, even when several reach
                // the same object.
                if (!uniqueItemsOnly || list.Add(before))
                {
                    list2.Add(new MetroObjectWithPath { Value = before, Path = currentPath });
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Walks up through every ancestor of value and collects each ancestor's own copies,
        /// rewritten so their paths can be read from value. relativeDepth counts the steps up, and
        /// each copy gets that many child-reference steps: a grandparent's relative copy 'Alt'
        /// becomes '../../Alt'. Copies are kept once, the nearest ancestor winning. An error from
        /// any ancestor stops the walk and discards the result.
        /// </summary>
        public static bool TryGetImplicitCopies([NotNull] MetroObject value, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            if (value == null)
            {
                result.Error = new ArgumentNullException("value");
            }
            else
            {
                var relativeDepth = 0;
                var cur = value;
                var duplicateChecker = new HashSet<MetroObject>();
                var implicitCopies = new List<MetroObjectWithPath>();
                // The assignment moves cur up before the test, so value's own copies are never
                // included and the loop ends after the topmost ancestor.
                while ((cur = cur.Parent) != null)
                {
                    relativeDepth++;
                    ParsedValueContext<IEnumerable<MetroObjectWithPath>> copiesOfParent;
                    if (cur.TryGetCopies(out copiesOfParent))
                    {
                        foreach (var appliedCopyOfParent in copiesOfParent.Result)
                        {
                            if (duplicateChecker.Add(appliedCopyOfParent.Value))
                            {
                                var implicitCopy = appliedCopyOfParent;

                                // Absolute paths pass through unchanged, since ToChildReference
                                // returns non-relative holders as they are.
                                for (var i = 0; i < relativeDepth; i++)
                                {
                                    implicitCopy = implicitCopy.ToChildReference();
                                }

                                implicitCopies.Add(implicitCopy);
                            }
                        }
                    }
                    else if (copiesOfParent.Error != null)
                    {
                        result.Error = copiesOfParent.Error;
                        break;
                    }
                }

                if (result.Error == null && implicitCopies.Count > 0)
                {
                    result.Result = implicitCopies;
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Resolves one path from owner and pairs the object with the path text as given. Null and
        /// empty paths are argument errors. A locator failure that reports no error returns false
        /// with no error, unlike TryGetDefaultValue, which always supplies one.
        /// </summary>
        public static bool TryParse(MetroObject owner, string path, out ParsedValueContext<MetroObjectWithPath> result)
        {
            result = new ParsedValueContext<MetroObjectWithPath>();
            if (owner == null)
            {
                result.Error = new ArgumentNullException("owner");
            }
            else if (path == null)
            {
                result.Error = new ArgumentNullException("path");
            }
            else if (string.IsNullOrEmpty(path))
            {
                result.Error = new ArgumentException("Value is empty", "path");
            }
            else
            {
                ParsedValueContext<MetroObject> result2;
                if (MetroObjectLocator.TryParsePath(owner, path, out result2))
                {
                    result.Result = new MetroObjectWithPath { Value = result2.Result, Path = path };
                }
                else if (result2.Error != null)
                {
                    result.Error = result2.Error;
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// A non-relative holder is returned as the same instance without a new lookup. A relative
        /// one is resolved from owner, keeping the original text as Path. This is how the copy
        /// lookups read a relative path gathered from another object again from value.
        /// </summary>
        public static bool TryParse(MetroObject owner, MetroObjectWithPath path, out ParsedValueContext<MetroObjectWithPath> result)
        {
            result = new ParsedValueContext<MetroObjectWithPath>();
            if (owner == null)
            {
                result.Error = new ArgumentNullException("owner");
            }
            else if (path == null)
            {
                result.Error = new ArgumentNullException("path");
            }
            else
            {
                if (!path.IsRelative)
                {
                    result.Result = path;
                }
                else
                {
                    ParsedValueContext<MetroObject> result2;
                    if (MetroObjectLocator.TryParsePath(owner, path.Path, out result2))
                    {
                        result.Result = new MetroObjectWithPath { Value = result2.Result, Path = path.Path };
                    }
                    else if (result2.Error != null)
                    {
                        result.Error = result2.Error;
                    }
                }
            }

            return result.Error == null && result.Result != null;
        }

        /// <summary>
        /// Applies the single-holder rule to each item in order. A relative item the locator
        /// rejects without an error is left out, an error stops the loop and discards the list, and
        /// an empty input returns true with an empty list.
        /// </summary>
        public static bool TryParse(MetroObject owner, IEnumerable<MetroObjectWithPath> paths, out ParsedValueContext<IEnumerable<MetroObjectWithPath>> result)
        {
            result = new ParsedValueContext<IEnumerable<MetroObjectWithPath>>();
            if (owner == null)
            {
                result.Error = new ArgumentNullException("owner");
            }
            else if (paths == null)
            {
                result.Error = new ArgumentNullException("paths");
            }
            else
            {
                var list = new List<MetroObjectWithPath>();
                foreach (MetroObjectWithPath current in paths)
                {
                    if (!current.IsRelative)
                    {
                        list.Add(current);
                    }
                    else
                    {
                        ParsedValueContext<MetroObject> result2;
                        if (MetroObjectLocator.TryParsePath(owner, current.Path, out result2))
                        {
                            list.Add(new MetroObjectWithPath { Value = result2.Result, Path = current.Path });
                        }
                        else if (result2.Error != null)
                        {
                            result.Error = result2.Error;
                            break;
                        }
                    }
                }

                if (result.Error == null)
                {
                    // Set even when every relative item was dropped, so success can come with
                    // fewer entries than were passed in.
                    result.Result = list;
                }
            }

            return result.Error == null && result.Result != null;
        }
    }
}
