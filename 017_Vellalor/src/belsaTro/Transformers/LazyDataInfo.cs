using System;
using System.IO;
using Vellalor.belsaTro.Utilities.Xml;
using Vellalor.belsaTro.Utilities.Exceptions;

namespace Vellalor.belsaTro.Transformers {
  /// <summary>
  /// A class representing data of anything. Loads content lazily by static methods.
  /// </summary>
  [XmlAlias("DataInfo")]
  public class LazyDataInfo : DataInfo {
    #region Fields
    /// <summary>
    /// Gets the delegate which gets and returns a stream.
    /// </summary>
    private Func<Stream> _GetStreamDelegate;

    /// <summary>
    /// Gets the delegate which gets and returns array of byte representing data.
    /// </summary>
    private Func<byte[]> _GetContentDelegate;
    #endregion

    #region Properties
    #region Overrides
#pragma warning disable 1591
    public override byte[] Content {
      get {
        // The pending delegate runs on the first read; after that the stored base value is
        // returned.
        EnsureDataLoaded();
        return base.Content;
      }
      set {
        // Clearing both delegates under the lock keeps a later read from replacing the value set
        // here with lazily loaded data.
        lock(SyncRoot) {
          _GetStreamDelegate = null;
          _GetContentDelegate = null;
        }
        // This assignment runs outside the lock, so a concurrent read may load from a delegate
        // just before it is cleared.
        base.Content = value;
      }
    }

    public override Stream Stream {
      get {
        EnsureDataLoaded();
        return base.Stream;
      }
      set {
        // Dropping the delegates makes the assigned stream final, so no later lazy load replaces
        // it.
        lock(SyncRoot) {
          _GetStreamDelegate = null;
          _GetContentDelegate = null;
        }
        base.Stream = value;
      }
    }
#pragma warning restore 1591
    #endregion
    #endregion


    #region Constructors

    /// <summary>
    /// A name is required, and null and empty names are rejected with different exception types.
    /// </summary>
    private LazyDataInfo(String name) {
      if(name == null) {
        throw new ArgumentNullException("name");
      }
      else if(name == string.Empty) {
        throw new ArgumentEmptyException("name");
      }
      Name = name;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="DataInfo"/> class.
    /// </summary>
    /// <param name="name">Name of the data. This may not be null or empty.</param>
    /// <param name="getContentDelegate">The delegate to get content.</param>
    public LazyDataInfo(String name, Func<Byte[]> getContentDelegate) : this(name) {
      if(getContentDelegate == null) {
        throw new ArgumentNullException("getContentDelegate");
      }
      // Nothing is loaded at construction; the delegate is held until Content or Stream is first
      // read.
      _GetContentDelegate = getContentDelegate;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataInfo"/> class.
    /// </summary>
    /// <param name="name">Name of the data. This may not be null or empty.</param>
    /// <param name="getStreamDelegate">The delegate to get stram.</param>
    public LazyDataInfo(String name, Func<Stream> getStreamDelegate) : this(name) {
      if(getStreamDelegate == null) {
        throw new ArgumentNullException("getStreamDelegate");
      }
        
      // The stream delegate is not invoked here; it runs on the first read of Content or Stream.
      _GetStreamDelegate = getStreamDelegate;
    }
    #endregion

    #region Methods
    private void EnsureDataLoaded() {
      // The lock makes the loading delegate run once even when several threads read at the same
      // time.
      lock(SyncRoot) {
        if(_GetStreamDelegate != null) {
          // The delegate runs before it is cleared, so if it throws it stays set and the next read
          // tries again.
          base.Stream = _GetStreamDelegate();
          _GetStreamDelegate = null;
        }
        else if(_GetContentDelegate != null) {
          base.Content = _GetContentDelegate();
          _GetContentDelegate = null;
        }
      }
    }
    #endregion
  }
}
