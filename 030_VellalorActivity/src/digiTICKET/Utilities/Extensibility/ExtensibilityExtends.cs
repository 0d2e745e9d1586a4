using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Attributes;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;

namespace Vellalor.Activity.digiTICKET.Utilities.Extensibility
{
	/// <summary>
	/// Useful extension methods for the extensibility model.
	/// </summary>
	public static class ExtensibilityExtends
	{
		/// <summary>
		/// Clones an instance of <c>T</c> from the source collection.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the source.</typeparam>
		/// <typeparam name="E">The type of <see cref="IExtension{T}"/> to clone.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <returns>An instance of <typeparamref name="E"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// <list type="bullet">
		/// <item>When no suitable <see cref="IExtension{T}"/> can be created by the <paramref name="source"/>.</item>
		/// </list>
		/// </exception>
		[NotNull]
		public static E Clone<T, E>([NotNull]this IExtensionCollection<T> source) where T : IExtensibleObject<T>
		{
			// Every public entry point checks source first, so an ArgumentNullException is raised
			// before any lookup or instance creation.
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			// Unlike CloneAll, an empty match is treated as an error, so callers can rely on a
			// non-default result whenever this returns.
			if (!source.TryClone(out E result))
			{
				throw new InvalidOperationException($"Unable to create {typeof(E).Name}");
			}
			else
			{
				return result;
			}
		}

		/// <summary>
		/// Clones all extensions of type <c>T</c> from the source collection.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the source.</typeparam>
		/// <typeparam name="E">The type of <see cref="IExtension{T}"/> to clone.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <returns>A collection of <typeparamref name="E"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		[NotNull]
		public static Collection<E> CloneAll<T, E>([NotNull]this IExtensionCollection<T> source) where T : IExtensibleObject<T>
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			// TryCloneAll leaves results null when nothing matches; replacing it here means this
			// method never returns null, matching its NotNull marker.
			if (!source.TryCloneAll(out Collection<E> results))
			{
				results = new Collection<E>();
			}

			return results;
		}

