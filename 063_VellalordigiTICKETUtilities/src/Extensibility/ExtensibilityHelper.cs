/*
 * Finds extensions on objects whose type is only known at run time, where the object is extensible
 * if it implements IExtensibleObject<T> for some T. A LINQ scan of the runtime type's interfaces
 * recovers that T. Reflection then calls a private generic helper closed over T, and E where
 * needed, to reach the object's Extensions collection. The public throwing methods wrap the Try
 * methods and turn a false result into an ArgumentException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Utilities.Extensibility
{
  /// <summary>
  /// Provides methods for manipulating objects that are extensible.
  /// </summary>
  /// <remarks>
  /// A given object is considered to be extensible if it implements the <b>IExtensibleObject&lt;T&gt;</b>> interface
  /// where T is a reference to the exact-same type that the implementing class refers to.
  /// For example: <para />
  /// public class MyClass : IExtensibleObject&lt;MyClass&gt; { }
  /// </remarks>
  public static class ExtensibilityHelper
  {

    #region Methods

    /// <summary>
    /// TryFind also returns false when the object is extensible but has no matching extension, so
    /// that case throws here too.
    /// </summary>
    public static E Find<E>([NotNull]object extensibleObject)
    {
      if (extensibleObject == null) throw new ArgumentNullException("extensibleObject");
      E result;
      if (!TryFind(extensibleObject, out result)) throw new ArgumentException("Value must be an extensible object", "extensibleObject");
      return result;
    }

    public static Collection<E> FindAll<E>([NotNull]object extensibleObject)
    {
      if (extensibleObject == null) throw new ArgumentNullException("extensibleObject");
      Collection<E> result;
      if (!TryFindAll(extensibleObject, out result)) throw new ArgumentException("Value must be an extensible object", "extensibleObject");
      return result;
    }

    /// <summary>
    /// Reached only through reflection by its name string in TryFindAll, so renaming it or changing
    /// its type parameters breaks that lookup at run time.
    /// </summary>
    private static Collection<E> FindAllGeneric<T, E>([NotNull]IExtensibleObject<T> extensibleObject)
        where T : IExtensibleObject<T>
    {
      return extensibleObject.Extensions.FindAll<E>();
    }

    /// <summary>
    /// Reached only by name from TryFind; the T constraint cannot be met from a plain object, so
    /// reflection supplies the closed type.
    /// </summary>
    private static E FindGeneric<T, E>([NotNull]IExtensibleObject<T> extensibleObject)
        where T : IExtensibleObject<T>
    {
      return extensibleObject.Extensions.Find<E>();
    }

    public static IEnumerable GetExtensionCollection([NotNull]object extensibleObject)
    {
      if (extensibleObject == null) throw new ArgumentNullException("extensibleObject");
      IEnumerable result;
      if (!TryGetExtensionCollection(extensibleObject, out result)) throw new ArgumentException("Value must be an extensible object", "extensibleObject");
      return result;
    }

    /// <summary>
    /// Reached only by name from TryGetExtensionCollection; the returned collection is handed back
    /// to callers as a plain IEnumerable.
    /// </summary>
    private static IExtensionCollection<T> GetExtensions<T>(T extensibleObject)
        where T : IExtensibleObject<T>
    {
      return extensibleObject.Extensions;
    }

    /// <summary>
    /// A null argument throws instead of returning false.
    /// </summary>
    public static bool IsExtensibleObject([NotNull]object extensibleObject)
    {
      if (extensibleObject == null) throw new ArgumentNullException("extensibleObject");
      Type tmp;
      return TryGetExtensibleObjectGenericArgumentType(extensibleObject, out tmp);
    }

    public static bool IsExtension([NotNull]object extension)
    {
      if (extension == null) throw new ArgumentNullException("extension");
      Type tmp;
      return TryGetExtensionGenericArgumentType(extension, out tmp);
    }

    #region TryFind

    public static bool TryFind<E>([NotNull]object extensibleObject, out E result)
    {
      if (extensibleObject == null) throw new ArgumentNullException("extensibleObject");
      bool isExtensibleObject;
      Type type;
      if (TryGetExtensibleObjectGenericArgumentType(extensibleObject, out type))
      {
        // The type array order must match FindGeneric<T, E>: first the discovered owner type, then
        // the requested extension type.
        result = (E)typeof(ExtensibilityHelper).InvokeGenericMethod("FindGeneric", new Type[] { type, typeof(E) }, null, extensibleObject);
        // Success means the found value differs from default(E), so an extensible object without a
        // matching extension yields false.
        isExtensibleObject = !Equals(result, default(E));
      }
      else
      {
        result = default(E);
        isExtensibleObject = false;
      }
      return isExtensibleObject;
    }

    public static bool TryFindAll<E>([NotNull]object extensibleObject, out Collection<E> result)
    {
      if (extensibleObject == null) throw new ArgumentNullException("extensibleObject");
      bool isExtensibleObject;
      Type type;
      if (TryGetExtensibleObjectGenericArgumentType(extensibleObject, out type))
      {
        result = (Collection<E>)typeof(ExtensibilityHelper).InvokeGenericMethod("FindAllGeneric", new Type[] { type, typeof(E) }, null, extensibleObject);
        // True whenever the object is extensible, even if the returned collection is empty.
        isExtensibleObject = true;
      }
      else
      {
        result = null;
        isExtensibleObject = false;
      }
      return isExtensibleObject;
    }

    #endregion

    #region TryGetExtensibleObjectGenericArgumentType

    /// <summary>
    /// Picks the single type argument of the first generic IExtensibleObject&lt;&gt; interface
    /// found; for MyClass : IExtensibleObject&lt;MyClass&gt; the result is typeof(MyClass). If a
    /// type implements several closed forms, GetInterfaces gives no guaranteed order, so which one
    /// wins is not fixed.
    /// </summary>
    private static bool TryGetExtensibleObjectGenericArgumentType([NotNull]object extensibleObject, out Type result)
    {
      return extensibleObject
          .GetType()
          .GetInterfaces()
          .Where(x => x.IsGenericType)
          .Select(x => new KeyValuePair<Type, Type[]>(x, x.GetGenericArguments()))
          .Where(x => x.Value.Length == 1 && x.Key.GetGenericTypeDefinition() == typeof(IExtensibleObject<>))
          .Select(t => t.Value[0])
          .TryGetFirst(out result);
    }

    public static bool TryGetExtensionCollection([NotNull]object extensibleObject, out IEnumerable result)
    {
      if (extensibleObject == null) throw new ArgumentNullException("extensibleObject");
      result = null;
      Type tmpType;
      if (TryGetExtensibleObjectGenericArgumentType(extensibleObject, out tmpType))
      {
        // Only one type argument is passed because GetExtensions has just T.
        result = (IEnumerable)typeof(ExtensibilityHelper).InvokeGenericMethod("GetExtensions", tmpType, null, extensibleObject);
      }
      // Success is judged by the reflected call returning a non-null collection.
      return result != null;
    }

    /// <summary>
    /// Same interface scan as for extensible objects, but against IExtension&lt;&gt;, yielding the
    /// owner type the extension attaches to.
    /// </summary>
    private static bool TryGetExtensionGenericArgumentType([NotNull]object extension, out Type result)
    {
      return extension
          .GetType()
          .GetInterfaces()
          .Where(x => x.IsGenericType)
          .Select(x => new KeyValuePair<Type, Type[]>(x, x.GetGenericArguments()))
          .Where(x => x.Value.Length == 1 && x.Key.GetGenericTypeDefinition() == typeof(IExtension<>))
          .Select(t => t.Value[0])
          .TryGetFirst(out result);
    }

    #endregion

    #endregion

  }
}
