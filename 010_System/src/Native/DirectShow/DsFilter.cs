/*
 * Wraps a DirectShow IBaseFilter and exposes its pins, graph membership and name as managed
 * properties, building pin lists on demand. Each pin property re-enumerates the filter through
 * EnumPins and wraps every IPin in a new DsPin. As a result, Input, Output, Count and the indexers
 * show the live pin set, but each access costs a full enumeration. Connect pairs pins across two
 * filters by trying candidates in order and stopping at the first success. RemoveFiltersChain
 * delegates to DsPin for every pin. FilterGraph adds the filter to a graph or removes it from the
 * graph it is in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using System.Native;
using ComTypes = System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Native.DirectShow
{
   [ComVisible(false)]
   public class DsFilter : DsObject<IBaseFilter>
   {
      #region Methods

      protected DsFilter()
      {

      }

      public DsFilter(IBaseFilter filter)
         : base(filter)
      {

      }

      public DsFilter(Guid filter)
         : base(filter)
      {

      }

      /// <summary>
      /// Binds the moniker string through DsMoniker to an IBaseFilter and stores it as the wrapped
      /// filter, instead of passing anything to a base constructor.
      /// </summary>
      public DsFilter(string moniker)
      {
         DsMoniker DsMoniker = new DsMoniker(moniker);

         MPUnknown = (IBaseFilter)DsMoniker.Bind(typeof(IBaseFilter));
      }

      /// <summary>
      /// Tries the other filter's input pins first, then its output pins, each through
      /// Connect(DsPin). The LINQ chain is lazy, so the break stops further attempts, and output
      /// pins are never tried once an input pin connects. Returns E_POINTER for a null or unbound
      /// filter and VFW_E_CANNOT_CONNECT when no pair connects.
      /// </summary>
      public HRESULT Connect(DsFilter filter)
      {
         HRESULT result = HRESULT.E_POINTER;

         if((filter != null) && (filter.MPUnknown != null))
         {
            result = HRESULT.VFW_E_CANNOT_CONNECT;

            foreach(HRESULT res in filter.Input.Select<DsPin, HRESULT>(Connect).Where(x => x.Succeeded).Concat(
                                   filter.Output.Select<DsPin, HRESULT>(Connect).Where(x => x.Succeeded)))
            {
               result = res;
               break;
            }
         }

         return result;
      }

      /// <summary>
      /// Pairs the given pin with a pin of this filter: an output pin is offered this filter's
      /// inputs, and any other direction is offered its outputs. Already connected pins are
      /// skipped, and attempts stop at the first success.
      /// </summary>
      public HRESULT Connect(DsPin pin)
      {
         HRESULT result = HRESULT.E_POINTER;

         if((pin != null) && pin.HasValue)
         {
            result = HRESULT.VFW_E_CANNOT_CONNECT;

            List<DsPin> pins = pin.Direction == PIN_DIRECTION.Output ? Input : Output;

            foreach(HRESULT res in pins.Where(x => !x.IsConnected).Select(x => x.Connect(pin)).Where(x => x.Succeeded))
            {
               result = res;
               break;
            }
         }

         return result;
      }

      public DsPin GetPin(PIN_DIRECTION direction)
      {
         return GetPin(direction, 0);
      }
      /// <summary>
      /// An index outside the list returns null instead of throwing. For example, index 2 on a
      /// filter with two input pins yields null, unlike this[int].
      /// </summary>
      public DsPin GetPin(PIN_DIRECTION direction, int index)
      {
         List<DsPin> pins = null;

         switch(direction)
         {
            case PIN_DIRECTION.Input:
               pins = Input;
               break;

            case PIN_DIRECTION.Output:
               pins = Output;
               break;

            default:
               Debug.Assert(false);
               break;
         }

         // Pins is still null here only when the direction is neither Input nor Output.
         Assert(pins);

         return (index < 0) || (pins.Count <= index) ? null : pins[index];
      }

      public DsPin GetPin(string name)
      {
         return Pins.FirstOrDefault(x => x.Name == name);
      }
      public DsPin GetPin(Guid category)
      {
         return Pins.FirstOrDefault(x => x.Category == category);
      }

      /// <summary>
      /// Clears the output side before the input side and prefers the pin returned by the output
      /// pass.
      /// </summary>
      public DsPin RemoveFiltersChain()
      {
         DsPin output = RemoveFiltersChain(PIN_DIRECTION.Output);
         DsPin input = RemoveFiltersChain(PIN_DIRECTION.Input);

         return output ?? input;
      }
      /// <summary>
      /// Calls RemoveFiltersChain on every pin in the chosen direction with no early exit, and
      /// returns the first non-null pin any of them reports.
      /// </summary>
      public DsPin RemoveFiltersChain(PIN_DIRECTION direction)
      {
         List<DsPin> list = direction == PIN_DIRECTION.Input ? Input : Output;
         DsPin result = null;
         DsPin pin;

         foreach(DsPin value in list)
         {
            pin = value.RemoveFiltersChain();

            if((pin != null) && (result == null))
            {
               result = pin;
            }
         }

         return result;
      }

      public HRESULT ShowProperties()
      {
         return ShowProperties(IntPtr.Zero);
      }
      public HRESULT ShowProperties(IntPtr hwnd)
      {
         return HRESULT.E_FAIL;
      }

      /// <summary>
      /// Follows Name, so an unbound filter prints as an empty string.
      /// </summary>
      public override string ToString()
      {
         return Name;
      }

      #endregion

      #region Properties

      public int Count => Pins.Count;

      public IGraphBuilder FilterGraph
      {
         // Null when no filter is wrapped, when QueryFilterInfo fails, or when the filter belongs
         // to no graph.
         get
         {
            IGraphBuilder result = null;

            if(MPUnknown != null)
            {
               FILTER_INFO info;

               if(MPUnknown.QueryFilterInfo(out info) >= 0)
               {
                  if(info.pGraph != null)
                  {
                     result = (IGraphBuilder)info.pGraph;

                     Marshal.ReleaseComObject(info.pGraph);
                  }
               }
            }

            return result;
         }
         // Assigning null removes the filter from whatever graph it is in. Assigning a graph adds
         // the filter under its current Name and asserts success, without first leaving any
         // earlier graph.
         set
         {
            if(MPUnknown != null)
            {
               if(value == null)
               {
                  FILTER_INFO info;

                  if(MPUnknown.QueryFilterInfo(out info) >= 0)
                  {
                     if(info.pGraph != null)
                     {
                        IGraphBuilder graph = (IGraphBuilder)info.pGraph;

                        graph.RemoveFilter(MPUnknown);

                        Marshal.ReleaseComObject(info.pGraph);
                     }
                  }
               }
               else
               {
                  Assert(value.AddFilter(MPUnknown, Name) >= 0);
               }
            }
         }
      }

      public bool HaveProperties => IsSupported(typeof(ISpecifyPropertyPages));

      /// <summary>
      /// Input and Output build a new list from a fresh pin enumeration on each access. InputPin
      /// and OutputPin return null when that list is empty.
      /// </summary>
      public List<DsPin> Input => Pins.Where(x => x.Direction == PIN_DIRECTION.Input).ToList();
      public DsPin InputPin => Input.FirstOrDefault();

      public string Name
      {
         // Empty string when no filter is wrapped or QueryFilterInfo fails. The graph reference
         // the query fills in is released because only the name is read.
         get
         {
            if(MPUnknown != null)
            {
               FILTER_INFO info;

               if(MPUnknown.QueryFilterInfo(out info) >= 0)
               {
                  if(info.pGraph != null)
                  {
                     Marshal.ReleaseComObject(info.pGraph);
                  }

                  return info.achName;
               }
            }

            return string.Empty;
         }
      }

      public List<DsPin> Output => Pins.Where(x => x.Direction == PIN_DIRECTION.Output).ToList();
      public DsPin OutputPin => Output.FirstOrDefault();

      public List<DsPin> Pins
      {
         // Pulls one pin per Next call until Next returns anything other than S_OK, reusing a
         // one-element array and wrapping each non-null IPin in a new DsPin. An unbound filter or
         // a failed EnumPins gives an empty list.
         get
         {
            List<DsPin> result = new List<DsPin>();

            if(MPUnknown != null)
            {
               IPin[] array = new IPin[1];
               IEnumPins pins;

               if(MPUnknown.EnumPins(out pins) >= 0)
               {
                  while(pins.Next(1, array, IntPtr.Zero) == (int)HRESULT.S_OK)
                  {
                     if(array[0] != null)
                     {
                        result.Add(new DsPin(array[0]));
                     }
                  }
               }
            }

            return result;
         }
      }

      /// <summary>
      /// Unlike GetPin, an out-of-range index throws from the list indexer; the string indexer
      /// behaves like GetPin(string).
      /// </summary>
      public DsPin this[int index] => Pins[index];
      public DsPin this[string name] => Pins.FirstOrDefault(x => x.Name == name);

      #endregion
   }
}
