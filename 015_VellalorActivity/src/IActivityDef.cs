/*
 * A named, XML-loadable activity definition that gives a timeout and the repository definition it
 * uses.
 */
using System;

using Vellalor.Activity.Repositories;
using Vellalor.digiTICKET.Utilities.Xml;


namespace Vellalor.Activity
{
  public interface IActivityDef : IActivityKey, IXmlConvertible
  {
    TimeSpan Timeout { get; }
    RepositoryDef Repository { get; }
  }
}
