/*
 * A window lists extensible host types in a tree and shows whatever node is selected in a property
 * grid. On first use, reflection builds a map from each non-generic host type to the extension
 * types whose IExtension<T> argument it can be assigned to. NodeProvider builds tree nodes lazily:
 * a type node expands into the type's static instance and, for hosts, their extension types, while
 * an instance node expands into its enumerable items. A tree selection goes through SelectedItem
 * to OnSelectedItemChanged. For a selected object, that method registers a TypeDescriptionProvider
 * listing all of its properties, and it removes the previous provider when the selection moves.
 * The nested converters let property values expand recursively in the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.ControlItemProviders;
using Vellalor.digiTICKET.Controls.TreeViewEx.TreeViewNodes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.ExtensibleHosts;
using Vellalor.digiTICKET.Utilities.Extensibility.Extensions;
using Vellalor.digiTICKET.Utilities.Reflection;
using Vellalor.digiTICKET.Utilities.Types.PropertyDescriptors;
using Vellalor.digiTICKET.Utilities.Types.TypeDescriptors;

namespace Vellalor.digiTICKET.Controls
{
  public class ExtensibilityViewer : FormBase
  {
    /// <summary>
    /// The namespace is compared exactly, so String and Int32 match, but List&lt;T&gt; in
    /// System.Collections.Generic and Point in System.Drawing do not.
    /// </summary>
    private const String SYSTEM = "System";
    /// <summary>
    /// The same flags are used for the selected object and for every nested value the grid expands,
    /// so private and static properties are listed as well. FlattenHierarchy adds public and
    /// protected static members of base types.
    /// </summary>
    private const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

    private IEnumerable<Type> _ExtensionTypes;
    private Dictionary<Type, List<Type>> _HostExtensions;
    private Object _SelectedItem;
    /// <summary>
    /// This is the provider registered for the currently selected non-Type object. It is null when
    /// a Type or nothing is selected.
    /// </summary>
    private TypeDescriptionProvider _Provider;

    private IContainer components = null;
    private SplitContainer splitContainer1;
    private Label label1;
    private Label label2;
    private TreeViewEx.TreeViewEx HostTreeView;
    private ImageList imageList1;
    private System.Windows.Forms.PropertyGrid PropertyGrid;

    /// <summary>
    /// These are the root items of the tree; the first read starts the reflection scan in
    /// GetHostExtensions.
    /// </summary>
    internal IEnumerable<Type> HostTypes
    {
      get { return this.HostExtensions.Keys; }
    }

    internal IEnumerable<Type> ExtensionTypes
    {
      get
      {
        if (this._ExtensionTypes == null)
        {
          // ToArray runs the query once, so later reads reuse the same array instead of scanning
          // again.
          this._ExtensionTypes = TypeHelper.GetInstanceTypesOf<IExtension>().Where(x => !x.IsGenericType).ToArray();
        }

        return this._ExtensionTypes;
      }
    }

    private Dictionary<Type, List<Type>> HostExtensions
    {
      get
      {
        if (this._HostExtensions == null)
        {
          this._HostExtensions = ExtensibilityViewer.GetHostExtensions();
        }

        return this._HostExtensions;
      }
    }

    private Object SelectedItem
    {
      get
      {
        return this._SelectedItem;
      }

      set
      {
        // Object's != compares references, so selecting the same object again neither removes nor
        // re-registers its provider.
        if (this._SelectedItem != value)
        {
          Object oldValue = this._SelectedItem;
          this._SelectedItem = value;

          OnSelectedItemChanged(oldValue, value);
        }
      }
    }

    public ExtensibilityViewer()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// The root items are the host-map keys, and NodeProvider turns each of them into an expandable
    /// type node.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
      this.HostTreeView.TreeViewNodeProvider = new NodeProvider(this);
      this.HostTreeView.ItemsSource = this.HostTypes;
      this.HostTreeView.SelectedItemChanged += OnHostTreeViewSelectedItemChanged;

      base.OnHandleCreated(e);
    }

    protected override void Dispose(Boolean disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The image list is indexed by position, and that order must match NodeProvider's constants: 0
    /// Instance, 1 Type, 2 Blocked, 3 Completed.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      var resources = new ComponentResourceManager(typeof(ExtensibilityViewer));
      this.splitContainer1 = new SplitContainer();
      this.imageList1 = new ImageList(this.components);
      this.label1 = new Label();
      this.label2 = new Label();
      this.HostTreeView = new TreeViewEx.TreeViewEx();
      this.PropertyGrid = new System.Windows.Forms.PropertyGrid();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.SuspendLayout();
      //
      // splitContainer1
      //
      this.splitContainer1.Dock = DockStyle.Fill;
      this.splitContainer1.Location = new Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Panel1.Controls.Add(this.HostTreeView);
      this.splitContainer1.Panel1.Controls.Add(this.label1);
      this.splitContainer1.Panel2.Controls.Add(this.PropertyGrid);
      this.splitContainer1.Panel2.Controls.Add(this.label2);
      this.splitContainer1.Size = new Size(962, 433);
      this.splitContainer1.SplitterDistance = 519;
      this.splitContainer1.TabIndex = 0;
      //
      // imageList1
      //
      this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
      this.imageList1.TransparentColor = Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "Instance.png");
      this.imageList1.Images.SetKeyName(1, "Type.png");
      this.imageList1.Images.SetKeyName(2, "Blocked.png");
      this.imageList1.Images.SetKeyName(3, "Completed.png");
      //
      // label1
      //
      this.label1.Dock = DockStyle.Top;
      this.label1.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
      this.label1.Location = new Point(0, 0);
      this.label1.Name = "label1";
      this.label1.Size = new Size(519, 26);
      this.label1.TabIndex = 0;
      this.label1.Text = "Hosts";
      //
      // label2
      //
      this.label2.Dock = DockStyle.Top;
      this.label2.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
      this.label2.Location = new Point(0, 0);
      this.label2.Name = "label2";
      this.label2.Size = new Size(439, 26);
      this.label2.TabIndex = 1;
      this.label2.Text = "Extensions";
      //
      // HostTreeView
      //
      this.HostTreeView.CheckBoxesTriState = false;
      this.HostTreeView.Dock = DockStyle.Fill;
      this.HostTreeView.ImageIndex = 0;
      this.HostTreeView.ImageList = this.imageList1;
      this.HostTreeView.Location = new Point(0, 26);
      this.HostTreeView.Name = "HostTreeView";
      this.HostTreeView.SelectedImageIndex = 0;
      this.HostTreeView.Size = new Size(519, 407);
      this.HostTreeView.TabIndex = 1;
      //
      // PropertyGrid
      //
      this.PropertyGrid.Dock = DockStyle.Fill;
      this.PropertyGrid.Location = new Point(0, 26);
      this.PropertyGrid.Name = "PropertyGrid";
      this.PropertyGrid.Size = new Size(439, 407);
      this.PropertyGrid.TabIndex = 2;
      //
      // ExtensibilityViewer
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(962, 433);
      this.Controls.Add(this.splitContainer1);
      this.Name = "ExtensibilityViewer";
      this.SizeGripStyle = SizeGripStyle.Show;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "Extensibility Viewer";
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// The old provider is removed before a new one is added, so the previous object returns to its
    /// normal description. Only non-Type selections get a provider; a Type is shown through a
    /// TypeWrapper instead.
    /// </summary>
    private void OnSelectedItemChanged(Object oldValue, Object newValue)
    {
      if (oldValue != null)
      {
        if (this._Provider != null)
        {
          DestroyProvider(this._Provider, oldValue);
          this._Provider = null;
        }
      }
      if (newValue != null)
      {
        Object selectedObject;
        if (newValue is Type)
        {
          // Given a bare Type, the grid would go through the Type's own properties, some of which
          // throw for ordinary types; TypeWrapper guards those getters.
          selectedObject = new TypeWrapper((Type)newValue);
        }
        else
        {
          // The provider has to be registered before SelectedObject is set, so that the grid's
          // TypeDescriptor lookup already finds the reflected descriptors.
          this._Provider = CreateProvider(newValue, FLAGS);
          selectedObject = newValue;
        }

        this.PropertyGrid.SelectedObject = selectedObject;
      }
    }

    private void OnHostTreeViewSelectedItemChanged(Object sender, ValueChangedEventArgs<Object> e)
    {
      this.SelectedItem = e.Value;
    }

    /// <summary>
    /// This produces one ReflectedPropertyDescriptor for each property GetMembers returns for the
    /// runtime type. Other member kinds are skipped. Attributes are chosen from each property's
    /// declared type, not from its current value.
    /// </summary>
    private static IEnumerable<PropertyDescriptor> CreatePropertyDescriptors(Object instance, BindingFlags flags)
    {
      var descriptors = new List<PropertyDescriptor>();
      var type = instance.GetType();
      foreach (var mi in GetAllMembers(instance, flags))
      {
        switch (mi.MemberType)
        {
          case MemberTypes.Constructor:
          case MemberTypes.Event:
          case MemberTypes.Field:
          case MemberTypes.Method:
          case MemberTypes.Custom:
          case MemberTypes.TypeInfo:
          case MemberTypes.NestedType:
          case MemberTypes.All:
            {
            }
            break;
          case MemberTypes.Property:
            {
              DebugX.WriteLine(mi.Name);
              var pi = (PropertyInfo)mi;
              descriptors.Add(new ReflectedPropertyDescriptor(type, pi, GetAttributes(pi)));
            }
            break;
          default:
            // Every named MemberTypes value is handled above, so this is reached only for a value
            // outside the enum.
            throw(new InvalidOperationException());
        }
      }

      return descriptors;
    }

    /// <summary>
    /// Property descriptors are added in the order GetMembers returned them, and that order is what
    /// the grid receives.
    /// </summary>
    private static ICustomTypeDescriptor CreateTypeDescriptor(Object instance, BindingFlags flags)
    {
      var descriptor = new InstanceTypeDescriptor(instance);
      foreach (var pd in CreatePropertyDescriptors(instance, flags))
      {
        descriptor.PropertyDescriptors.Add(pd);
      }

      return descriptor;
    }

    private static Attribute[] GetAttributes(PropertyInfo property)
    {
      return GetAttributes(property.PropertyType);
    }

    /// <summary>
    /// Every property gets Browsable(true), so members hidden by their own attributes are still
    /// shown. Example: String has namespace System and returns after Browsable, so it is not
    /// expanded into chars even though it is IEnumerable. List&lt;Int32&gt; gets the enumerable
    /// converter, and Point gets ExpandableConverter.
    /// </summary>
    private static Attribute[] GetAttributes(Type type)
    {
      var attributes = new List<Attribute>();
      attributes.Add(new BrowsableAttribute(true));
      if (type.Namespace == SYSTEM)
      {
        return attributes.ToArray();
      }

      if (typeof(IEnumerable).IsAssignableFrom(type))
      {
        attributes.Add(new TypeConverterAttribute(typeof(ExpandableEnumerableConverter)));
      }
      else
      {
        attributes.Add(new TypeConverterAttribute(typeof(ExpandableConverter)));
      }

      return attributes.ToArray();
    }

    private static IEnumerable<MemberInfo> GetAllMembers(Object instance, BindingFlags flags)
    {
      Type type = instance.GetType();
      return type.GetMembers(flags);
    }

    /// <summary>
    /// AddProvider with an instance argument attaches the provider to that one object, not to its
    /// whole type. The provider is returned so the same pair can later be passed to
    /// DestroyProvider.
    /// </summary>
    private static TypeDescriptionProvider CreateProvider(Object instance, BindingFlags flags)
    {
      var desc = CreateTypeDescriptor(instance, flags);
      var provider = TypeDescriptorHelper.CreateTypeDescriptionProvider(desc, instance);

      TypeDescriptor.AddProvider(provider, instance);
      
      return provider;
    }

    private static void DestroyProvider(TypeDescriptionProvider provider, Object instance)
    {
      // The provider and instance passed here must be the same pair that was given to AddProvider.
      TypeDescriptor.RemoveProvider(provider, instance);
    }

    /// <summary>
    /// This works in two passes. First, each non-generic host type becomes a key with an empty
    /// list. Then each non-generic extension is added under every key assignable to the T of each
    /// IExtension&lt;T&gt; it implements. Example: host H implements IH and extension E implements
    /// IExtension&lt;IH&gt;, so E goes into H's list.
    /// </summary>
    private static Dictionary<Type, List<Type>> GetHostExtensions()
    {
      var dictionary = new Dictionary<Type, List<Type>>();
      foreach (var hostType in TypeHelper.GetInstanceTypesOf<IExtensibleHost>().Where(x => !x.IsGenericType))
      {
        dictionary.Add(hostType, new List<Type>());
      }

      foreach (var extensionType in TypeHelper.GetInstanceTypesOf<IExtension>().Where(x => !x.IsGenericType))
      {
        // Only closed IExtension<T> interfaces are kept; an extension implementing it for two
        // hosts is processed once for each.
        foreach (var interfaceType in extensionType.GetInterfaces().Where(x => x.IsGenericType && (x.GetGenericTypeDefinition() ?? typeof(String)).Equals(typeof(IExtension<>))))
        {
          var hostType = interfaceType.GetGenericArguments()[0];
          // A generic host argument whose first two type arguments are the same type, such as
          // Foo<A, A>, is skipped and gets no entry.
          if (hostType.IsGenericType && hostType.GetGenericArguments().Length >= 2 && hostType.GetGenericArguments()[0] == hostType.GetGenericArguments()[1])
          {
            continue;
          }

          // Matching by assignability means an extension targeting a base class or interface is
          // listed under every derived host key.
          var matchingHostTypes = dictionary.Where(x => hostType.IsAssignableFrom(x.Key)).ToArray();
          if (matchingHostTypes.Length > 0)
          {
            foreach (var match in matchingHostTypes)
            {
              match.Value.Add(extensionType);
            }
          }
          else
          {
            // A host argument that no key matches becomes a key of its own. Because a type is
            // assignable from itself, later extensions for the same argument are added to this
            // list rather than creating another key.
            dictionary.Add(hostType, new List<Type>() { extensionType });
          }
        }
      }

      return dictionary;
    }

    private static IEnumerable<Type> GetExtensionInterfaces(Type type)
    {
      return type.GetInterfaces().Where(x => x.IsGenericType && (x.GetGenericTypeDefinition() ?? typeof(String)).Equals(typeof(IExtension<>)));
    }

    private static Boolean TryGetHostTypes(Type extensionType, out IEnumerable<Type> result)
    {
      // The result holds the T of each IExtension<T> on the type; the method returns true only
      // when at least one exists.
      result = GetExtensionInterfaces(extensionType).Select(x => x.GetGenericArguments()[0]).ToArray();
      return result.Any();
    }

    #region TypeWrapper

    /// <summary>
    /// The wrapper copies Type's state into plain read-only properties for the property grid.
    /// DeclaringMethod, GenericParameterAttributes and GenericParameterPosition are only meaningful
    /// on generic parameters, so they return null, None or -1 for other types.
    /// </summary>
    private class TypeWrapper
    {
      private Type _Type;

      public MethodBase DeclaringMethod
      {
        get { return _Type.IsGenericParameter ? _Type.DeclaringMethod : null; }
      }

      public StructLayoutAttribute StructLayoutAttribute
      {
        get { return _Type.StructLayoutAttribute; }
      }

      public Boolean IsNested
      {
        get { return _Type.IsNested; }
      }

      public GenericParameterAttributes GenericParameterAttributes
      {
        get { return _Type.IsGenericParameter ? _Type.GenericParameterAttributes : GenericParameterAttributes.None; }
      }

      public Boolean IsVisible
      {
        get { return _Type.IsVisible; }
      }

      public Boolean IsGenericType
      {
        get { return _Type.IsGenericType; }
      }

      public Boolean IsGenericTypeDefinition
      {
        get { return _Type.IsGenericTypeDefinition; }
      }

      public Boolean IsGenericParameter
      {
        get { return _Type.IsGenericParameter; }
      }

      public Int32 GenericParameterPosition
      {
        get { return _Type.IsGenericParameter ? _Type.GenericParameterPosition : -1; }
      }

      public Boolean ContainsGenericParameters
      {
        get { return _Type.ContainsGenericParameters; }
      }

      public MemberTypes MemberType
      {
        get { return _Type.MemberType; }
      }

      public Type DeclaringType
      {
        get { return _Type.DeclaringType; }
      }

      public Type ReflectedType
      {
        get { return _Type.ReflectedType; }
      }

      public Guid GUID
      {
        get { return _Type.GUID; }
      }

      public Module Module
      {
        get { return _Type.Module; }
      }

      public Assembly Assembly
      {
        get { return _Type.Assembly; }
      }

      public RuntimeTypeHandle TypeHandle
      {
        get { return _Type.TypeHandle; }
      }

      public String FullName
      {
        get { return _Type.FullName; }
      }

      public String Namespace
      {
        get { return _Type.Namespace; }
      }

      public String AssemblyQualifiedName
      {
        get { return _Type.AssemblyQualifiedName; }
      }

      public Type BaseType
      {
        get { return _Type.BaseType; }
      }

      public ConstructorInfo TypeInitializer
      {
        get { return _Type.TypeInitializer; }
      }

      public TypeAttributes Attributes
      {
        get { return _Type.Attributes; }
      }

      public Boolean IsNotPublic
      {
        get { return _Type.IsNotPublic; }
      }

      public Boolean IsPublic
      {
        get { return _Type.IsPublic; }
      }

      public Boolean IsNestedPublic
      {
        get { return _Type.IsNestedPublic; }
      }

      public Boolean IsNestedPrivate
      {
        get { return _Type.IsNestedPrivate; }
      }

      public Boolean IsNestedFamily
      {
        get { return _Type.IsNestedFamily; }
      }

      public Boolean IsNestedAssembly
      {
        get { return _Type.IsNestedAssembly; }
      }

      public Boolean IsNestedFamANDAssem
      {
        get { return _Type.IsNestedFamANDAssem; }
      }

      public Boolean IsNestedFamORAssem
      {
        get { return _Type.IsNestedFamORAssem; }
      }

      public Boolean IsAutoLayout
      {
        get { return _Type.IsAutoLayout; }
      }

      public Boolean IsLayoutSequential
      {
        get { return _Type.IsLayoutSequential; }
      }

      public Boolean IsExplicitLayout
      {
        get { return _Type.IsExplicitLayout; }
      }

      public Boolean IsClass
      {
        get { return _Type.IsClass; }
      }

      public Boolean IsInterface
      {
        get { return _Type.IsInterface; }
      }

      public Boolean IsValueType
      {
        get { return _Type.IsValueType; }
      }

      public Boolean IsAbstract
      {
        get { return _Type.IsAbstract; }
      }

      public Boolean IsSealed
      {
        get { return _Type.IsSealed; }
      }

      public Boolean IsEnum
      {
        get { return _Type.IsEnum; }
      }

      public Boolean IsSpecialName
      {
        get { return _Type.IsSpecialName; }
      }

      public Boolean IsImport
      {
        get { return _Type.IsImport; }
      }

      public Boolean IsSerializable
      {
        get { return _Type.IsSerializable; }
      }

      public Boolean IsAnsiClass
      {
        get { return _Type.IsAnsiClass; }
      }

      public Boolean IsUnicodeClass
      {
        get { return _Type.IsUnicodeClass; }
      }

      public Boolean IsAutoClass
      {
        get { return _Type.IsAutoClass; }
      }

      public Boolean IsArray
      {
        get { return _Type.IsArray; }
      }

      public Boolean IsByRef
      {
        get { return _Type.IsByRef; }
      }

      public Boolean IsPointer
      {
        get { return _Type.IsPointer; }
      }

      public Boolean IsPrimitive
      {
        get { return _Type.IsPrimitive; }
      }

      public Boolean IsCOMObject
      {
        get { return _Type.IsCOMObject; }
      }

      public Boolean HasElementType
      {
        get { return _Type.HasElementType; }
      }

      public Boolean IsContextful
      {
        get { return _Type.IsContextful; }
      }

      public Boolean IsMarshalByRef
      {
        get { return _Type.IsMarshalByRef; }
      }

      public Type UnderlyingSystemType
      {
        get { return _Type.UnderlyingSystemType; }
      }

      public TypeWrapper(Type type)
      {
        this._Type = type;
      }
    }

    #endregion

    #region NodeProvider

    /// <summary>
    /// Each node that can expand starts with the single shared dummy child, so the tree shows an
    /// expander. On the first expansion the real children replace the dummy and the handler
    /// detaches itself, so children are computed only once per node.
    /// </summary>
    private class NodeProvider :
      IControlItemProvider<TreeViewNode>
    {
      private const Int32 INSTANCE_IMAGE_INDEX = 0;
      private const Int32 INVALID_IMAGE_INDEX = 2;
      private const Int32 TYPE_IMAGE_INDEX = 1;
      private const Int32 VALID_IMAGE_INDEX = 3;

      /// <summary>
      /// The dummy is recognised only by reference and becomes an empty placeholder node.
      /// </summary>
      private static readonly Object _DummyItem = new Object();

      private ExtensibilityViewer _Instance;

      public NodeProvider(ExtensibilityViewer instance)
      {
        this._Instance = instance;
      }

      public TreeViewNode CreateItem(Object value)
      {
        TreeViewNode node;
        var type = value as Type;

        // The dummy must be checked first, because otherwise it would fall into the instance
        // branch and get its own expander.
        if (Object.ReferenceEquals(value, _DummyItem))
        {
          node = new TreeViewNode();
        }
        else if (type != null)
        {
          node = this.CreateTypeTreeViewNode(type);
        }
        else
        {
          node = this.CreateInstanceNode(value);
        }

        return node;
      }

      private TreeViewNode CreateInstanceNode(Object instance)
      {
        var node = new TreeViewNode()
        {
          Text = GetText(instance),
          Value = instance,
          ImageIndex = GetImageIndex(instance),
          ItemsSource = new Object[] { _DummyItem }
        };
        node.Expanded += this.OnInstanceNodeExpanded;

        return node;
      }

      private TreeViewNode CreateTypeTreeViewNode(Type type)
      {
        var node = new TreeViewNode()
        {
          Text = GetText(type),
          ToolTipText = type.FullName,
          Value = type,
          ImageIndex = GetImageIndex(type),
          ItemsSource = new Object[] { _DummyItem }
        };
        node.Expanded += this.OnTypeNodeExpanded;

        return node;
      }

      private void OnInstanceNodeExpanded(Object sender, EventArgs e)
      {
        var node = (TreeViewNode)sender;
        // Unsubscribing here keeps later expansions from rebuilding the children.
        node.Expanded -= this.OnInstanceNodeExpanded;
        var instance = node.Value;

        // The children are the items of the value if it is enumerable; for any other value, "as"
        // yields null.
        node.ItemsSource = GetItemsSource(instance);
      }

      private void OnTypeNodeExpanded(Object sender, EventArgs e)
      {
        var node = (TreeViewNode)sender;
        node.Expanded -= this.OnTypeNodeExpanded;
        var type = (Type)node.Value;

        node.ItemsSource = this.GetItemsSource(type);
      }

      /// <summary>
      /// The static instance comes first, followed by the host's extension types from the map.
      /// Those types become type nodes in turn, and the instance becomes an instance node.
      /// </summary>
      private IEnumerable GetItemsSource(Type type)
      {
        var items = new List<Object>();
        Object instance;
        if (TryGetStaticInstance(type, out instance))
        {
          items.Add(instance);
        }

        if (typeof(IExtensibleHost).IsAssignableFrom(type))
        {
          // This indexer needs the type to be a key of the map, which holds for every non-generic
          // host type found by the scan.
          items.AddRange(this._Instance.HostExtensions[type].Cast<Object>());
        }
        else if (typeof(IExtension).IsAssignableFrom(type))
        {
        }

        return items;
      }

      private static String GetText(Type type)
      {
        return type.FriendlyName();
      }

      /// <summary>
      /// Extensions are labelled with their friendly type name; any other object, such as a static
      /// instance, is labelled "Default".
      /// </summary>
      private static String GetText(Object instance)
      {
        String text;
        var extension = instance as IExtension;
        if (extension != null)
        {
          text = GetText(extension.GetType());
        }
        else
        {
          text = "Default";
        }

        return text;
      }

      private static Int32 GetImageIndex(Type type)
      {
        return TYPE_IMAGE_INDEX;
      }

      /// <summary>
      /// A valid extension gets index 3 (Completed), an invalid one index 2 (Blocked), and a
      /// non-extension index 0 (Instance).
      /// </summary>
      private static Int32 GetImageIndex(Object instance)
      {
        Int32 index;
        var extension = instance as IExtension;
        if (extension != null)
        {
          index = (extension.IsValid ? VALID_IMAGE_INDEX : INVALID_IMAGE_INDEX);
        }
        else
        {
          index = INSTANCE_IMAGE_INDEX;
        }

        return index;
      }

      private static IEnumerable GetItemsSource(Object instance)
      {
        return instance as IEnumerable;
      }

      /// <summary>
      /// Public static fields and properties qualify when their declared type can hold the type
      /// itself, such as a static Default of the same type, a base class or an implemented
      /// interface. The first match in reflection order is used, and a property overrides a field.
      /// A matching property that holds null therefore resets the result to null, and the method
      /// returns false.
      /// </summary>
      private static Boolean TryGetStaticInstance(Type type, out Object instance)
      {
        instance = null;

        var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public).Where(x => x.FieldType.IsAssignableFrom(type)).ToArray();
        if (fields.Length > 0)
        {
          instance = fields[0].GetValue(null);
        }

        var properties = type.GetProperties(BindingFlags.Static | BindingFlags.Public).Where(x => x.PropertyType.IsAssignableFrom(type)).ToArray();
        if (properties.Length > 0)
        {
          instance = properties[0].GetValue(null, null);
        }

        return (instance != null);
      }
    }

    #endregion

    #region ExpandableConverterBase

    /// <summary>
    /// Conversion is the identity: a value passes through unchanged and may go to or from a type
    /// compatible with the property's current value. Strings are always allowed as a target.
    /// GetPropertiesSupported returns true so the grid draws an expander, and the children come
    /// from the subclass.
    /// </summary>
    private abstract class ExpandableConverterBase: ExpandableObjectConverter
    {
      protected abstract String GetString(Object value);

      protected abstract PropertyDescriptorCollection GetPropertyDescriptorCollection(ITypeDescriptorContext context, Object value, Attribute[] attributes);

      public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      {
        // Example: when the property currently holds a List<Int32>, a List<Int32> source is
        // accepted, but a typed String is not, so editing text in the grid fails conversion.
        return GetTargetType(context).IsAssignableFrom(sourceType);
      }

      public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      {
        if (destinationType == null)
        {
          throw(new ArgumentNullException("destinationType"));
        }

        // String is always accepted so the grid can draw the value's text.
        return destinationType.Equals(typeof(String)) || GetTargetType(context).IsAssignableFrom(destinationType);
      }

      public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
      {
        // No parsing takes place; an accepted value is returned as it is.
        if ((value == null) || !CanConvertFrom(context, value.GetType()))
        {
          throw(new InvalidOperationException("Cannot convert value"));
        }

        return value;
      }

      public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
      {
        if (destinationType == null)
        {
          throw(new ArgumentNullException("destinationType"));
        }

        Object convertedValue;
        if (destinationType.Equals(typeof(String)))
        {
          // A null value is shown as an empty string, so GetString only ever receives non-null
          // values from this path.
          convertedValue = (value != null) ? GetString(value) : String.Empty;
        }
        else if (GetTargetType(context).IsAssignableFrom(destinationType))
        {
          convertedValue = value;
        }
        else
        {
          throw(new InvalidOperationException("Cannot convert value"));
        }

        return convertedValue;
      }

      public override Boolean GetPropertiesSupported(ITypeDescriptorContext context)
      {
        return true;
      }

      public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
      {
        return GetPropertyDescriptorCollection(context, value, attributes);
      }

      /// <summary>
      /// The target type is taken from the current value of the property being edited, falling back
      /// to the declared property type when that value is null, so conversion accepts the runtime
      /// type of that value.
      /// </summary>
      private static Type GetTargetType(ITypeDescriptorContext context)
      {
        var value = GetValue(context);
        return (value != null) ? value.GetType() : context.PropertyDescriptor.PropertyType;
      }

      protected static Object GetValue(ITypeDescriptorContext context)
      {
        // This requires a context with a PropertyDescriptor and reads the property's live value
        // from the context's instance.
        return context.PropertyDescriptor.GetValue(context.Instance);
      }
    }

    #endregion

    #region ExpandableEnumerableConverter

    /// <summary>
    /// The value is displayed as an element count, and each element becomes a child row named by
    /// its index.
    /// </summary>
    private class ExpandableEnumerableConverter: ExpandableConverterBase
    {
      protected override String GetString(Object value)
      {
        // Counting enumerates the whole sequence every time the text is requested; for three
        // elements it yields "Count = 3".
        return (value != null) ? String.Format("Count = {0}", ((IEnumerable)value).Cast<Object>().Count()) : null;
      }

      protected override PropertyDescriptorCollection GetPropertyDescriptorCollection(ITypeDescriptorContext context, Object value, Attribute[] attributes)
      {
        var descriptors = new List<PropertyDescriptor>();

        // The items are read again from the property through the context rather than taken from
        // the value parameter.
        var instance = (IEnumerable)GetValue(context);
        var i = 0;
        foreach (var itemValue in instance)
        {
          // A null element has no runtime type, so it is described as Object when its attributes
          // are picked.
          var itemType = (itemValue != null) ? itemValue.GetType() : typeof(Object);
          // The element's runtime type picks its converter, so an element of a non-System type can
          // be expanded in turn.
          var itemAttributes = ExtensibilityViewer.GetAttributes(itemType);
          // The rows are named "[0]", "[1]" and so on. The getter returns the element it captured,
          // and the setter ignores writes.
          descriptors.Add(new InstancePropertyDescriptor(itemValue, String.Format("[{0}]", i++), itemType,
                                                         x => itemValue,
                                                         (x, y) =>
                                                         {
                                                         },
                                                         itemAttributes));
        }

        return new PropertyDescriptorCollection(descriptors.ToArray());
      }
    }

    #endregion

    #region ExpandableConverter

    /// <summary>
    /// The value's ToString text is shown. Its children are the reflected properties of the current
    /// value, read with FLAGS, and they get converters from GetAttributes again. Nested objects
    /// therefore expand level by level, with private members included.
    /// </summary>
    private class ExpandableConverter: ExpandableConverterBase
    {
      protected override String GetString(Object value)
      {
        return (value != null) ? String.Format("{0}", value) : null;
      }

      protected override PropertyDescriptorCollection GetPropertyDescriptorCollection(ITypeDescriptorContext context, Object value, Attribute[] attributes)
      {
        // The descriptors are built from the property's current value, so the children follow that
        // value's runtime type rather than the declared type.
        return new PropertyDescriptorCollection(CreatePropertyDescriptors(GetValue(context), FLAGS).ToArray());
      }
    }

    #endregion
  }
}