		/// <summary>
		/// Determines whether the source contains an extension of type <c>T</c>.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the source.</typeparam>
		/// <typeparam name="E">The type of <see cref="IExtension{T}"/> to check for.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <returns><see langword="true"/> when the source contains an extension of type <typeparamref name="E"/>; otherwise, <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		public static bool Contains<T, E>([NotNull]this IExtensionCollection<T> source) where T : IExtensibleObject<T>
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			// This checks types that are assignable to E, not the number of attached instances. It
			// is true if any such type is known for the source.
			return ExtensionManager.GetAssignableExtensionTypes<T, E>(source).Any();
		}

		/// <summary>
		/// Counts the number of matching extensions found in the source.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the source.</typeparam>
		/// <typeparam name="E">The type of <see cref="IExtension{T}"/> to count for.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <returns>The number of extensions of type <typeparamref name="E"/> that are found.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		public static int Count<T, E>([NotNull]this IExtensionCollection<T> source) where T : IExtensibleObject<T>
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			// This counts assignable types, not attached instances. It is the same number of items
			// TryCloneAll would create.
			return ExtensionManager.GetAssignableExtensionTypes<T, E>(source).Count();
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="IExtension{T}"/> has a <see cref="ReusableAttribute"/> that marks is as reusable.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the extension.</typeparam>
		/// <param name="source">The source extension.</param>
		/// <returns><see langword="true"/> if the extension is reusable; otherwise, <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		public static bool GetIsReusable<T>([NotNull]this IExtension<T> source) where T : IExtensibleObject<T>
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			// The attribute is read from the runtime type of the instance, not the declared
			// IExtension<T>, so a derived class is judged by its own markers.
			return ReusableAttribute.GetIsReusable(source.GetType());
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="IExtension{T}"/> has a <see cref="IsValidAttribute"/> that marks is as valid.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the extension.</typeparam>
		/// <param name="source">The source extension.</param>
		/// <returns><see langword="true"/> if the extension is valid; otherwise, <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		public static bool GetIsValid<T>([NotNull]this IExtension<T> source) where T : IExtensibleObject<T>
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			// The type is resolved through ExtensionManager, unlike GetIsReusable, which uses
			// GetType() directly. The two lookups are not interchangeable.
			return IsValidAttribute.GetIsValid(ExtensionManager.GetExtensionType(source));
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="IExtension{T}"/> has a <see cref="IsValidForAttribute"/> that matches the owner.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the extension.</typeparam>
		/// <param name="source">The source extension.</param>
		/// <param name="owner">The owner that the extension should be valid for.</param>
		/// <returns><see langword="true"/> if the extension is valid for <paramref name="owner"/>; otherwise, <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		public static bool GetIsValidFor<T>([NotNull]this IExtension<T> source, T owner) where T : IExtensibleObject<T>
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			// owner is passed through without a null check; how a null owner is handled is left to
			// IsValidForAttribute.
			return IsValidForAttribute.GetIsValidFor<T>(ExtensionManager.GetExtensionType(source), owner);
		}

		/// <summary>
		/// Attempts to clone an object of type <c>T</c> from the source collection.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the source collection.</typeparam>
		/// <typeparam name="E">The type of <see cref="IExtension{T}"/> to clone.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <param name="result">The cloned extension instance.</param>
		/// <returns><see langword="true"/> if an instance could be cloned; otherwise, <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		public static bool TryClone<T, E>([NotNull]this IExtensionCollection<T> source, out E result) where T : IExtensibleObject<T>
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			// Only the first type is used. When several types are assignable to E, the rest are
			// ignored here; use TryCloneAll to get one of each.
			Type type = ExtensionManager.GetAssignableExtensionTypes<T, E>(source).FirstOrDefault();
			if (type != null)
			{
				// Creates a new instance of the first assignable type rather than copying an
				// extension already attached to the source, so any state on attached instances is
				// not carried over. Which type wins depends on the order ExtensionManager yields
				// them.
				result = (E)type.CreateInstance();
				return true;
			}
			else
			{
				// result is always assigned on both branches, as the out parameter requires. For a
				// reference E the caller receives null on failure.
				result = default(E);
				return false;
			}
		}

		/// <summary>
		/// Attempts to clone all objects of type <c>T</c> from the source collection.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the source collection.</typeparam>
		/// <typeparam name="E">The type of <see cref="IExtension{T}"/> to clone.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <param name="result">The cloned collection of extensions.</param>
		/// <returns><see langword="true"/> if extensions could be retrieved; otherwise, <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		public static bool TryCloneAll<T, E>([NotNull]this IExtensionCollection<T> source, out Collection<E> result) where T : IExtensibleObject<T>
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			// result stays null until the first type is seen, so when nothing is assignable the
			// caller gets null rather than an empty collection.
			result = null;
			foreach (var type in ExtensionManager.GetAssignableExtensionTypes<T, E>(source))
			{
				if (result == null)
				{
					result = new Collection<E>();
				}
				// Each assignable type yields exactly one new instance, in enumeration order, so
				// the count matches Count<T, E> for the same source.
				result.Add((E)type.CreateInstance());
			}
			// True only when at least one instance was created. With no assignable types result is
			// null and this is false.
			return result != null && result.Count > 0;
		}

		/// <summary>
		/// Attempts to find an object of type <c>T</c> from the source collection.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the source collection.</typeparam>
		/// <typeparam name="E">The type of extension to find.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <param name="result">The found extension instance.</param>
		/// <returns><see langword="true"/> if an extension could be found; otherwise, <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		public static bool TryFind<T, E>([NotNull]this IExtensionCollection<T> source, out E result) where T : IExtensibleObject<T>
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			result = source.Find<E>();
			// Compares against default(E). For a reference E this means "found" is any non-null
			// result. For a value E, a found extension equal to the default value also reports
			// false.
			return !Equals(result, default(E));
		}

		/// <summary>
		/// Attempts to find all objects of type <c>T</c> from the source collection.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the source collection.</typeparam>
		/// <typeparam name="E">The type of extension to find.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <param name="result">The found collection of extensions.</param>
		/// <returns><see langword="true"/> if extensions could be found; otherwise, <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		public static bool TryFindAll<T, E>([NotNull]this IExtensionCollection<T> source, out Collection<E> result) where T : IExtensibleObject<T>
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}
			// This returns extensions already attached to the collection, unlike TryCloneAll,
			// which builds new instances from their types.
			result = source.FindAll<E>();
			// FindAll may return an empty collection. In that case result keeps that empty
			// collection, but the method reports false.
			return result != null && result.Count > 0;
		}

		/// <summary>
		/// Attempts to find all objects of type <c>T</c> from the source collection.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the source collection.</typeparam>
		/// <typeparam name="E">The type of extension to find.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <param name="result">The found collection of extensions.</param>
		/// <returns><see langword="true"/> if extensions could be found; otherwise, <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		public static bool TryFindAllExtensions<T, E>([NotNull]this T source, out Collection<E> result) where T : IExtensibleObject<T>
		{
			// Equals against default(T) works for any T. For a reference T it catches null. For a
			// value T it also rejects a value equal to its default, although that is not null.
			if (Equals(source, default(T)))
			{
				throw new ArgumentNullException(nameof(source));
			}
			// Delegates to the collection overload, so the empty and null rules of TryFindAll
			// apply unchanged.
			return source.Extensions.TryFindAll<T, E>(out result);
		}

		/// <summary>
		/// Attempts to find an object of type <c>T</c> from the source collection.
		/// </summary>
		/// <typeparam name="T">The <see cref="IExtensibleObject{T}"/> of the source collection.</typeparam>
		/// <typeparam name="E">The type of extension to find.</typeparam>
		/// <param name="source">The source collection.</param>
		/// <param name="result">The found extension instance.</param>
		/// <returns><see langword="true"/> if an extension could be found; otherwise, <see langword="false"/>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <list type="bullet">
		/// <item>When <paramref name="source"/> is <see langword="null" />.</item>
		/// </list>
		/// </exception>
		public static bool TryFindExtension<T, E>([NotNull]this T source, out E result) where T : IExtensibleObject<T>
		{
			// Same default(T) check as in TryFindAllExtensions, so a value T equal to its default
			// is rejected with ArgumentNullException.
			if (Equals(source, default(T)))
			{
				throw new ArgumentNullException(nameof(source));
			}
			// Delegates to the collection overload, so the default(E) rule of TryFind decides the
			// result.
			return source.Extensions.TryFind<T, E>(out result);
		}
	}
}
