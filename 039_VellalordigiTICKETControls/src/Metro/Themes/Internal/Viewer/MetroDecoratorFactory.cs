/*
 * Builds and labels the nodes of a tree view over a Metro theme object graph. Create classifies an
 * object as a theme object or a plain value and builds the matching MetroDecorator node.
 * CreateChildren expands a node on demand: first its applied copies, then its bases (or the
 * default from its owner), then any adjustment, and finally either a property's resolved value or
 * the object's own children. GetText turns a node into its label, depending on the node's type and
 * view. Copy and base labels are found by the node's position among siblings of the same type, so
 * the parent's Children list must already hold the node before GetText is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal.Viewer
{
	/// <summary>
	/// Stateless factory: the only shared data is the read-only colors and sentinel below, so all
	/// methods can be called from anywhere in any order.
	/// </summary>
	internal static class MetroDecoratorFactory
	{

		#region Data

		/// <summary>
		/// Fore colors that mark the three kinds of inherited-link nodes (base, copy, default) so
		/// they stand apart from the object's own nodes.
		/// </summary>
		private static readonly Color _BasedOnForeColor = Color.DarkBlue;
		private static readonly Color _CopyForeColor = Color.DarkGreen;
		private static readonly Color _DefaultForeColor = Color.Purple;

		/// <summary>
		/// Sentinel returned by GetPropertyValue when a property value cannot be resolved; it is
		/// matched by reference and produces an Unknown node instead of a null node.
		/// </summary>
		private static readonly Object _UnknownValue = new Object();

		#endregion

		#region Methods

		/// <summary>
		/// Entry point for root nodes and arbitrary values: the decorator type is inferred from the
		/// runtime type of the value.
		/// </summary>
		public static MetroDecorator Create
		(
			[NotNull]
			Object value,
			[CanBeNull]
			MetroDecorator parent
		)
		{
			return Create(value, GetDecoratorTypeFromObject(value), parent);
		}

		/// <summary>
		/// Overload that lets the caller force a decorator type; CreateChildren passes this method
		/// as the factory so that link nodes can be made as Copy, BasedOn or Default rather than
		/// plain MetroObject.
		/// </summary>
		private static MetroDecorator Create
		(
			[NotNull]
			Object value,
			DecoratorTypes decoratorType,
			[CanBeNull]
			MetroDecorator parent
		)
		{
			#region Argument Check

			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			#endregion

			switch (decoratorType)
			{
				case DecoratorTypes.MetroObject:
				case DecoratorTypes.Copy:
				case DecoratorTypes.BasedOn:
				case DecoratorTypes.Default:
					// The cast requires value to be a MetroObject for all four object types; a
					// value passed with one of these types that is not a MetroObject throws
					// InvalidCastException.
					return CreateMetroObjectDecorator((MetroObject)value, decoratorType, parent);
				case DecoratorTypes.Unknown:
				case DecoratorTypes.Null:
				case DecoratorTypes.Fallback:
				case DecoratorTypes.Font:
				case DecoratorTypes.Color:
				case DecoratorTypes.BorderColors:
					return CreateValueDecorator(value, decoratorType, parent);
				default:
					throw new ArgumentOutOfRangeException("decoratorType", decoratorType, null);
			}
		}

		/// <summary>
		/// Produces the children of a node lazily from its Tag; nothing is built until the caller
		/// enumerates the result.
		/// </summary>
		public static IEnumerable<MetroDecorator> CreateChildren([NotNull] MetroDecorator value)
		{
			#region Argument Check

			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			#endregion

			switch (value.DecoratorType)
			{
				case DecoratorTypes.MetroObject:
				case DecoratorTypes.Copy:
				case DecoratorTypes.BasedOn:
				case DecoratorTypes.Default:
					// A null Tag here makes the later calls on the object fail during enumeration,
					// not at this point.
					var metroObject = value.Tag as MetroObject;
					return CreateMetroObjectChildrenImpl(metroObject, value, Create);
				case DecoratorTypes.Unknown:
				case DecoratorTypes.Null:
				case DecoratorTypes.Fallback:
				case DecoratorTypes.Font:
				case DecoratorTypes.Color:
				case DecoratorTypes.BorderColors:
					// Value nodes are leaves: this path always yields an empty sequence.
					return CreateValueChildren(value.Tag, value, Create);
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Yields the link children in a fixed order: applied copies, then applied bases or else
		/// the default from the owner, then for an adjusted object its base property's value and an
		/// "Adjust:" text node. A failed lookup that reports an error is rethrown; a failed lookup
		/// without an error simply yields nothing.
		/// </summary>
		private static IEnumerable<MetroDecorator> CreateChildrenFromAttributesImpl
		(
			MetroObject value,
			MetroDecorator parent,
			Func<Object, DecoratorTypes, MetroDecorator, MetroDecorator> createDecorator
		)
		{
			if (value.TryGetAppliedCopies(out var appliedCopies))
			{
				foreach (var item in from x in appliedCopies.Result select x.Value)
				{
					yield return createDecorator(item, DecoratorTypes.Copy, parent);
				}
			}
			else if (appliedCopies.Error != null)
			{
				throw appliedCopies.Error;
			}

			if (value.TryGetAppliedBasedOns(out var appliedBasedOns))
			{
				foreach (MetroObject item in appliedBasedOns.Result)
				{
					yield return createDecorator(item, DecoratorTypes.BasedOn, parent);
				}
			}
			else
			{
				// The default is looked up on the owner of the object, and is offered only when
				// there are no applied bases; it is skipped when the object is itself that
				// default, which would otherwise make it list itself.
				if (value.Parent != null && value.Parent.TryGetDefaultValue(out var def))
				{
					if (!object.ReferenceEquals(value, def.Result.Value))
					{
						yield return createDecorator(def.Result.Value, DecoratorTypes.Default, parent);
					}
				}
			}

			// An adjusted object must have exactly one base, and that base must be a
			// MetroProperty; Single throws on zero or several bases, and Cast throws if the base
			// is of another type.
			if (!String.IsNullOrEmpty(value.AdjustmentRaw))
			{
				if (!value.TryGetBasedOns(out var basedOns))
				{
					throw basedOns.Error ?? new InvalidOperationException();
				}

				var property = (from x in basedOns.Result select x.Value).Cast<MetroProperty>().Single();
				var propertyValue = GetPropertyValue(property);
				var type = GetValueDecoratorTypeFromObject(propertyValue);

				yield return createDecorator(propertyValue, type, parent);
				// The adjustment text is shown as a Fallback node whose label is this formatted
				// string.
				yield return createDecorator(String.Format("Adjust: {0}", value.AdjustmentRaw), DecoratorTypes.Fallback, parent);
			}
		}

		/// <summary>
		/// Theme objects take precedence; any other value, including null, is classified by
		/// GetValueDecoratorTypeFromObject.
		/// </summary>
		private static DecoratorTypes GetDecoratorTypeFromObject(Object value)
		{
			return
				value is MetroObject
					? DecoratorTypes.MetroObject
					: GetValueDecoratorTypeFromObject(value);
		}

		/// <summary>
		/// The view parameter is not read; the view used for MetroObject nodes comes from the node
		/// itself.
		/// </summary>
		public static String GetText(DecoratorView view, MetroDecorator value)
		{
			#region Argument Check

			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			#endregion

			switch (value.DecoratorType)
			{
				case DecoratorTypes.MetroObject:
				case DecoratorTypes.Copy:
				case DecoratorTypes.BasedOn:
				case DecoratorTypes.Default:
					return GetMetroObjectText(value);
				case DecoratorTypes.Unknown:
				case DecoratorTypes.Null:
				case DecoratorTypes.Fallback:
				case DecoratorTypes.Font:
				case DecoratorTypes.Color:
				case DecoratorTypes.BorderColors:
					return GetValueText(value);
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Shared by real expansion and by GetMayHaveMetroObjectChildren, which passes a dummy
		/// factory, so both always agree on whether a node has children. After the link children, a
		/// property yields exactly one node for its resolved value, while any other object yields
		/// one node per child.
		/// </summary>
		private static IEnumerable<MetroDecorator> CreateMetroObjectChildrenImpl
		(
			MetroObject metroObject,
			MetroDecorator value,
			Func<Object, DecoratorTypes, MetroDecorator, MetroDecorator> createDecorator
		)
		{
			foreach (var item in CreateChildrenFromAttributesImpl(metroObject, value, createDecorator))
			{
				yield return item;
			}

			var property = metroObject as MetroProperty;
			if (property != null)
			{
				var propertyValue = GetPropertyValue(property);
				yield return createDecorator(propertyValue, GetValueDecoratorTypeFromObject(propertyValue), value);
			}
			else
			{
				foreach (var item in metroObject.GetChildren())
				{
					yield return createDecorator(item, GetDecoratorTypeFromObject(item), value);
				}
			}
		}

		/// <summary>
		/// Only plain MetroObject nodes carry the full set of raw attribute texts; link nodes
		/// (copy, base, default) carry just an icon, a path, a color and IsInherited set to true.
		/// </summary>
		private static MetroDecorator CreateMetroObjectDecorator(
			[NotNull]
			MetroObject value,
			DecoratorTypes type,
			[CanBeNull]
			MetroDecorator parent)
		{
			switch (type)
			{
				case DecoratorTypes.MetroObject:
					// A root node starts in the Normal view, and a child takes its view from its
					// parent, so a switch of view on a parent carries down to the nodes created
					// under it.
					return new MetroDecorator(type, parent)
					{
						Icon =  GetMetroObjectIcon(value),
						IsInherited = GetMetroObjectIsInherited(value, parent),
						MayHaveChildren = GetMayHaveMetroObjectChildren(value),
						ToolTipText = value.AbsolutePath,
						KeyRaw = value.KeyRaw,
						BasedOnRaw = value.BasedOnRaw,
						ImplicitCopyRaw = GetImplicitCopyRaw(value),
						CopyRaw = value.CopyRaw,
						Path = value.AbsolutePath,
						AppliedSupportRaw = GetAppliedSupportRaw(value),
						AppliedBasedOnRaw = GetAppliedBasedOnRaw(value),
						AppliedCopyRaw = GetAppliedCopyRaw(value),
						View = parent == null ? DecoratorView.Normal : parent.View,
						Tag = value,
					};
				case DecoratorTypes.Copy:
					return new MetroDecorator(type, parent)
					{
						Icon = MetroObjectDecoratorIcon.Copy,
						Path = value.AbsolutePath,
						MayHaveChildren = GetMayHaveMetroObjectChildren(value),
						ToolTipText = value.AbsolutePath,
						ForeColor = _CopyForeColor,
						IsInherited = true,
						Tag = value,
					};
				case DecoratorTypes.BasedOn:
					return new MetroDecorator(type, parent)
					{
						Icon = MetroObjectDecoratorIcon.Base,
						Path = value.AbsolutePath,
						MayHaveChildren = GetMayHaveMetroObjectChildren(value),
						ToolTipText = value.AbsolutePath,
						ForeColor = _BasedOnForeColor,
						IsInherited = true,
						Tag = value,
					};
				case DecoratorTypes.Default:
					return new MetroDecorator(type, parent)
					{
						Icon = MetroObjectDecoratorIcon.Base,
						Path = value.AbsolutePath,
						MayHaveChildren = GetMayHaveMetroObjectChildren(value),
						ToolTipText = value.AbsolutePath,
						ForeColor = _DefaultForeColor,
						IsInherited = true,
						Tag = value,
					};
				case DecoratorTypes.Unknown:
				case DecoratorTypes.Null:
				case DecoratorTypes.Fallback:
				case DecoratorTypes.Font:
				case DecoratorTypes.Color:
				case DecoratorTypes.BorderColors:
					throw new NotSupportedException();
				default:
					throw new ArgumentOutOfRangeException("type");
			}
		}

		/// <summary>
		/// Returns the joined paths of the applied bases, null when there are none, and rethrows
		/// any error the lookup reports.
		/// </summary>
		private static String GetAppliedBasedOnRaw([NotNull] MetroObject value)
		{
			if (value.TryGetAppliedBasedOns(out var result))
			{
				return MetroObjectLocator.JoinPaths(result.Result.Select(x => x.Path));
			}

			if (result.Error != null)
			{
				throw result.Error;
			}

			return null;
		}

		/// <summary>
		/// Same contract as GetAppliedBasedOnRaw, but for the applied copies.
		/// </summary>
		private static String GetAppliedCopyRaw([NotNull] MetroObject value)
		{
			if (value.TryGetAppliedCopies(out var result))
			{
				return MetroObjectLocator.JoinPaths(result.Result.Select(x => x.Path));
			}

			if (result.Error != null)
			{
				throw result.Error;
			}

			return null;
		}

		/// <summary>
		/// The support result is turned into text with ToString; a failed lookup gives null and
		/// does not check for an error.
		/// </summary>
		private static String GetAppliedSupportRaw([NotNull] MetroObject value)
		{
			return value.TryGetAppliedSupport(out var result) ? result.ToString() : null;
		}

		private static String GetBasedOnRawX([NotNull] MetroObject value)
		{
			return value.TryGetBasedOns(out var result) ? MetroObjectLocator.JoinPaths(result.Result.Select(x => x.Path)) : null;
		}

		private static String GetCopyRawX([NotNull] MetroObject value)
		{
			return value.TryGetCopies(out var result) ? MetroObjectLocator.JoinPaths(result.Result.Select(x => x.Path)) : null;
		}

		/// <summary>
		/// Returns the node's position among the earlier siblings that have the same decorator
		/// type, or -1 if the node is not in its parent's Children. Example: with children [Copy A,
		/// Copy B, BasedOn C], B gives 1 and C gives 0. The node must have a parent.
		/// </summary>
		private static Int32 GetGroupedIndex(MetroDecorator value)
		{
			var result = -1;

			var parent = value.Parent;
			var type = value.DecoratorType;
			var index = 0;
			foreach (var item in parent.Children)
			{
				if (object.ReferenceEquals(value, item))
				{
					result = index;
					break;
				}

				if (item.DecoratorType == type)
				{
					index++;
				}
			}

			return result;
		}

		private static String GetImplicitCopyRaw([NotNull] MetroObject value)
		{
			return value.TryGetImplicitCopies(out var result) ? MetroObjectLocator.JoinPaths(result.Result.Select(x => x.Path)) : null;
		}

		/// <summary>
		/// The dummy factory returns null, but each yielded null still counts, so Any stops at the
		/// first candidate without building real nodes; the attribute lookups still run and can
		/// throw.
		/// </summary>
		private static Boolean GetMayHaveMetroObjectChildren([NotNull] MetroObject metroObject)
		{
			return CreateMetroObjectChildrenImpl(metroObject, null, (o, t, d) => null).Any();
		}

		/// <summary>
		/// The checks run in this order and the first match wins; any other object type gets no
		/// icon.
		/// </summary>
		private static MetroObjectDecoratorIcon GetMetroObjectIcon(MetroObject value)
		{
			if (value is MetroTheme)
			{
				return MetroObjectDecoratorIcon.Theme;
			}

			if (value is MetroObjectTheme)
			{
				return MetroObjectDecoratorIcon.ObjectTheme;
			}

			if (value is MetroObjectStatus)
			{
				return MetroObjectDecoratorIcon.ObjectStatus;
			}

			if (value is MetroDisplayState)
			{
				return MetroObjectDecoratorIcon.DisplayState;
			}

			return MetroObjectDecoratorIcon.None;
		}

		/// <summary>
		/// A node is inherited when its parent node is an inherited MetroObject node. Otherwise it
		/// is inherited when the object's owner path differs, ignoring case, from the parent node's
		/// object path. With the same owner, a property counts as inherited only when it has a copy
		/// attribute, and a dictionary counts as inherited when the parent is not a dictionary or
		/// has no explicit entry for its key. MetroCommon objects, root nodes and nodes under link
		/// nodes are never marked inherited.
		/// </summary>
		private static Boolean GetMetroObjectIsInherited(MetroObject value, MetroDecorator parent)
		{
			var isInherited = false;

			if (parent != null)
			{
				if (parent.DecoratorType == DecoratorTypes.MetroObject)
				{
					if (parent.IsInherited)
					{
						isInherited = true;
					}
					else
					{
						if (!(value is MetroCommon))
						{
							// value.Parent is dereferenced here, so an object shown under a
							// MetroObject node must have an owner.
							var metroObjectParent = (MetroObject)parent.Tag;
							if (!string.Equals(value.Parent.AbsolutePath, metroObjectParent.AbsolutePath, StringComparison.OrdinalIgnoreCase))
							{
								isInherited = true;
							}
							else
							{
								if (value is MetroProperty)
								{
									isInherited = !String.IsNullOrEmpty(value.CopyRaw);
								}
								else
								{
									var dictionary = value as MetroDictionaryBase;
									if (dictionary != null)
									{
										var dictionaryParent = metroObjectParent as MetroDictionaryBase;
										MetroObject o;
										isInherited = dictionaryParent == null || !dictionaryParent.TryGetExplicitValue(value.Key, out o);
									}
								}
							}
						}
					}
				}
			}

			return isInherited;
		}

		private static String GetMetroObjectText(MetroDecorator value)
		{
			String result;
			var metroObject = (MetroObject)value.Tag;

			switch (value.DecoratorType)
			{
				case DecoratorTypes.MetroObject:
					result = GetMetroObjectText(value.View, metroObject);
					break;
				case DecoratorTypes.Copy:
					var parentCopy = value.Parent;
					var metroObjectParentCopy = (MetroObject)parentCopy.Tag;
					if (!metroObjectParentCopy.TryGetAppliedCopies(out var appliedCopies))
					{
						throw appliedCopies.Error ?? new InvalidOperationException();
					}
					// The n-th Copy sibling is matched to the n-th applied copy of the parent
					// object. This relies on CreateChildrenFromAttributesImpl yielding the copies
					// in the same order and on the list not having changed since then.
					var appliedCopiesArray = appliedCopies.Result.Select(x => x.Path).ToArray();
					var copyIndex = GetGroupedIndex(value);
					if (copyIndex == -1 || copyIndex >= appliedCopiesArray.Length)
					{
						throw new InvalidOperationException();
					}
					result = String.Format("copy ({0})", appliedCopiesArray[copyIndex]);
					break;
				case DecoratorTypes.BasedOn:
					var parent = value.Parent;
					var metroObjectParent = (MetroObject)parent.Tag;
					if (!metroObjectParent.TryGetAppliedBasedOns(out var appliedBasedOns))
					{
						throw appliedBasedOns.Error ?? new InvalidOperationException();
					}
					var appliedBasedOnsArray = appliedBasedOns.Result.Select(x => x.Path).ToArray();
					var basedOnIndex = GetGroupedIndex(value);
					if (basedOnIndex == -1 || basedOnIndex >= appliedBasedOnsArray.Length)
					{
						throw new InvalidOperationException();
					}
					result = String.Format("base ({0})", appliedBasedOnsArray[basedOnIndex]);
					break;
				case DecoratorTypes.Default:
					var parentDef = value.Parent;
					var metroObjectParentDef = (MetroObject)parentDef.Tag;
					String defaultValue = null;
					// The owner of the parent object is asked for its default; the path is shown
					// only when that default is this very object. Otherwise the label is "default
					// ()", because String.Format writes a null argument as empty.
					if (metroObjectParentDef.Parent.TryGetDefaultValue(out var def) && object.ReferenceEquals(def.Result.Value, metroObject))
					{
						defaultValue = def.Result.ToChildReference().Path;
					}
					else
					{
						if (def.Error != null)
						{
							throw def.Error;
						}
					}
					result = String.Format("default ({0})", defaultValue);
					break;
				case DecoratorTypes.Unknown:
				case DecoratorTypes.Null:
				case DecoratorTypes.Fallback:
				case DecoratorTypes.Font:
				case DecoratorTypes.Color:
				case DecoratorTypes.BorderColors:
					throw new NotSupportedException();
				default:
					throw new InvalidOperationException();
			}

			return result;
		}

		private static String GetMetroObjectText(DecoratorView view, MetroObject value)
		{
			switch (view)
			{
				case DecoratorView.Xml:
					return GetMetroObjectTextXml(value);
				case DecoratorView.Normal:
					// In the Normal view the label is the raw key followed directly by the
					// description of the object's value and inheritance.
					return String.Format("{0}{1}", value.KeyRaw, GetMetroObjectTextNormal(value));
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// For a property this gives its raw value, or otherwise its single base followed by that
		/// base's own description, wrapped with the adjustment when one exists, or "???" when
		/// neither exists. For other objects it joins the base chain, the copies and the support
		/// text into one string.
		/// </summary>
		private static String GetMetroObjectTextNormal(MetroObject value)
		{
			String result;
			var property = value as MetroProperty;
			if (property != null)
			{
				if (!String.IsNullOrEmpty(value.ValueRaw))
				{
					result = String.Format("{0}", value.ValueRaw);
				}
				else if (value.TryGetBasedOns(out var propertyBasedOns))
				{
					// Recurses into the single base, so chained bases nest in the label; Single
					// throws if a property has more than one base.
					var basedOnText = GetMetroObjectTextNormal(propertyBasedOns.Result.Select(x => x.Value).Single());
					result = !String.IsNullOrEmpty(value.AdjustmentRaw)
						? String.Format("( ( [{0}]: {1} ) & '{2}' ) ", value.BasedOnRaw, basedOnText, value.AdjustmentRaw)
						: String.Format("[{0}]: {1}", value.BasedOnRaw, basedOnText);
				}
				else
				{
					result = "???";
				}
			}
			else
			{
				var resultList = new List<String>();

				if (value.TryGetBasedOns(out var basedOns))
				{
					var basedOnTextList = new List<String>();
					foreach (var item in basedOns.Result.Select(x => x.Value))
					{
						// Each base is written through its ToString, followed by its own recursive
						// description when that is not empty.
						basedOnTextList.Add(String.Format(": [{0}]", item));
						var text = GetMetroObjectTextNormal(item);
						if (!String.IsNullOrEmpty(text))
						{
							basedOnTextList.Add(text);
						}
					}
					resultList.Add(String.Join("", basedOnTextList));
				}
				else
				{
					if (basedOns.Error != null)
					{
						throw basedOns.Error;
					}
				}

				// When there are no copies, nothing is added here and no lookup error is raised.
				if (value.TryGetCopies(out var copies))
				{
					var copyTextList = new List<String>();
					foreach (var item in copies.Result.Select(x => x.Value))
					{
						copyTextList.Add(String.Format(".AddRange( [{0}] )", item));
					}
					resultList.Add(String.Join("", copyTextList));
				}


				if (!String.IsNullOrEmpty(value.SupportRaw))
				{
					resultList.Add(String.Format(" support='{0}'", value.SupportRaw));
				}

				result = String.Join("", resultList);
			}

			return result;
		}

		/// <summary>
		/// Produces an XML-like tag such as &lt;MetroProperty key="k" value="v"&gt;, with the
		/// attributes in a fixed order and only those that are set. The copy attribute is left out
		/// for properties.
		/// </summary>
		private static String GetMetroObjectTextXml(MetroObject value)
		{
			var attributeList = new List<String>();

			if (!String.IsNullOrEmpty(value.KeyRaw))
			{
				attributeList.Add(String.Format("{0}=\"{1}\"", "key", value.KeyRaw));
			}

			if (value.TryGetDefaultValueRaw(out var defaultValue))
			{
				attributeList.Add(String.Format("{0}=\"{1}\"", "def", defaultValue));
			}

			if (!(value is MetroProperty))
			{
				if (!String.IsNullOrEmpty(value.CopyRaw))
				{
					attributeList.Add(String.Format("{0}=\"{1}\"", "copy", value.CopyRaw));
				}
			}

			if (!String.IsNullOrEmpty(value.BasedOnRaw))
			{
				attributeList.Add(String.Format("{0}=\"{1}\"", "base", value.BasedOnRaw));
			}

			if (!String.IsNullOrEmpty(value.ValueRaw))
			{
				attributeList.Add(String.Format("{0}=\"{1}\"", "value", value.ValueRaw));
			}

			if (!String.IsNullOrEmpty(value.AdjustmentRaw))
			{
				attributeList.Add(String.Format("{0}=\"{1}\"", "adj", value.AdjustmentRaw));
			}

			if (!String.IsNullOrEmpty(value.SupportRaw))
			{
				attributeList.Add(String.Format("{0}=\"{1}\"", "support", value.SupportRaw));
			}

			return String.Format("<{0} {1}>",
				value.GetType().Name,
				String.Join(" ", attributeList));
		}

		/// <summary>
		/// Resolves the property with both context arguments null; on failure the sentinel is
		/// returned, so the node shows "Unknown Value" rather than "null".
		/// </summary>
		private static Object GetPropertyValue(MetroProperty value)
		{
			return value.TryGetValue(null, null, out var result) ? result.Result : _UnknownValue;
		}

		/// <summary>
		/// Value nodes are always leaves; the parameters are accepted only so the signature matches
		/// the object path.
		/// </summary>
		private static IEnumerable<MetroDecorator> CreateValueChildren(Object value, [NotNull] MetroDecorator parent, Func<Object, DecoratorTypes, MetroDecorator, MetroDecorator> createDecorator)
		{
			return Enumerable.Empty<MetroDecorator>();
		}

		/// <summary>
		/// Unknown and Null nodes carry no Tag, because their label depends only on their type;
		/// every other value node keeps the value in Tag for GetValueText.
		/// </summary>
		private static MetroDecorator CreateValueDecorator(Object value, DecoratorTypes decoratorType, MetroDecorator parent)
		{
			switch (decoratorType)
			{
				case DecoratorTypes.Unknown:
					return new MetroDecorator(DecoratorTypes.Unknown, parent)
					{
						ForeColor = Color.DarkRed,
					};
				case DecoratorTypes.Null:
					return new MetroDecorator(decoratorType, parent);
				case DecoratorTypes.Fallback:
					return new MetroDecorator(decoratorType, parent) { Tag = value };
				case DecoratorTypes.Font:
					return new MetroDecorator(decoratorType, parent)
					{
						Font = (Font)value,
						Tag = value,
					};
				case DecoratorTypes.Color:
					{
						var typedValue = (Color)value;
						return new MetroDecorator(decoratorType, parent)
						{
							Icon = MetroObjectDecoratorIcon.Color,
							Font = MetroDecorator.DefaultBoldFont,
							ForeColor = typedValue,
							BackColor = GetValueDecoratorBackColor(typedValue),
							Tag = value,
						};
					}
				case DecoratorTypes.BorderColors:
					{
						var typedValue = (BorderColors)value;
						// When a single color applies to all sides, the node is drawn in that
						// color; otherwise it is a plain node.
						if (typedValue.All != Color.Empty)
						{
							return new MetroDecorator(decoratorType, parent)
							{
								Icon = MetroObjectDecoratorIcon.Color,
								Font = MetroDecorator.DefaultBoldFont,
								ForeColor = typedValue.All,
								BackColor = GetValueDecoratorBackColor(typedValue.All),
								Tag = value,
							};
						}
						else
						{
							return new MetroDecorator(decoratorType, parent)
							{
								Tag = value,
							};
						}
					}
				case DecoratorTypes.MetroObject:
				case DecoratorTypes.Copy:
				case DecoratorTypes.BasedOn:
				case DecoratorTypes.Default:
					throw new NotSupportedException();
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Keeps the default back color unless the fore color equals it under the Metro color
		/// comparer; in that case the RGB channels are inverted and alpha is kept. Example: a back
		/// color of (A=255, R=240, G=240, B=240) becomes (255, 15, 15, 15), so the text stays
		/// readable.
		/// </summary>
		private static Color GetValueDecoratorBackColor(Color foreColor)
		{
			var result = MetroDecorator.DefaultBackColor;
			var comparer = MetroComparerProvider<Color>.Default;
			if (comparer.Equals(foreColor, result))
			{
				result = Color.FromArgb(result.A, 255 - result.R, 255 - result.G, 255 - result.B);
			}

			return result;
		}

		private static DecoratorTypes GetValueDecoratorTypeFromObject(Object value)
		{
			if (value == null)
			{
				return DecoratorTypes.Null;
			}

			// The plain sentinel object has reference equality, so only the sentinel itself
			// matches here.
			if (Equals(value, _UnknownValue))
			{
				return DecoratorTypes.Unknown;
			}

			if (value is Color)
			{
				return DecoratorTypes.Color;
			}
			if (value is BorderColors)
			{
				return DecoratorTypes.BorderColors;
			}
			if (value is Font)
			{
				return DecoratorTypes.Font;
			}

			// Any other type, such as a string or a number, falls back to a node labeled by its
			// ToString.
			return DecoratorTypes.Fallback;
		}

		private static String GetValueText(MetroDecorator value)
		{
			switch (value.DecoratorType)
			{
				case DecoratorTypes.Unknown:
					return "Unknown Value";
				case DecoratorTypes.Null:
					return "null";
				case DecoratorTypes.Fallback:
					return value.Tag.ToString();
				case DecoratorTypes.Font:
					return value.Tag.ToString();
				case DecoratorTypes.Color:
					{
						var color = (Color)value.Tag;
						// The alpha channel is shown only when the color is not fully opaque.
						// Example: (A=255, R=18, G=52, B=86) gives "#123456", and (A=128, R=18,
						// G=52, B=86) gives "#80123456".
						var format = color.A == 255 ? "#{1:X2}{2:X2}{3:X2}" : "#{0:X2}{1:X2}{2:X2}{3:X2}";
						return String.Format(format, color.A, color.R, color.G, color.B);
					}
				case DecoratorTypes.BorderColors:
					{
						var borderColors = (BorderColors)value.Tag;
						if (borderColors.All != Color.Empty)
						{
							return "BorderColors.All";
						}
						else
						{
							// Each side is named by the node's index in its parent's Children: 0
							// to 3 map to left, top, right and bottom, and any other index throws.
							switch (value.Parent.Children.IndexOf(value))
							{
								case 0:
									return "BorderColors.Left";
								case 1:
									return "BorderColors.Top";
								case 2:
									return "BorderColors.Right";
								case 3:
									return "BorderColors.Bottom";
								default:
									throw new InvalidOperationException();
							}
						}
					}
				case DecoratorTypes.MetroObject:
				case DecoratorTypes.Copy:
				case DecoratorTypes.BasedOn:
				case DecoratorTypes.Default:
					throw new NotSupportedException();
				default:
					throw new InvalidOperationException();
			}
		}

		#endregion

	}
}
