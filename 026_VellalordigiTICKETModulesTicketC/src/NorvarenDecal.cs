/*
 * Holds the owner and vehicle details of a decal, filled only from XML. Writing it to XML is not
 * supported. Each known child element sets one read-only property and normalises its text along
 * the way, for example by upper-casing or trimming, or by looking up a vehicle colour or body
 * style parameter. Empty elements are skipped and unreadable values are ignored, but an element
 * name that isn't recognised stops the read with an exception.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities.Xml;
using System;
using System.Xml;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer
{
  public sealed class NorvarenDecal : IXmlConvertible
  {
    /// <summary>
    /// This category name and the next one are the ParameterCache categories used to resolve the
    /// colour and body style text.
    /// </summary>
    private const string PARAMETER_CATEGORY_VEHICLE_COLORS = "VehicleColors";
    private const string PARAMETER_CATEGORY_VEHICLE_STYLES = "VehicleStyles";
    private string bannerId;
    private IParameter bodyStyle;
    private string firstName;
    private string lastName;
    private string licensePlateNumber;
    private State? licState;
    private string stickerNumber;
    private IParameter vehicleColor;
    private string vehicleMake;
    private string vehicleModel;
    private int vehicleYear;
    /// <summary>
    /// Takes the first character of the sticker number, so "B1234" gives "B". A null or empty
    /// sticker number gives null.
    /// </summary>
    public string AssignedLot
    {
      get
      {
        return !String.IsNullOrEmpty(this.StickerNumber) ? this.StickerNumber.Substring(0, 1) : null;
      }
    }
    public string BannerId
    {
      get { return this.bannerId; }
      private set { this.bannerId = value; }
    }
    public IParameter BodyStyle
    {
      get { return this.bodyStyle; }
      private set { this.bodyStyle = value; }
    }
    public string FirstName
    {
      get { return this.firstName; }
      private set { this.firstName = value; }
    }
    public string LastName
    {
      get { return this.lastName; }
      private set { this.lastName = value; }
    }
    public string LicensePlateNumber
    {
      get { return this.licensePlateNumber; }
      private set { this.licensePlateNumber = value; }
    }
    public State? LicState
    {
      get { return this.licState; }
      private set { this.licState = value; }
    }
    [LocalIndex]
    public string StickerNumber
    {
      get { return this.stickerNumber; }
      private set { this.stickerNumber = value; }
    }
    public IParameter VehicleColor
    {
      get { return this.vehicleColor; }
      private set { this.vehicleColor = value; }
    }
    public string VehicleMake
    {
      get { return this.vehicleMake; }
      private set { this.vehicleMake = value; }
    }
    public string VehicleModel
    {
      get { return this.vehicleModel; }
      private set { this.vehicleModel = value; }
    }
    public int VehicleYear
    {
      get { return this.vehicleYear; }
      private set { this.vehicleYear = value; }
    }
    /// <summary>
    /// Leaves every field at its default until ReadXml fills it, so VehicleYear is 0 and the rest
    /// are null.
    /// </summary>
    public NorvarenDecal()
    {
    }
    /// <summary>
    /// Sets only the sticker number, which is enough for AssignedLot to return a value.
    /// </summary>
    public NorvarenDecal(string stickerNumber)
    {
      this.StickerNumber = stickerNumber;
    }
    void IXmlConvertible.ReadXml(XmlReader reader)
    {
      reader.ReadXml(SetValueFromXml);
    }
    void IXmlConvertible.WriteXml(XmlWriter writer)
    {
      // The decal is read-only with respect to XML, so writing always throws.
      throw new NotSupportedException();
    }
    /// <summary>
    /// Handles one element at a time, chosen by element name. Each case wraps its read in an empty
    /// catch, so content that fails to convert leaves the property unchanged rather than failing
    /// the whole decal.
    /// </summary>
    private void SetValueFromXml(XmlReader reader)
    {
      if (!reader.IsEmptyElement)
      {
        switch (reader.Name)
        {
          case ("BannerId"):
            // The banner ID is stored exactly as read, without trimming or changing case.
            try
            {
              this.BannerId = reader.ReadElementContentAsString();
            }
            catch
            {
            }
            break;
          case ("BodyStyle"):
            try
            {
              // The text is first matched as a parameter code, then as a description. For example,
              // " sedan" becomes "SEDAN" and is tried both ways. If neither lookup matches,
              // BodyStyle keeps its earlier value.
              var value = reader.ReadElementContentAsString().ToUpperInvariant().Trim();
              if (ParameterCache.Default.TryLookup(
                PARAMETER_CATEGORY_VEHICLE_STYLES, value, out var parameter
              ))
              {
                this.BodyStyle = parameter;
              }
              else if (ParameterCache.Default.TryLookupByDescription(
                PARAMETER_CATEGORY_VEHICLE_STYLES, value, out parameter
              ))
              {
                this.BodyStyle = parameter;
              }
            }
            catch
            {
            }
            break;
          case ("FirstName"):
            try
            {
              // First and last names are upper-cased but not trimmed, so surrounding whitespace is
              // kept.
              this.FirstName = reader.ReadElementContentAsString().ToUpperInvariant();
            }
            catch
            {
            }
            break;
          case ("LastName"):
            try
            {
              this.LastName = reader.ReadElementContentAsString().ToUpperInvariant();
            }
            catch
            {
            }
            break;
          case ("LicensePlateNumber"):
            try
            {
              // The plate number is trimmed but its case is kept.
              this.LicensePlateNumber = reader.ReadElementContentAsString().Trim();
            }
            catch
            {
            }
            break;
          case ("LicState"):
            try
            {
              // The text is normalised before conversion, so " tx " is passed to the converter as
              // "TX".
              this.LicState = StateConverter.ConvertOrNull(reader.ReadElementContentAsString().ToUpperInvariant().Trim());
            }
            catch
            {
            }
            break;
          case ("StickerNumber"):
            try
            {
              // The sticker number is stored untrimmed. AssignedLot takes its first character as
              // is, so leading whitespace would become the lot.
              this.StickerNumber = reader.ReadElementContentAsString();
            }
            catch
            {
            }
            break;
          case ("VehicleColor"):
            try
            {
              // Resolved the same way as BodyStyle: first by code, then by description, within the
              // vehicle colour category.
              var value = reader.ReadElementContentAsString().ToUpperInvariant().Trim();
              if (ParameterCache.Default.TryLookup(
                PARAMETER_CATEGORY_VEHICLE_COLORS, value, out var parameter
              ))
              {
                this.VehicleColor = parameter;
              }
              else if (ParameterCache.Default.TryLookupByDescription(
                PARAMETER_CATEGORY_VEHICLE_COLORS, value, out parameter
              ))
              {
                this.VehicleColor = parameter;
              }
            }
            catch
            {
            }
            break;
          case ("VehicleMake"):
            try
            {
              this.VehicleMake = reader.ReadElementContentAsString().ToUpperInvariant().Trim();
            }
            catch
            {
            }
            break;
          case ("VehicleModel"):
            try
            {
              this.VehicleModel = reader.ReadElementContentAsString().ToUpperInvariant().Trim();
            }
            catch
            {
            }
            break;
          case ("VehicleYear"):
            try
            {
              // If the content is not an integer, the read throws, the exception is swallowed, and
              // VehicleYear stays at its earlier value, which is 0 for a new decal.
              this.VehicleYear = reader.ReadElementContentAsInt();
            }
            catch
            {
            }
            break;
          default:
            // Only the listed element names are accepted, and any other name aborts the read.
            throw reader.CreateUnexpectedElementException();
        }
      }
      else
      {
        // An empty element has no content to read, so the reader just moves past it and the
        // matching property is left untouched.
        reader.Read();
      }
    }
  }
}
