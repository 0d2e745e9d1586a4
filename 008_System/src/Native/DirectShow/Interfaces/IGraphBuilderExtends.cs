/*
 * Extension helpers over a DirectShow graph builder: adding filters under fixed names, removing
 * all filters but one, listing filters and finding one by name. Adding and listing turn a nonzero
 * HRESULT into a Win32ExceptionCF. Clearing and finding give no sign of failure.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow.Interfaces
{
    static class IGraphBuilderExtends
    {
        public static void AddVideoCaptureFilter(this IGraphBuilder source, IBaseFilter videoCapture)
        {
            source.EnsureAddFilter(videoCapture, "Video Capture");
        }
        public static void AddImageSinkFilter(this IGraphBuilder source, IBaseFilter imageSinkFilter)
        {
            source.EnsureAddFilter(imageSinkFilter, "Still image filter");
        }
        public static void AddVideoRendererFilter(this IGraphBuilder source, IBaseFilter videoRenderer)
        {
            source.EnsureAddFilter(videoRenderer, "Video Renderer");
        }
        /// <summary>
        /// Each Add helper above comes through here, and any nonzero return, positive success codes
        /// included, throws with that code.
        /// </summary>
        public static void EnsureAddFilter(this IGraphBuilder source, IBaseFilter filter, string name)
        {
            var result = source.AddFilter(filter, name);
            if (result != 0)
                throw new Win32ExceptionCF(result);
        }
        /// <summary>
        /// Removes each filter except the given one, compared by reference. Every exception is
        /// swallowed, so a failure part-way leaves the remaining filters in the graph without
        /// notice.
        /// </summary>
        public static void ClearGraph(this IGraphBuilder graph, IBaseFilter filter)
        {
            try
            {
                using (var filters = new FilterCollection(graph))
                {
                    foreach (var baseFilter in filters)
                    {
                        if (baseFilter != filter)
                        {
                            graph.RemoveFilter(baseFilter);
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
            catch (System.Exception)
            {
            }
            catch
            {
            }
        }
        public static IEnumerable<IBaseFilter> EnumFilters(this IGraphBuilder source)
        {
            var list = new List<IBaseFilter>();

            IEnumFilters enumFilters;
            var result = source.EnumFilters(out enumFilters);
            if (result != 0)
                throw new Win32ExceptionCF(result);

            IBaseFilter baseFilter;
            int fetched;
            // Collects one filter per call until Next returns anything but zero, then releases the
            // enumerator; the filters themselves are returned unreleased.
            while (enumFilters.Next(1, out baseFilter, out fetched) == 0)
            {
                list.Add(baseFilter);
            }
            Marshal.ReleaseComObject(enumFilters);
            
            return list;
        }
        public static IBaseFilter FindFilter(this IGraphBuilder source, string name)
        {
            IBaseFilter filter;
            // The HRESULT is not checked, so the result is whatever the call left in the out
            // parameter.
            source.FindFilterByName(name, out filter);
            return filter;
        }
    }
}
