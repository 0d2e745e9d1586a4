/*
 * Extension methods that read and change interaction-status flags on WinForms controls, tool strip
 * items, list view items and tree nodes, plus adapters that attach item sources to list and combo
 * boxes, and the controller plumbing for tool strip items and tool bar extensions. Each status
 * overload checks for null and then calls a shared helper. That helper reaches the flags through
 * the object's IMetroComponent style, so the object must implement that interface. The tool bar
 * extension base creates its item holder lazily on first access and wires it to its owner and to a
 * subclass factory.
 */
namespace Vellalor.digiTICKET.Controls
{
  /// <summary>
  /// Status helpers come in four overloads per operation: Control, ToolStripItem, ListViewItem and
  /// TreeNode. Each overload only checks for null before handing off to a private Impl method that
  /// takes object. A new status operation or target type should follow the same pattern so that the
  /// IMetroComponent check stays in one place.
  /// </summary>
  public static class InteractionStatusesExtensions
  {
    public static void AddStatus([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] this System.Windows.Forms.Control source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      AddStatusImpl(source, value);
    }
    public static void AddStatus(this System.Windows.Forms.ToolStripItem source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      AddStatusImpl(source, value);
    }
    public static void AddStatus(this System.Windows.Forms.ListViewItem source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      AddStatusImpl(source, value);
    }
    public static void AddStatus(this System.Windows.Forms.TreeNode source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      AddStatusImpl(source, value);
    }
    /// <summary>
    /// Turns on the bits in value and leaves any bits already set as they are; adding a flag that
    /// is already set changes nothing.
    /// </summary>
    private static void AddStatusImpl(object source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent component = source as Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent;
      // A plain WinForms object that does not implement IMetroComponent has nowhere to keep
      // statuses, so all four operations throw NotSupportedException instead of ignoring the call.
      if (component == null)
        throw new System.NotSupportedException();
      // Bitwise OR merges the flags: a stored binary 0001 with an added 0100 becomes 0101.
      component.Style.Statuses |= value;
    }
    public static Vellalor.digiTICKET.Controls.InteractionStatuses GetStatus([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] this System.Windows.Forms.Control source)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      return GetStatusImpl(source);
    }
    public static Vellalor.digiTICKET.Controls.InteractionStatuses GetStatus([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] this System.Windows.Forms.ToolStripItem source)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      return GetStatusImpl(source);
    }
    public static Vellalor.digiTICKET.Controls.InteractionStatuses GetStatus([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] this System.Windows.Forms.ListViewItem source)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      return GetStatusImpl(source);
    }
    public static Vellalor.digiTICKET.Controls.InteractionStatuses GetStatus([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] this System.Windows.Forms.TreeNode source)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      return GetStatusImpl(source);
    }
    /// <summary>
    /// Returns the whole stored flag set; callers test single bits with HasStatus or with the mask
    /// helpers below.
    /// </summary>
    private static Vellalor.digiTICKET.Controls.InteractionStatuses GetStatusImpl(object source)
    {
      Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent component = source as Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent;
      if (component == null)
        throw new System.NotSupportedException();
      return component.Style.Statuses;
    }
    /// <summary>
    /// True when any bit of the error mask is set, not only when all of them are: a value that
    /// shares a single bit with ErrorMask counts as an error.
    /// </summary>
    public static bool HasError(this Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      return (value & Vellalor.digiTICKET.Controls.InteractionStatuses.ErrorMask) != 0;
    }
    /// <summary>
    /// Same any-bit test as HasError, against HighlightMask.
    /// </summary>
    public static bool HasHighlight(this Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      return (value & Vellalor.digiTICKET.Controls.InteractionStatuses.HighlightMask) != 0;
    }
    public static bool HasStatus([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] this System.Windows.Forms.Control source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      return HasStatusImpl(source, value);
    }
    public static bool HasStatus(this System.Windows.Forms.ToolStripItem source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      return HasStatusImpl(source, value);
    }
    public static bool HasStatus(this System.Windows.Forms.ListViewItem source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      return HasStatusImpl(source, value);
    }
    public static bool HasStatus(this System.Windows.Forms.TreeNode source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      return HasStatusImpl(source, value);
    }
    /// <summary>
    /// Requires all bits of value to be present. A stored 0101 queried with 0001 gives true, but
    /// queried with 0011 gives false because bit 0010 is missing. A query of zero always returns
    /// true, because value &amp; 0 equals 0.
    /// </summary>
    private static bool HasStatusImpl(object source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent component = source as Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent;
      if (component == null)
        throw new System.NotSupportedException();
      return (component.Style.Statuses & value) == value;
    }
    /// <summary>
    /// Same any-bit test as HasError, against WarningMask.
    /// </summary>
    public static bool HasWarning(this Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      return (value & Vellalor.digiTICKET.Controls.InteractionStatuses.WarningMask) != 0;
    }
    public static void RemoveStatus([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] this System.Windows.Forms.Control source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      RemoveStatusImpl(source, value);
    }
    public static void RemoveStatus(this System.Windows.Forms.ToolStripItem source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      RemoveStatusImpl(source, value);
    }
    public static void RemoveStatus(this System.Windows.Forms.ListViewItem source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      RemoveStatusImpl(source, value);
    }
    public static void RemoveStatus(this System.Windows.Forms.TreeNode source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      RemoveStatusImpl(source, value);
    }
    /// <summary>
    /// Clears only the bits in value and keeps the rest: a stored 0101 with 0100 removed becomes
    /// 0001. Removing bits that are not set leaves the value unchanged.
    /// </summary>
    private static void RemoveStatusImpl(object source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent component = source as Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent;
      if (component == null)
        throw new System.NotSupportedException();
      Vellalor.digiTICKET.Controls.Metro.Controls.Internal.MetroStyle style = component.Style;
      style.Statuses &= ~value;
    }
    public static void SetStatus([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] this System.Windows.Forms.Control source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      // A call from a thread other than the one that owns the control's handle is sent through
      // Invoke, which waits for the call to finish. The delegate points back to this same
      // overload. On the owning thread InvokeRequired is false, so the second call goes on to
      // SetStatusImpl.
      if (source.InvokeRequired)
        source.Invoke(new System.Action<System.Windows.Forms.Control, Vellalor.digiTICKET.Controls.InteractionStatuses>(SetStatus), source, value);
      else
        SetStatusImpl(source, value);
    }
    /// <summary>
    /// This overload and the ListViewItem and TreeNode overloads do not switch threads. Callers
    /// must already be on the UI thread.
    /// </summary>
    public static void SetStatus([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] this System.Windows.Forms.ToolStripItem source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      SetStatusImpl(source, value);
    }
    public static void SetStatus([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] this System.Windows.Forms.ListViewItem source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      SetStatusImpl(source, value);
    }
    public static void SetStatus([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] this System.Windows.Forms.TreeNode source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      if (source == null)
        throw new System.ArgumentNullException("source");
      SetStatusImpl(source, value);
    }
    /// <summary>
    /// Unlike AddStatus, this replaces the whole flag set, so every bit not in value is cleared.
    /// Passing zero clears all statuses.
    /// </summary>
    private static void SetStatusImpl(object source, Vellalor.digiTICKET.Controls.InteractionStatuses value)
    {
      Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent component = source as Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent;
      if (component == null)
        throw new System.NotSupportedException();
      component.Style.Statuses = value;
    }
  }
}
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  /// <summary>
  /// Attaches, queries and detaches an item-provider adapter on a ListBox. ExtensibleProxyManager
  /// keys each adapter by its closed generic type.
  /// </summary>
  public static class ListBoxItemProviderAdapter
  {
    public static Vellalor.digiTICKET.Utilities.Adapters.IItemProviderAdapter AddItemProviderAdapter(this System.Windows.Forms.ListBox source)
    {
      return Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Add<ItemProviderAdapter<System.Windows.Forms.ListBox>>(source);
    }
    /// <summary>
    /// The adapter is created and attached first. The provider is assigned afterwards, so the
    /// adapter exists briefly with no provider.
    /// </summary>
    public static Vellalor.digiTICKET.Utilities.Adapters.IItemProviderAdapter AddItemProviderAdapter(this System.Windows.Forms.ListBox source, Vellalor.digiTICKET.Utilities.Providers.IAssociatedItemProvider itemProvider)
    {
      Vellalor.digiTICKET.Utilities.Adapters.IItemProviderAdapter adapter = AddItemProviderAdapter(source);
      adapter.ItemProvider = itemProvider;
      return adapter;
    }
    public static bool ContainsItemProviderAdapter(this System.Windows.Forms.ListBox source)
    {
      return Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Contains<ItemProviderAdapter<System.Windows.Forms.ListBox>>(source);
    }
    public static bool RemoveItemProviderAdapter(this System.Windows.Forms.ListBox source)
    {
      return Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Remove<ItemProviderAdapter<System.Windows.Forms.ListBox>>(source);
    }
  }
  /// <summary>
  /// ComboBox counterpart of the ListBox helpers, working with an items-source adapter. This static
  /// class shares its name with the generic adapter class below. C# treats them as different types
  /// because the number of generic parameters differs.
  /// </summary>
  public static class ComboBoxItemsSourceAdapter
  {
    public static Vellalor.digiTICKET.Utilities.Adapters.IItemsSourceAdapter AddItemsSourceAdapter(this System.Windows.Forms.ComboBox source)
    {
      return Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Add<ComboBoxItemsSourceAdapter<System.Windows.Forms.ComboBox>>(source);
    }
    /// <summary>
    /// Same order as the ListBox overload: attach first, then set ItemsSource on the adapter that
    /// was returned.
    /// </summary>
    public static Vellalor.digiTICKET.Utilities.Adapters.IItemsSourceAdapter AddItemsSourceAdapter(this System.Windows.Forms.ComboBox source, System.Collections.IEnumerable itemsSource)
    {
      Vellalor.digiTICKET.Utilities.Adapters.IItemsSourceAdapter adapter = AddItemsSourceAdapter(source);
      adapter.ItemsSource = itemsSource;
      return adapter;
    }
    public static bool ContainsItemsSourceAdapter(this System.Windows.Forms.ComboBox source)
    {
      return Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Contains<ComboBoxItemsSourceAdapter<System.Windows.Forms.ComboBox>>(source);
    }
    public static bool RemoveItemsSourceAdapter(this System.Windows.Forms.ComboBox source)
    {
      return Vellalor.digiTICKET.Utilities.Extensibility.Proxy.ExtensibleProxyManager.Remove<ComboBoxItemsSourceAdapter<System.Windows.Forms.ComboBox>>(source);
    }
  }
  /// <summary>
  /// Adapter type for combo boxes. The only behaviour it adds is which items adapter the base class
  /// uses.
  /// </summary>
  internal class ComboBoxItemsSourceAdapter<TComboBox> : Vellalor.digiTICKET.Controls.Extensible.Adapters.ControlItemsSourceAdapterBase<TComboBox>
    where TComboBox : System.Windows.Forms.ComboBox
  {
    /// <summary>
    /// The component argument is not used. A new ComboBoxItemsAdapter is created on each call, and
    /// it reads the items from whatever component it is given later.
    /// </summary>
    protected override Vellalor.digiTICKET.Controls.Extensible.Adapters.IItemsAdapter CreateItemsAdapter(TComboBox component)
    {
      return new ComboBoxItemsAdapter<TComboBox>();
    }
  }
  /// <summary>
  /// Exposes a Menu's MenuItems collection as a non-generic IList for the shared items-adapter
  /// base.
  /// </summary>
  internal class MenuItemsAdapter<TMenu> : Vellalor.digiTICKET.Controls.Extensible.Adapters.ItemsAdapterBase<TMenu>
    where TMenu : System.Windows.Forms.Menu
  {
    protected override System.Collections.IList GetItems(TMenu component)
    {
      if (component == null)
        throw new System.ArgumentNullException("component");
      return component.MenuItems;
    }
  }
  /// <summary>
  /// Exposes a ComboBox's Items collection as a non-generic IList, in the same way as the menu
  /// adapter.
  /// </summary>
  internal class ComboBoxItemsAdapter<TComboBox> : Vellalor.digiTICKET.Controls.Extensible.Adapters.ItemsAdapterBase<TComboBox>
    where TComboBox : System.Windows.Forms.ComboBox
  {
    protected override System.Collections.IList GetItems(TComboBox component)
    {
      if (component == null)
        throw new System.ArgumentNullException("component");
      return component.Items;
    }
  }
}
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers.ToolStripItemControllers
{
  /// <summary>
  /// Maps a tool strip item to a view controller, and creates a new controller object on each
  /// successful lookup.
  /// </summary>
  internal class ToolStripItemControllerProvider : Vellalor.digiTICKET.Utilities.Providers.AssociatedItemProviderBase<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers.IViewController>
  {
    protected override bool TryGetValue(object value, out Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers.IViewController result)
    {
      result = null;
      // Anything that is not a ToolStripItem gets no controller, and the method returns false with
      // result null.
      if (value is System.Windows.Forms.ToolStripItem)
      {
        // All six casts are tried up front. The if-chain below then picks the first one that
        // matches, in the order written.
        System.Windows.Forms.ToolStripButton button = value as System.Windows.Forms.ToolStripButton;
        System.Windows.Forms.ToolStripDropDownButton dropDownButton = value as System.Windows.Forms.ToolStripDropDownButton;
        System.Windows.Forms.ToolStripMenuItem menuItem = value as System.Windows.Forms.ToolStripMenuItem;
        System.Windows.Forms.ToolStripSeparator separator = value as System.Windows.Forms.ToolStripSeparator;
        System.Windows.Forms.ToolStripSplitButton splitButton = value as System.Windows.Forms.ToolStripSplitButton;
        System.Windows.Forms.ToolStripStatusLabel statusLabel = value as System.Windows.Forms.ToolStripStatusLabel;
        // Five of the types share the generic ToolStripItemController. Only ToolStripStatusLabel
        // has its own controller class.
        if (button != null)
          result = new ToolStripItemController<System.Windows.Forms.ToolStripButton>(button);
        else if (dropDownButton != null)
          result = new ToolStripItemController<System.Windows.Forms.ToolStripDropDownButton>(dropDownButton);
        else if (menuItem != null)
          result = new ToolStripItemController<System.Windows.Forms.ToolStripMenuItem>(menuItem);
        else if (separator != null)
          result = new ToolStripItemController<System.Windows.Forms.ToolStripSeparator>(separator);
        else if (splitButton != null)
          result = new ToolStripItemController<System.Windows.Forms.ToolStripSplitButton>(splitButton);
        else if (statusLabel != null)
          result = new ToolStripStatusLabelController(statusLabel);
      }
      // Other ToolStripItem types, such as labels or text boxes, fall through every branch and
      // also return false.
      return result != null;
    }
  }
}
namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
  /// <summary>
  /// Base class for a controller that adds items to an owner's tool bar through the IExtension
  /// attach and detach protocol. Subclasses supply the band items by overriding
  /// TryCreateToolBarBandItems. The base keeps the produced items in a SynchronizedVisualPart,
  /// which decides when to build and when to destroy them.
  /// </summary>
  public abstract class ToolBarExtensionBase<T> : Vellalor.digiTICKET.Controls.Mvc.Controllers.ControllerBase, Vellalor.digiTICKET.Controls.Mvc.Controllers.IToolBarExtension<T>, Vellalor.digiTICKET.Controls.Mvc.Controllers.IToolBarExtension, Vellalor.digiTICKET.Controls.Mvc.Controllers.IController, System.IDisposable, System.ServiceModel.IExtension<T>
    where T : Vellalor.digiTICKET.Controls.Mvc.Controllers.IToolBarController, System.ServiceModel.IExtensibleObject<T>
  {
    /// <summary>
    /// Stays null until SynchronizedToolBarItems is first read. Always go through the property so
    /// that the lazy creation and the disposal checks run.
    /// </summary>
    private Vellalor.digiTICKET.Controls.Mvc.SynchronizedVisualPart<System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem>> _SynchronizedToolBarItems;
    protected T Owner { get; private set; }
    protected Vellalor.digiTICKET.Controls.Mvc.SynchronizedVisualPart<System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem>> SynchronizedToolBarItems
    {
      get
      {
        EnsureSynchronizedToolBarItems();
        return _SynchronizedToolBarItems;
      }
    }
    /// <summary>
    /// A null owner (or the default value, when T is a value type) is rejected before
    /// OnOwnerAttached stores it.
    /// </summary>
    void System.ServiceModel.IExtension<T>.Attach(T owner)
    {
      if (object.Equals(owner, default(T)))
        throw new System.ArgumentNullException("owner");
      OnOwnerAttached(owner);
    }
    void System.ServiceModel.IExtension<T>.Detach(T owner)
    {
      if (object.Equals(owner, default(T)))
        throw new System.ArgumentNullException("owner");
      // Detaching from an owner other than the one recorded in Owner is an error, so a stray
      // Detach call cannot clear a valid owner.
      if (!object.Equals(owner, Owner))
        throw new System.ArgumentException("Value is not attached to this object", "owner");
      OnOwnerDetached(owner);
    }
    /// <summary>
    /// Reading the property here builds the synchronized part on first use. Building the items
    /// themselves is left to the part, which gets a ViewContext.
    /// </summary>
    bool Vellalor.digiTICKET.Controls.Mvc.Controllers.IToolBarExtension.TryGetOrCreateToolBarExtensionItems(Vellalor.digiTICKET.Controls.Mvc.Controllers.ViewContext context, out System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem> result)
    {
      return SynchronizedToolBarItems.TryGetOrCreateVisualPart(context, out result);
    }
    protected abstract bool TryCreateToolBarBandItems(Vellalor.digiTICKET.Controls.Mvc.Controllers.ViewContext context, out System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem> result);
    /// <summary>
    /// The base implementation only validates its argument. Overrides that release items should
    /// still pass null values through this check or repeat it.
    /// </summary>
    protected virtual void DestroyExtendingToolBarItems([Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute] System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem> values)
    {
      if (values == null)
        throw new System.ArgumentNullException("values");
    }
    /// <summary>
    /// Both inherited checks apply. Reading the part after disposal always throws. Creating it
    /// while disposing also throws, but an already created part can still be returned during
    /// disposal.
    /// </summary>
    private void EnsureSynchronizedToolBarItems()
    {
      EnsureNotDisposed();
      if (_SynchronizedToolBarItems == null)
      {
        EnsureNotDisposing();
        // The part receives three callbacks: a state test from the controller, the create function
        // below, and the destroy hook that subclasses may override.
        _SynchronizedToolBarItems = new Vellalor.digiTICKET.Controls.Mvc.SynchronizedVisualPart<System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem>>(
          new System.Func<Vellalor.digiTICKET.Controls.Mvc.Controllers.ControllerStates, bool>(IsControllerState),
          new Vellalor.digiTICKET.Utilities.TryGetValueDelegate<Vellalor.digiTICKET.Controls.Mvc.Controllers.ViewContext, System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem>>(TryGetOrCreateToolBarItems),
          new System.Action<System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem>>(DestroyExtendingToolBarItems));
        // The handler is subscribed once, when the part is created, so repeated reads of the
        // property do not add more subscriptions.
        _SynchronizedToolBarItems.PartChanged += OnExtendingToolBarItemsChanged;
      }
    }
    private void OnExtendingToolBarItemsChanged(object sender, Vellalor.digiTICKET.Utilities.Events.ValueChangedEventArgs<System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem>> e)
    {
      // The null check covers a change raised while the field is not set. The new value is written
      // back into the part through SetPart.
      if (_SynchronizedToolBarItems != null)
        _SynchronizedToolBarItems.SetPart(e.Value);
    }
    /// <summary>
    /// Only records the owner. Overrides that need the owner should call the base first so that
    /// Owner is set.
    /// </summary>
    protected virtual void OnOwnerAttached(T owner)
    {
      Owner = owner;
    }
    /// <summary>
    /// Resets Owner to its default value. Overrides should call the base so that a detached
    /// extension does not keep its old owner.
    /// </summary>
    protected virtual void OnOwnerDetached(T owner)
    {
      Owner = default(T);
    }
    private bool TryGetOrCreateToolBarItems(Vellalor.digiTICKET.Controls.Mvc.Controllers.ViewContext context, out System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem> result)
    {
      // The factory gets this controller, the context and the subclass's TryCreateToolBarBandItems
      // as a callback. Whatever the factory builds becomes the part's value.
      return Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.VisualToolItemFactory.TryCreateMainVisualToolItems(this, context, new Vellalor.digiTICKET.Utilities.TryGetValueDelegate<Vellalor.digiTICKET.Controls.Mvc.Controllers.ViewContext, System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.IVisualToolItem>>(TryCreateToolBarBandItems), out result);
    }
  }
}
