/*
 * Holds one process-wide configuration loaded from a stream. Assigning a different stream
 * deserializes it at once into a new Configuration, and assigning null discards it. Defs and
 * Startup throw InvalidOperationException until a non-null stream has been set.
 */
using System;
using System.IO;

using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.Activity.ActivityFlows;

namespace Vellalor.Activity.Configuration
{
  public static class ConfigurationManager
  {
    private static Stream _ConfigurationStream;
    private static Configuration _Configuration;

    public static Stream ConfigurationStream
    {
      get { return _ConfigurationStream; }
      set
      {
        // Assigning the same stream again does nothing, so its contents are not re-read even if
        // they have changed.
        if (_ConfigurationStream != value)
        {
          _ConfigurationStream = value;
          OnConfigurationStreamChanged(value);
        }
      }
    }

    public static ActivityItemCollection<IActivityDef> Defs
    {
      get
      {
        EnsureConfiguration();
        return _Configuration.Defs;
      }
    }

    public static Startup Startup
    {
      get
      {
        EnsureConfiguration();
        return _Configuration.Startup; }
    }

    private static void OnConfigurationStreamChanged(Stream value)
    {
      if (value != null)
      {
        _Configuration = new Configuration();
        Serialization.Deserialize(_Configuration, value, new Type[0]);
      }
      else
        _Configuration = null;
    }

    /// <summary>
    /// Guards both public accessors, so they fail early instead of dereferencing a null
    /// configuration.
    /// </summary>
    private static void EnsureConfiguration()
    {
      if (_Configuration == null)
        throw new InvalidOperationException("Configuration stream not set");
    }
  }
}
