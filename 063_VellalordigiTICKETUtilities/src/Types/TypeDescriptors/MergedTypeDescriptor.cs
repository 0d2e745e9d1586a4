/*
 * Wraps the type descriptor already in effect for an object and layers extra attributes, events
 * and properties on top of it. It also allows optional replacements for the class name, component
 * name, default event, default property and converter. Each Get override returns a public property
 * that combines the parent descriptor's answer with these additions. Callers can change the
 * Additional collections or the Override properties after Create, and later queries read them
 * again. Instances come only from Create.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Types.TypeDescriptors
{
	public class MergedTypeDescriptor : CustomTypeDescriptor
	{
		public ICollection<Attribute> AdditionalAttributes { get; private set; }
		public ICollection<EventDescriptor> AdditionalEvents { get; private set; }
		public PropertyDescriptorCollection AdditionalProperties { get; private set; }
		public AttributeCollection Attributes
		{
			get
			{
				return base.GetAttributes().Merge(AdditionalAttributes);
			}
		}
		public string ClassName
		{
			get
			{
				// A null override falls back to the parent's value, so setting an override back to
				// null restores the inherited answer.
				return ClassNameOverride ?? base.GetClassName();
			}
		}

		public string ClassNameOverride { get; set; }
		public string ComponentName
		{
			get
			{
				return ComponentNameOverride ?? base.GetComponentName();
			}
		}

		public string ComponentNameOverride { get; set; }
		public EventDescriptor DefaultEvent
		{
			get
			{
				return DefaultEventOverride ?? base.GetDefaultEvent();
			}
		}

		public EventDescriptor DefaultEventOverride { get; set; }
		public PropertyDescriptor DefaultProperty
		{
			get
			{
				return DefaultPropertyOverride ?? base.GetDefaultProperty();
			}
		}

		public PropertyDescriptor DefaultPropertyOverride { get; set; }
		public EventDescriptorCollection Events
		{
			get
			{
				// AdditionalEvents is copied into a new collection on every read, so events added
				// after Create show up without building a new descriptor.
				return base.GetEvents().Concat(new EventDescriptorCollection(AdditionalEvents.ToArray()));
			}
		}

		public PropertyDescriptorCollection Properties
		{
			get
			{
				return base.GetProperties().Concat(AdditionalProperties);
			}
		}

		public TypeConverter TypeConverter
		{
			get
			{
				return TypeConverterOverride ?? base.GetConverter();
			}
		}

		public TypeConverter TypeConverterOverride { get; set; }
		/// <summary>
		/// Resolves the descriptor the instance currently has, so the merge wraps it as the parent.
		/// </summary>
		private MergedTypeDescriptor(object instance) : this(GetCurrentTypeDescriptor(instance))
		{
		}

		private MergedTypeDescriptor(ICustomTypeDescriptor parent) : base(parent)
		{
			AdditionalAttributes = new List<Attribute>();
			AdditionalEvents = new List<EventDescriptor>();
			// Built from an empty array rather than marked read-only, so callers can still Add
			// property descriptors to it.
			AdditionalProperties = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
		}

		public override AttributeCollection GetAttributes()
		{
			return Attributes;
		}

		public override string GetClassName()
		{
			return ClassName;
		}

		public override string GetComponentName()
		{
			return ComponentName;
		}

		public override TypeConverter GetConverter()
		{
			return TypeConverter;
		}

		public override EventDescriptor GetDefaultEvent()
		{
			return DefaultEvent;
		}

		public override PropertyDescriptor GetDefaultProperty()
		{
			return DefaultProperty;
		}

		public override EventDescriptorCollection GetEvents()
		{
			return Events;
		}

		public override EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			// Filters the added events by the same attributes the base call uses for the parent's
			// events, so both halves follow the filter.
			return base.GetEvents(attributes).Concat(new EventDescriptorCollection(AdditionalEvents.ToArray()).Filter(attributes));
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return Properties;
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return base.GetProperties(attributes).Concat(AdditionalProperties.Filter(attributes));
		}

		public static MergedTypeDescriptor Create(object instance)
		{
			return new MergedTypeDescriptor(instance);
		}

		private static ICustomTypeDescriptor GetCurrentTypeDescriptor(object instance)
		{
			// Asks TypeDescriptor for the instance's provider and passes it through the helper.
			// That provider's descriptor for the instance becomes the parent.
			return TypeDescriptorHelper.GetActualTypeDescriptionProvider(TypeDescriptor.GetProvider(instance)).GetTypeDescriptor(instance);
		}
	}
}
