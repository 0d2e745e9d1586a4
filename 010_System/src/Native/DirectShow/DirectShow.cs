/*
 * Wraps DirectShow COM objects for use from managed code. Two classes tie DsObject to the graph
 * builder and capture graph builder interfaces, each with its own GUID attribute. DsFilePlayback
 * stores a file name through its Open overloads, then either starts the graph or only opens it.
 * Its InitGraph override renders that stored file into the graph.
 */
using System;
using System.Windows.Forms;
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace System.Native.DirectShow
{
  /// <summary>
  /// The Filter Graph Manager
  /// </summary>
  [Guid("e436ebb3-524f-11ce-9f53-0020af0ba770"), ComVisible(false)]
  public class DsGraphBuilder :
    DsObject<IGraphBuilder> 
  { 
    #region Constructors
    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    public DsGraphBuilder() { 
    } 
    #endregion
  }

  [Guid("BF87B6E1-8C27-11d0-B3F0-00AA003761C5"), ComVisible(false)]
  public class DsCaptureGraphBuilder2 :
    DsObject<ICaptureGraphBuilder2> {
    public DsCaptureGraphBuilder2() { 
    }
  }

  [ComVisible(false)]
  public class DsFilePlayback :
    DsFilterGraphBase,
    ISourceFileSupport
  {
    protected string MSFileName = "";
    public string FileName
    {
      get { return this.MSFileName; }
      // Setting the name opens the file and starts playback, and the setter discards the returned
      // HRESULT.
      set { this.Open(value); }
    }

    public HRESULT Open()
    {
      return this.Open(true);
    }
    /// <summary>
    /// Reuses the stored name. Until a name is set it is empty, so this call returns E_POINTER.
    /// </summary>
    public HRESULT Open(bool bStart)
    {
      return this.Open(this.MSFileName, bStart);
    }
    public HRESULT Open(string sFileName)
    {
      return this.Open(sFileName, true);
    }
    public virtual HRESULT Open(string sFileName, bool bStart)
    {
      HRESULT result;
      if (!string.IsNullOrEmpty(sFileName))
      {
        this.MSFileName = sFileName;

        if (bStart)
          result = this.Start();
        else
          result = this.OpenGraph();
      }
      else
      {
        // A null or empty name leaves the stored name unchanged and starts nothing.
        result = HRESULT.E_POINTER;
      }

      return result;
    }

    /// <summary>
    /// Renders whatever MSFileName holds, which is why Open stores the name before it calls Start
    /// or OpenGraph. The method returns the base result, not the result of the render call.
    /// </summary>
    protected override HRESULT InitGraph(IGraphBuilder graphBuilder)
    {
      HRESULT result = base.InitGraph(graphBuilder);

      ((HRESULT)this.GraphBuilder.RenderFile(this.MSFileName, null)).Assert();

      return result;
    }
  }
}
