/*
 * Builds a property descriptor bound to one specific object, so Value reads and writes that
 * property without a component being passed in. The base descriptor receives the object's runtime
 * type together with the get and set delegates, attributes and default child attribute provider.
 * While constructing, it reads the property's current value once. If that value is not null, it
 * registers the child attribute provider for it with InstanceTypeDescriptor, so descriptors later
 * taken from that value can receive those default attributes.
 */
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Types.TypeDescriptors;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Types.PropertyDescriptors 
{
    /// <summary>
    /// 特定のコンポーネント インスタンス 上の指定したプロパティのみのプロパティ記述子を表します。
    /// 参考 1: http://msdn.microsoft.com/ja-jp/library/system.componentmodel.propertydescriptor.aspx
    /// 参考 2: http://msdn.microsoft.com/ja-jp/library/system.componentmodel.reflectionpropertydescriptor.aspx
    /// </summary>
    public class InstancePropertyDescriptor : DynamicPropertyDescriptor
    {
        /// <summary>
        /// The bound component; it is set once in the constructor and never null afterwards.
        /// </summary>
        private object _Instance;

        /// <summary>
        /// 値を取得または設定します。
        /// </summary>
        public object Value
        {
            // Both accessors go through the base GetValue and SetValue with the bound instance, so
            // they use the delegates given at construction.
            get { return GetValue(this._Instance); }
            set { SetValue(this._Instance, value); }
        }

        /// <summary>
        /// プロパティ記述子のインスタンスを初期化します。
        /// </summary>
        /// <param name="component">プロパティの所属するコンポーネント</param>
        /// <param name="name">プロパティの名前</param>
        /// <param name="propertyType">プロパティの型</param>
        /// <param name="getValueDelegate">プロパティの値を取得する処理</param>
        /// <param name="setValueDelegate">プロパティの値を設定する処理</param>
        public InstancePropertyDescriptor(object component, string name, Type propertyType, Func<object, object> getValueDelegate, Action<object, object> setValueDelegate)
            : this(component, name, propertyType, getValueDelegate, setValueDelegate, null, null)
        {
        }

        /// <summary>
        /// プロパティ記述子のインスタンスを初期化します。
        /// </summary>
        /// <param name="component">プロパティの所属するコンポーネント</param>
        /// <param name="name">プロパティの名前</param>
        /// <param name="propertyType">プロパティの型</param>
        /// <param name="getValueDelegate">プロパティの値を取得する処理</param>
        /// <param name="setValueDelegate">プロパティの値を設定する処理</param>
        /// <param name="attributes">プロパティの持つ属性</param>
        public InstancePropertyDescriptor(object component, string name, Type propertyType, Func<object, object> getValueDelegate, Action<object, object> setValueDelegate, IEnumerable<Attribute> attributes)
            : this(component, name, propertyType, getValueDelegate, setValueDelegate, attributes, null)
        {
        }

        /// <summary>
        /// プロパティ記述子のインスタンスを初期化します。
        /// </summary>
        /// <param name="component">プロパティの所属するコンポーネント</param>
        /// <param name="name">プロパティの名前</param>
        /// <param name="propertyType">プロパティの型</param>
        /// <param name="getValueDelegate">プロパティの値を取得する処理</param>
        /// <param name="setValueDelegate">プロパティの値を設定する処理</param>
        /// <param name="attributes">プロパティの持つ属性</param>
        /// <param name="defaultChildPropertyAttributesProvider">プロパティの値に属すことになる新規プロパティに付与する既定属性群を提供する機構</param>
        public InstancePropertyDescriptor(object component, string name, Type propertyType, Func<object, object> getValueDelegate, Action<object, object> setValueDelegate, IEnumerable<Attribute> attributes, IDefaultAttributesProvider<PropertyDescriptor> defaultChildPropertyAttributesProvider)
            : base(GetComponentType(component), name, propertyType, getValueDelegate, setValueDelegate, attributes, defaultChildPropertyAttributesProvider)
        {
            // A null component already throws earlier, from GetComponentType, because base
            // constructor arguments are evaluated first.
            if (component == null) {
                throw new ArgumentNullException("component");
            }
            // This check runs only after the base constructor has already received the delegate.
            if (getValueDelegate == null) {
                throw new ArgumentNullException("getValueDelegate");
            }

            this._Instance = component;

            // The getter runs once here. Only the value present at construction is registered;
            // values assigned later through Value are not.
            object value = getValueDelegate.Invoke(component);
            if (value != null) {
                // プロパティの値からプロパティ記述子を取得するときに付与する属性群を提供する機構を、その値に対して登録する
                InstanceTypeDescriptor.AddProviderFor(value, base.DefaultChildPropertyAttributesProvider);
            }
        }

        /// <summary>
        /// Static because it runs in the base constructor argument list, before the instance
        /// exists.
        /// </summary>
        private static Type GetComponentType(object component)
        {
            if (component == null) {
                throw new ArgumentNullException("component");
            }
            return component.GetType();
        }
    }
}
