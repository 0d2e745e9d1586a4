/*
 * A string-keyed dictionary of repository items, with Clone returning another IRepository.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.Activity.Repositories
{
  public interface IRepository : IDictionary<String, RepositoryItem>
  {
    IRepository Clone();
  }
}
