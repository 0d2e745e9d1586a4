namespace Vellalor.digiTICKET.Utilities.Extensibility
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.ServiceModel;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Attributes;

    /// <summary>
    /// Specifies a set of extension methods for <see cref="IExtensibleObject{T}"/> and <see cref="IExtension{T}"/>.
    /// </summary>
    public static class ExtensibilityExtends
    {
        /// <summary>
        /// Clones a contained extension of a particular type.
        /// </summary>
        /// <typeparam name="T">The owner of the extension.</typeparam>
        /// <typeparam name="E">The type of extension to clone.</typeparam>
        /// <param name="source">The <see cref="IExtensionCollection{T}"/> to clone from.</param>
        /// <returns>The cloned <typeparamref name="E"/>.</returns>
        public static E Clone<T, E>([NotNull] this IExtensionCollection<T> source)
            where T : IExtensibleObject<T>
        {
            // Every member here throws ArgumentNullException for a null source before doing any
            // other work.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Unlike TryClone, a missing extension type is an error here, and the message names E,
            // e.g. "Unable to create MyExtension".
            E result;
            // The result is built from the first assignable Type, not from the contained extension
            // object, so none of that object's state is carried into it.
            if (!source.TryClone<T, E>(out result))
            {
                throw new InvalidOperationException(string.Format("Unable to create {0}", (typeof(E)).Name));
            }

            return result;
        }

        /// <summary>
        /// Clones all contained extensions of a particular type.
        /// </summary>
        /// <typeparam name="T">The owner of the extensions.</typeparam>
        /// <typeparam name="E">The type of extensions to clone.</typeparam>
        /// <param name="source">The <see cref="IExtensionCollection{T}"/> to clone from.</param>
        /// <returns>A <see cref="Collection{T}"/> the items of which have been cloned from the specified
        /// <see cref="IExtensionCollection{T}"/>.</returns>
        public static Collection<E> CloneAll<T, E>([NotNull] this IExtensionCollection<T> source)
            where T : IExtensibleObject<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Collection<E> result;
            // A failed attempt leaves result null, so it is replaced by an empty collection; this
            // method never returns null.
            if (!source.TryCloneAll(out result))
            {
                result = new Collection<E>();
            }

            return result;
        }

        /// <summary>
        /// Checks if an extension of a particular type is contained by this <see cref="IExtensionCollection{T}"/>.
        /// </summary>
        /// <typeparam name="T">The owner of the extension.</typeparam>
        /// <typeparam name="E">The type of extension to check for.</typeparam>
        /// <param name="source">The <see cref="IExtensionCollection{T}"/> to clone from.</param>
        /// <returns><see langword="true"/> if an extension of the specified type is contained by this
        /// <see cref="IExtensionCollection{T}"/>; otherwise <see langword="false"/>.</returns>
        public static bool Contains<T, E>([NotNull] this IExtensionCollection<T> source)
            where T : IExtensibleObject<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Any stops at the first match, whereas Count walks every assignable type.
            return source.GetAssignableExtensionTypes<T, E>().Any();
        }

        /// <summary>
        /// Gets the number of contained extensions of a particular type.
        /// </summary>
        /// <typeparam name="T">The owner of the extensions.</typeparam>
        /// <typeparam name="E">The type of extensions to count.</typeparam>
        /// <param name="source">The <see cref="IExtensionCollection{T}"/> to clone from.</param>
        /// <returns>The number of contained extensions of a particular type.</returns>
        public static int Count<T, E>([NotNull] this IExtensionCollection<T> source)
            where T : IExtensibleObject<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Counts the assignable types as they are yielded, so the result is zero when none
            // match.
            return source.GetAssignableExtensionTypes<T, E>().Count();
        }

        /// <summary>
        /// Gets a <see cref="Boolean"/> that indicates whether this <see cref="IExtension{T}"/> can be assigned to
        /// multiple owners.
        /// </summary>
        /// <typeparam name="T">The type of owner of this <see cref="IExtension{T}"/>.</typeparam>
        /// <param name="source">The <see cref="IExtension{T}"/> for which to get the valid status.</param>
        /// <returns>A <see cref="Boolean"/> specifying whether this <see cref="IExtension{T}"/> can be assigned to
        /// multiple owners.</returns>
        public static bool GetIsReusable<T>([NotNull] this IExtension<T> source)
            where T : IExtensibleObject<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Reads the attribute from the runtime type of the instance, while the two validity
            // checks below go through GetExtensionType instead.
            return ReusableAttribute.GetIsReusable(source.GetType());
        }

        /// <summary>
        /// Gets a <see cref="Boolean"/> that indicates whether this <see cref="IExtension{T}"/> is valid.
        /// </summary>
        /// <typeparam name="T">The type of owner of this <see cref="IExtension{T}"/>.</typeparam>
        /// <param name="source">The <see cref="IExtension{T}"/> for which to get the valid status.</param>
        /// <returns>A <see cref="Boolean"/> that indicates whether the current <see cref="IExtension{T}"/> may be
        /// assigned to an owner.</returns>
        public static bool GetIsValid<T>([NotNull] this IExtension<T> source)
            where T : IExtensibleObject<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return IsValidAttribute.GetIsValid(source.GetExtensionType<T>());
        }

        /// <summary>
        /// Gets a <see cref="Boolean"/> that indicates whether this <see cref="IExtension{T}"/> is valid for a
        /// specified owner.
        /// </summary>
        /// <typeparam name="T">The type of owner of this <see cref="IExtension{T}"/>.</typeparam>
        /// <param name="source">The <see cref="IExtension{T}"/> for which to get the valid status.</param>
        /// <param name="owner">A <see cref="Boolean"/> that indicates whether the current <see cref="IExtension{T}"/>
        /// may be assigned to the specified owner.</param>
        public static bool GetIsValidFor<T>([NotNull] this IExtension<T> source, T owner)
            where T : IExtensibleObject<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Only source is checked; owner is passed on as given, null included.
            return IsValidForAttribute.GetIsValidFor<T>(source.GetExtensionType<T>(), owner);
        }

        /// <summary>
        /// Attempts to clone a contained extension of a particular type.
        /// </summary>
        /// <typeparam name="T">The owner of the extension.</typeparam>
        /// <typeparam name="E">The type of extension to clone.</typeparam>
        /// <param name="source">The <see cref="IExtensionCollection{T}"/> to clone from.</param>
        /// <param name="result">The cloned <typeparamref name="E"/>.</param>
        /// <returns><see langword="true"/> if the source <see cref="IExtensionCollection{T}"/> contains the specified
        /// type; otherwise <see langword="false"/>.</returns>
        public static bool TryClone<T, E>([NotNull] this IExtensionCollection<T> source, out E result)
            where T : IExtensibleObject<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            bool hasType;

            // Only the first type is used, so which extension is created depends on the order
            // GetAssignableExtensionTypes yields.
            Type type = source.GetAssignableExtensionTypes<T, E>().FirstOrDefault();
            if (type != null)
            {
                // The cast throws InvalidCastException if the created object is not an E.
                result = (E)type.CreateInstance();
                hasType = true;
            }
            else
            {
                hasType = false;
                // default(E) is null for reference types, so callers must test the return value
                // rather than the result.
                result = default(E);
            }

            return hasType;
        }

        /// <summary>
        /// Attempts to clone all contained extension of a particular type.
        /// </summary>
        /// <typeparam name="T">The owner of the extensions.</typeparam>
        /// <typeparam name="E">The type of extensions to clone.</typeparam>
        /// <param name="source">The <see cref="IExtensionCollection{T}"/> to clone from.</param>
        /// <param name="result">A <see cref="Collection{T}"/> the items of which have been cloned from the specified
        /// <see cref="IExtensionCollection{T}"/>.</param>
        /// <returns><see langword="true"/> if the source <see cref="IExtensionCollection{T}"/> contains the specified
        /// type; otherwise <see langword="false"/>.</returns>
        public static bool TryCloneAll<T, E>(
            [NotNull] this IExtensionCollection<T> source, out Collection<E> result)
            where T : IExtensibleObject<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Stays null when no type matches, so a false return comes with a null collection, not
            // an empty one.
            result = null;

            foreach (var type in source.GetAssignableExtensionTypes<T, E>())
            {
                if (result == null)
                {
                    // Created on the first match only; this is what lets a null result mean that
                    // nothing matched.
                    result = new Collection<E>();
                }

                result.Add((E)type.CreateInstance());
            }

            return result != null && result.Count > 0;
        }

        /// <summary>
        /// Attempts to find the first instance of a contained extension of a particular type.
        /// </summary>
        /// <typeparam name="T">The owner of the extension.</typeparam>
        /// <typeparam name="E">The type of extension to find.</typeparam>
        /// <param name="source">The <see cref="IExtensionCollection{T}"/> to search.</param>
        /// <param name="result">The found <typeparamref name="E"/>.</param>
        /// <returns><see langword="true"/> if the source <see cref="IExtensionCollection{T}"/> contains the specified
        /// type; otherwise <see langword="false"/>.</returns>
        public static bool TryFind<T, E>([NotNull] this IExtensionCollection<T> source, out E result)
            where T : IExtensibleObject<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            result = source.Find<E>();
            // Success means the found value differs from default(E), so an extension equal to
            // default(E) counts as not found.
            return !object.Equals(result, default(E));
        }

        /// <summary>
        /// Attempts to find all instances of contained extensions of a particular type.
        /// </summary>
        /// <typeparam name="T">The owner of the extensions.</typeparam>
        /// <typeparam name="E">The type of extensions to find.</typeparam>
        /// <param name="source">The <see cref="IExtensionCollection{T}"/> to search.</param>
        /// <param name="result">A <see cref="Collection{T}"/> the items of which have been found in the specified
        /// <see cref="IExtensionCollection{T}"/>.</param>
        /// <returns><see langword="true"/> if the source <see cref="IExtensionCollection{T}"/> contains the specified
        /// type; otherwise <see langword="false"/>.</returns>
        public static bool TryFindAll<T, E>(
            [NotNull] this IExtensionCollection<T> source, out Collection<E> result)
            where T : IExtensibleObject<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            result = source.FindAll<E>();
            // WCF's FindAll returns an empty collection when nothing matches, so this can return
            // false with a non-null result.
            return result != null && result.Count > 0;
        }

        /// <summary>
        /// Attempts to find all instances of contained extensions of a particular type.
        /// </summary>
        /// <typeparam name="T">The owner of the extensions.</typeparam>
        /// <typeparam name="E">The type of extensions to find.</typeparam>
        /// <param name="source">The <see cref="T"/> to search.</param>
        /// <param name="result">A <see cref="Collection{T}"/> the items of which have been found in the specified
        /// <see cref="T"/>.</param>
        /// <returns><see langword="true"/> if the source <see cref="T"/> contains the specified
        /// type; otherwise <see langword="false"/>.</returns>
        public static bool TryFindAllExtensions<T, E>([NotNull] this T source, out Collection<E> result)
            where T : IExtensibleObject<T>
        {
            // T may be a class or a struct, so the check compares with default(T): a null
            // reference is rejected, and so is a struct owner holding its default value.
            if (object.Equals(source, default(T)))
            {
                throw new ArgumentNullException("source");
            }

            // This is a static call, so a null Extensions property reaches the collection overload
            // and throws ArgumentNullException there.
            return source.Extensions.TryFindAll(out result);
        }

        /// <summary>
        /// Attempts to find the first instance of a contained extension of a particular type.
        /// </summary>
        /// <typeparam name="T">The owner of the extension.</typeparam>
        /// <typeparam name="E">The type of extension to find.</typeparam>
        /// <param name="source">The <see cref="T"/> to search.</param>
        /// <param name="result">The found <typeparamref name="E"/>.</param>
        /// <returns><see langword="true"/> if the source <see cref="T"/> contains the specified
        /// type; otherwise <see langword="false"/>.</returns>
        public static bool TryFindExtension<T, E>([NotNull] this T source, out E result)
            where T : IExtensibleObject<T>
        {
            if (object.Equals(source, default(T)))
            {
                throw new ArgumentNullException("source");
            }

            // As above, a null Extensions property throws ArgumentNullException from the
            // collection overload.
            return source.Extensions.TryFind(out result);
        }
    }
}
