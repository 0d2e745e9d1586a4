/*
 * Holds one imported object together with the raw bytes it was parsed from and the name of its
 * importer. The object is stored as bytes produced by the importer's ObjectFormatter and is only
 * weakly referenced. Value rebuilds it from those bytes whenever the live instance has been
 * collected or was never set, as after reading from XML. The importer is also held weakly, so
 * after an XML load SetParent must supply it before Value or Text can be rebuilt. Text is produced
 * once through the TypeConverter named in the value's attributes and then cached.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems
{
  internal class ImportedDataItem : ImportedItem, IImportedDataItem
  {
    /// <summary>
    /// Element names shared by WriteXml and SetValueFromXml, so the two must stay in step.
    /// </summary>
    private const String IMPORTER_NAME = "ImporterName";
    private const String RAW_VALUE = "RawValue";
    private const String VALUE = "Value";

    /// <summary>
    /// The value as the importer's ObjectFormatter serialized it; this is the only copy that
    /// survives garbage collection and XML round trips.
    /// </summary>
    private Byte[] _SerializedValue;
    private String _Text;
    private WeakValue<IModuleDataImporter> _WeakImporter;
    private WeakReference _WeakValue;

    protected override String BaseImageKey
    {
      // Reading Value here may deserialize the object, which throws when the importer or its
      // formatter is missing.
      get { return Value != null ? Value.GetType().FullName : null; }
    }

    public ImportedDataItem([NotNull] IModuleDataImporter importer, [NotNull] Object value, [NotNull] Byte[] rawValue)
      : this()
    {
      if (importer == null)
      {
        throw new ArgumentNullException("importer");
      }

      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      if (rawValue == null)
      {
        throw new ArgumentNullException("rawValue");
      }

      if (rawValue.Length == 0)
      {
        throw new ArgumentEmptyException("rawValue");
      }

      // The value is serialized at once, so a value the formatter cannot handle fails in the
      // constructor; an empty rawValue is rejected just like a null one.
      ImporterName = importer.Name;
      _WeakImporter = new WeakValue<IModuleDataImporter>(importer);
      _SerializedValue = SerializeValue(value, importer.ObjectFormatter);
      _WeakValue = new WeakReference(value);
      RawValue = rawValue;
    }

    public ImportedDataItem()
    {
    }

    public void SetParent(IModuleDataImporter parent)
    {
      // A null parent clears the importer, after which rebuilding Value throws.
      _WeakImporter = parent != null ? new WeakValue<IModuleDataImporter>(parent) : null;
    }

    /// <value>Gets the importer that imported this one.</value>
    public IModuleDataImporter Importer
    {
      get { return _WeakImporter != null ? _WeakImporter.Value : null; }
    }

    /// <value>Gets the importer name.</value>
    public String ImporterName { get; private set; }

    /// <value>Gets the raw value.</value>
    public Byte[] RawValue { get; private set; }

    /// <value>Gets the value.</value>
    public Object Value
    {
      get { return GetValue(); }
    }

    /// <value>Gets the text.</value>
    public override String Text
    {
      get
      {
        EnsureText();
        
        return _Text;
      }
    }

    /// <summary>
    /// Converts Value through a TypeConverter and caches the string, while a null value caches
    /// String.Empty. Each missing piece throws InvalidOperationException: the importer, its
    /// attributes provider, the attribute collection, a TypeConverterAttribute with a type name, or
    /// a resolvable converter type.
    /// </summary>
    private void EnsureText()
    {
      if (_Text == null)
      {
        var value = Value;

        if (value != null)
        {
          if (Importer == null)
          {
            throw new InvalidOperationException("Importer not set");
          }

          if (Importer.PropertyAttributesProvider == null)
          {
            throw new InvalidOperationException("Property attributes provider not set");
          }

          AttributeCollection attributes;

          // Asks for the attributes of the value's type, with no owner or property name.
          if (!Importer.PropertyAttributesProvider.TryGetItem(new PropertyIdentifier(null, null, value.GetType()), value, out attributes))
          {
            throw new InvalidOperationException(String.Format("Unable to get attribute collection for '{0}'.", value));
          }

          var converterAttribute = attributes.OfType<TypeConverterAttribute>().FirstOrDefault();

          if ((converterAttribute == null) || String.IsNullOrEmpty(converterAttribute.ConverterTypeName))
          {
            throw new InvalidOperationException(String.Format("Unable to get attribute collection for '{0}'.", value));
          }

          // Type.GetType returns null for a name it cannot resolve, and the next check turns that
          // into an exception.
          var converterType = Type.GetType(converterAttribute.ConverterTypeName);

          if (converterType == null)
          {
            throw new InvalidOperationException("Unable to create type converter type");
          }

          _Text = converterType.CreateInstance<TypeConverter>().ConvertToString(value);
        }
        else
        {
          _Text = String.Empty;
        }
      }
    }

    private Object GetValue()
    {
      // The checks run in order: serialized bytes, then importer, then formatter; the first
      // missing one decides the exception message.
      if ((_WeakValue == null) || !_WeakValue.TryGetTarget(out Object value))
      {
        value = _SerializedValue != null ?

          Importer != null ?

          Importer.ObjectFormatter is var formatter && (formatter != null) ?

          DeserializeValue(_SerializedValue, formatter)

          : throw new InvalidOperationException("Object formatter not set")

          : throw new InvalidOperationException("Importer not set")

          : throw new InvalidOperationException("Serialized value not set");

        // The deserialized object is again only weakly held, so after another collection callers
        // get a fresh instance rather than the same one.
        _WeakValue = new WeakReference(value);
      }

      return value;
    }

    protected override void SetValueFromXml(XmlReader reader)
    {
      switch (reader.Name)
      {
        case VALUE:
          // Only the bytes are restored here; the live object is rebuilt on the first Value read.
          _SerializedValue = reader.ReadElementContentAsBase64();
          break;

        case IMPORTER_NAME:
          ImporterName = reader.ReadElementContentAsString();
          break;

        case RAW_VALUE:
          RawValue = reader.ReadElementContentAsBase64();
          break;

        default:
          base.SetValueFromXml(reader);
          break;
      }
    }

    protected override void WriteXml(XmlWriter writer)
    {
      base.WriteXml(writer);

      writer.AddItem(VALUE, _SerializedValue);
      writer.AddItem(IMPORTER_NAME, ImporterName);
      writer.AddItem(RAW_VALUE, RawValue);
    }

    private static Object DeserializeValue(Byte[] value, IFormatter formatter)
    {
      Object result;

      using (var stream = new TemporaryStreamProvider().GetItem())
      {
        stream.Write(value, 0, value.Length);

        // The stream is rewound after writing so the formatter reads from the first byte.
        stream.Seek(0, SeekOrigin.Begin);

        result = formatter.Deserialize(stream);
      }

      return result;
    }

    private static Byte[] SerializeValue(Object value, IFormatter formatter)
    {
      Byte[] result;

      using (var stream = new TemporaryStreamProvider().GetItem())
      {
        formatter.Serialize(stream, value);

        stream.Seek(0, SeekOrigin.Begin);

        result = stream.ToByteArray();
      }

      return result;
    }
  }
}
