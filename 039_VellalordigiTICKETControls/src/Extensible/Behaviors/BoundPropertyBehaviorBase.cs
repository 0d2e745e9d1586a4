using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Windows.Data;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  /// <summary>
  /// One-way binding: copies a property of a weakly held source onto a property of the associated
  /// target, and copies it again each time the source raises its changed event.
  /// </summary>
  internal abstract class BoundPropertyBehaviorBase<TTargetComponent, TSourceComponent> : Utilities.Behaviors.SynchronizedBehavior<TTargetComponent>
    where TTargetComponent : ISynchronizable, IExtensibleObject<TTargetComponent>
    where TSourceComponent : class
  {
    private String _TargetPropertyName;
    private Object _TargetValue;
    /// <summary>
    /// Held weakly so the binding does not keep the source alive; once it is collected, new
    /// attachments are skipped.
    /// </summary>
    private WeakValue<TSourceComponent> _WeakSource;
    private IValueConverter _Converter;
    private Object _ConverterParameter;
    private PropertyInfo _SourceProperty;
    private PropertyInfo _TargetProperty;

    /// <summary>
    /// Subscribe to the changed event.
    /// </summary>
    /// <param name="component">The component to subscribe.</param>
    /// <param name="handler">The event handler using to subscribe.</param>
    protected abstract void SourcePropertyChangedEventHandlerAdd(TSourceComponent component, EventHandler handler);

    /// <summary>
    /// Unsubscribe from the changed event.
    /// </summary>
    /// <param name="component">The component to unsubscribe.</param>
    /// <param name="handler">The event handler using to unsubscribe.</param>
    protected abstract void SourcePropertyChangedEventHandlerRemove(TSourceComponent component, EventHandler handler);

    /// <summary>
    /// Get the converted source value.
    /// </summary>
    /// <returns>The converted source value.</returns>
    private Object ConvertedSourceValue
    {
      get
      {
        var sourceVlaue = SourceValue;
        // The converter is always asked for typeof(Object), so it must produce a value the target
        // property accepts.
        return Converter != null ? Converter.Convert( sourceVlaue, typeof( Object ), ConverterParameter, CultureInfo.CurrentCulture ) : sourceVlaue;
      }
    }

    /// <summary>
    /// Get/Set the <see cref="IValueConverter"/>.
    /// </summary>
    /// <value>The <see cref="IValueConverter"/>.</value>
    public IValueConverter Converter
    {
      get { return this._Converter; }
      set { this._Converter = value; }
    }

    /// <summary>
    /// Get/Set the parameter passed tho the <see cref="IValueConverter"/>.
    /// </summary>
    public Object ConverterParameter
    {
      get { return this._ConverterParameter; }
      set { this._ConverterParameter = value; }
    }

    /// <summary>
    /// Get the source <see cref="PropertyInfo"/>.
    /// </summary>
    protected PropertyInfo SourceProperty
    {
      get { return this._SourceProperty; }
      private set { this._SourceProperty = value; }
    }

    /// <summary>
    /// Get the source value.
    /// </summary>
    private Object SourceValue
    {
      get { return SourcePropertyValueGet( _WeakSource.Value ); }
    }

    /// <summary>
    /// Get the target <see cref="PropertyInfo"/>.
    /// </summary>
    protected PropertyInfo TargetProperty
    {
      get { return this._TargetProperty; }
      private set { this._TargetProperty = value; }
    }

    /// <summary>
    /// Set the target value.
    /// </summary>
    private Object TargetValue
    {
      set
      {
        _TargetValue = value;
        // The value is stored before the marshalled call, which reads the field on the target's
        // context, not a captured local.
        InvokeSync( new Action<TTargetComponent>( x => TargetPropertyValueSet( x, _TargetValue ) ), AssociatedObject );
      }
    }

    /// <summary>
    /// Creates a new <see cref="BoundPropertyBehaviorBase{TTargetComponent,TSourceComponent}"/> object instance.
    /// </summary>
    /// <param name="component">The component this behavior is bound to.</param>
    /// <param name="sourcePropertyName">The source property name.</param>
    /// <param name="targetPropertyName">The target property name.</param>
    protected BoundPropertyBehaviorBase( [NotNull]TSourceComponent component, [NotNull]String sourcePropertyName, [NotNull]String targetPropertyName )
    {
      // Assigned before the null checks, so a null target name still throws below.
      _TargetPropertyName = targetPropertyName;
      if( sourcePropertyName == null )
        throw new ArgumentNullException( "sourcePropertyName" );
      if( targetPropertyName == null )
        throw new ArgumentNullException( "targetPropertyName" );
      if( Equals( component, default( TSourceComponent ) ) )
        throw new ArgumentNullException( "component" );

      _WeakSource = new WeakValue<TSourceComponent>( component );
      // The source property is resolved once from the runtime type of the source; the target
      // property is resolved per attachment.
      SourceProperty = ExtensionHelper.GetTopmostPropertyInfo( component.GetType(), sourcePropertyName );
    }

    /// <summary>
    /// Raises when the <see cref="Behavior{T}.AssociatedObject"/> has changed.
    /// </summary>
    /// <param name="oldValue">The previous value.</param>
    /// <param name="newValue">The new value.</param>
    protected override void OnAssociatedObjectChanged( TTargetComponent oldValue, TTargetComponent newValue )
    {
      // Cleared first so a detach with no new target leaves no stale PropertyInfo.
      TargetProperty = null;
      if( _WeakSource.IsAlive )
      {
        var sourceComponent = _WeakSource.Value;
        // Unsubscribe before subscribing, so moving between targets never leaves two handlers on
        // the source.
        if( !Equals( oldValue, default( TTargetComponent ) ) )
        {
          SourcePropertyChangedEventHandlerRemove( sourceComponent, OnSourcePropertyChanged );
        }
        if( !Equals( newValue, default( TTargetComponent ) ) )
        {
          TargetProperty = ExtensionHelper.GetTopmostPropertyInfo( newValue.GetType(), _TargetPropertyName );

          // Pushes the current value straight away, so the target is in sync before the first
          // change event.
          TargetValue = ConvertedSourceValue;
          SourcePropertyChangedEventHandlerAdd( sourceComponent, OnSourcePropertyChanged );
        }
      }
      base.OnAssociatedObjectChanged( oldValue, newValue );
    }

    private void OnSourcePropertyChanged( Object sender, EventArgs e )
    {
      TargetValue = ConvertedSourceValue;
    }

    /// <summary>
    /// Gets the source value from the source object.
    /// </summary>
    /// <param name="component">The source object.</param>
    /// <returns>The source value from the source object.</returns>
    protected virtual Object SourcePropertyValueGet( TSourceComponent component )
    {
      return SourceProperty.GetValue( component, null );
    }

    /// <summary>
    /// Sets the target value on the target object.
    /// </summary>
    /// <param name="component">The target object.</param>
    /// <param name="value">The value.</param>
    protected virtual void TargetPropertyValueSet( TTargetComponent component, Object value )
    {
      TargetProperty.SetValue( component, value, null );
    }
  }
}
