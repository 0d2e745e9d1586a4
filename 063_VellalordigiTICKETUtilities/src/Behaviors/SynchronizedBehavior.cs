/*
 * Base class for behaviors attached to objects that run delegates synchronously. InvokeSync passes
 * the delegate and its arguments to the associated object's InvokeSync and returns that result, or
 * null when no object is attached.
 */
using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Utilities.Behaviors
{
  public abstract class SynchronizedBehavior<T> : Behavior<T> where T : IExtensibleObject<T>, ISynchronizable
  {
    protected Object InvokeSync(Delegate action, params Object[] args)
    {
      Object result = null;
      var associatedObject = AssociatedObject;
      if (associatedObject != null)
      {
        result = associatedObject.InvokeSync(action, args);
      }
      return result;
    }
  }
}
