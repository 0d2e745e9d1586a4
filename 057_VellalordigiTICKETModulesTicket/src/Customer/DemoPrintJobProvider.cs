/*
 * Builds the print job for an incident by choosing a layout from the court type of its first
 * ticket, and falls back to a pedestrian-stop layout when that ticket has no ordinance. Each
 * builder starts a fresh page, adds named sections to it and wraps it in a one-page job. The
 * district and OV builders add a second section only when the caller's additional data asks for
 * full paper. No state is kept between calls, since every page comes new from NewPage or
 * GetFrontPage.
 */
using System;
using System.Drawing;
using System.Native;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Printing;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer
{
  /// <summary>
  /// The provider is only offered for the ZaldaNia customer.
  /// </summary>
  [IsValidForCustomers("ZaldaNia")]
  public class DemoPrintJobProvider : TicketPrintJobProvider
  {
    private const float MAIN_PAGE_MARGIN = 100;
    private const float MAIN_PAGE_MARGIN_TOP = 20;
    private const float INNER_PAGE_MARGIN = 5;

    public override IPrintJob<Incident> GetPrintJob(PrintContext<Incident> value)
    {
      var result = new PrintJob<Incident>();

      // Only the first ticket decides the layout. An empty Tickets list throws before any page is
      // built, and a null ordinance maps to the pedestrian-stop case rather than to a court type
      // key.
      var cType = value.DataObject.Tickets[0].Ordinance == null ? "PEDESTRIANSTOP" : value.DataObject.Tickets[0].Ordinance.CourtType.Key;
      switch(cType)
      {
        case "DISTRICT":
          result = GetDistrictPrintJob( value );
          break;
        case "MUNICIPAL":
          result = GetOVPrintJob( value );
          break;
        case "PEDESTRIANSTOP":
          result = GetPedestrianStopPrintJob(value);
          break;
        // A court type other than the three handled here has no layout, so the call throws instead
        // of returning an empty job.
        default:
          throw new NotSupportedException();
      }

      return result;
    }

      /// <summary>
      /// Each read returns a new page, so pages built from it never share margins or sections.
      /// </summary>
      protected static IPage NewPage
      {
          get
          {
              return new Page
              {
                  Layout = LayoutType.Vertical,
                  HorizontalAlignment = StringAlignment.Center,
                  VerticalAlignment = StringAlignment.Near
              };
          }
      }

      private static PrintJob<Incident> GetDistrictPrintJob(PrintContext<Incident> value)
    {
      var result = new PrintJob<Incident>();
      var front = NewPage;
      
      // Tablet mode travels with the job as the string parameter "True" and is not expressed
      // through the page layout.
      if(SystemMetrics.SupportsTabletMode)
          result.Parameters.Add(new System.Collections.Generic.KeyValuePair<string, string>("TabletMode", "True"));
      
        front.Add(new Section("STANDARD"));
        // AdditionalData is optional, and when it is not a string dictionary only the standard
        // section is printed. When it is one, the PreviousPaperSettings key must exist or the
        // indexer throws KeyNotFoundException. The match is a case-insensitive substring test, so
        // "FullPage" and "full" both add the back section.
        var settings = value.AdditionalData as System.Collections.Generic.Dictionary<string, string>;
        if(settings != null && settings["PreviousPaperSettings"].Contains("Full", StringComparison.CurrentCultureIgnoreCase))
            front.Add(new Section("Back"));  
      result.Add( front );
      return result;
    }

    private static PrintJob<Incident> GetOVPrintJob(PrintContext<Incident> value)
    {
        var result = new PrintJob<Incident>();
        var front = NewPage;
        // Only one side differs: MAIN_PAGE_MARGIN_TOP (20) goes in the second position and
        // MAIN_PAGE_MARGIN (100) fills the other three.
        front.Margin = new Utilities.Drawing.PaddingF( MAIN_PAGE_MARGIN, MAIN_PAGE_MARGIN_TOP, MAIN_PAGE_MARGIN, MAIN_PAGE_MARGIN );
        front.Add(new Section("OVFront"));
        var settings = value.AdditionalData as System.Collections.Generic.Dictionary<string, string>;
        if(settings != null && settings["PreviousPaperSettings"].Contains("Full", StringComparison.CurrentCultureIgnoreCase))
            front.Add(new Section("OVBack"));
        result.Add( front );
        return result;
    }

    private static PrintJob<Incident> GetPedestrianStopPrintJob(PrintContext<Incident> value)
    {
      var result = new PrintJob<Incident>();
        result.Add( GetFrontPage( "PedestrianStop" ) );
        return result;
    }

      /// <summary>
      /// Builds a page with zero margins that holds one centred column containing a single section
      /// named by settingName. Both the column and the section use UniformFill scaling, and the
      /// section is aligned Far within the column.
      /// </summary>
      private static IPage GetFrontPage( string settingName )
      {
          var result = new Page
          {
              Margin = new Utilities.Drawing.PaddingF( 0, 0, 0, 0 )
          };

          var centerColumn = new SectionCollection()
          {
              HorizontalAlignment = StringAlignment.Center,
              VerticalAlignment = StringAlignment.Near,
              ScaleMode = ScaleMode.UniformFill
          }; result.Add( centerColumn );

          var firstCenter = new Section( settingName )
          {
              HorizontalAlignment = StringAlignment.Far,
              ScaleMode = ScaleMode.UniformFill
          }; centerColumn.Add( firstCenter );

          return result;
      }
  }
}
