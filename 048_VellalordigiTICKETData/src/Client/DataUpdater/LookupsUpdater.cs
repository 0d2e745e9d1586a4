/*
 * Brings the in-memory lookup groups up to date in three steps: empty groups are filled from the
 * local store, groups that already hold data are checked against the server, and groups still
 * empty afterwards are fetched from the server. The check step asks the server for each type's ids
 * and newest time. It removes local records the server no longer lists and pulls records newer
 * than the local newest one. Every pull merges into the group and saves it locally.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;


namespace Vellalor.digiTICKET.Data.Client.DataUpdater
{
	internal static class LookupsUpdater
	{
		#region Functions

		public static void UpdateLookups(int? userId)
		{
			UpdateLookupsInternal(userId);
		}


		private static IEnumerable<Type> UpdateLookupsInternal(int? userId)
		{
			LoadLocalLookupGroups(userId, GetEmptyLookupGroups());

			var lookupGroupsUpdated = new List<Type>();

			// The connection is checked before each server step, because the server steps throw
			// when not connected and the connection can drop between them.
			if (Network.IsConnected)
			{
				lookupGroupsUpdated.AddRange(VerifyNonEmptyLookupGroups(userId, GetNonEmptyLookupGroups()));
			}

			if (Network.IsConnected)
			{
				// Empty groups are found again here, so only groups the local store could not fill
				// are requested from the server.
				lookupGroupsUpdated.AddRange(LoadServerLookupGroups(userId, GetEmptyLookupGroups()));
			}

			return lookupGroupsUpdated;
		}



		private static IEnumerable<LookupGroup> GetEmptyLookupGroups()
		{
			return (from x in LookupGroups.Default where x.IsEmpty select x).ToArray();
		}



		private static IEnumerable<LookupGroup> GetNonEmptyLookupGroups()
		{
			return (from x in LookupGroups.Default where !x.IsEmpty select x).ToArray();
		}



		private static void LoadLocalLookupGroups(int? userId, IEnumerable<LookupGroup> lookupGroups)
		{
			foreach (var lookupGroup in lookupGroups)
			{
				DebugX.WriteLine("Loading " + lookupGroup.Key.Name);

				// The local store returns at most one saved group for this type; when it returns
				// none, the group stays empty.
				var loadedLookupGroup = (from x in DataAccessLocal.Select<LookupGroup>(userId, lookupGroup) select x).SingleOrDefault();

				if (loadedLookupGroup != null)
				{
					lookupGroup.SetItems(loadedLookupGroup);
				}
			}
		}



		private static IEnumerable<Type> VerifyNonEmptyLookupGroups(int? userId, IEnumerable<LookupGroup> nonEmptyLookupGroups)
		{
			if (!Network.IsConnected)
			{
				throw ExceptionHandler.GetNotConnectedError();
			}

			var lookupGroupsUpdated = new List<Type>();

			if (nonEmptyLookupGroups.Any())
			{
				var objectInfos = Server.Utility.GetObjectInfos(userId, from x in nonEmptyLookupGroups select x.Key.Name);

				// Walks every group but acts only on those the server returned info for, matched
				// by type.
				foreach (var lookupGroup in LookupGroups.Default)
				{

					ObjectInfo objectInfo;

					if (objectInfos.TryGetFirst(x => x.ObjectType == lookupGroup.Key, out objectInfo))
					{
						switch (ResolveLookupGroup(userId, lookupGroup, objectInfo))
						{
							case ResolveLookupGroupResult.None:
							case ResolveLookupGroupResult.Trimmed:
								break;
							case ResolveLookupGroupResult.Updated:
								lookupGroupsUpdated.Add(lookupGroup.Key);
								break;
							default:
								throw new ArgumentOutOfRangeException();
						}
					}
				}
			}

			return lookupGroupsUpdated;
		}



		private enum ResolveLookupGroupResult { None, Trimmed, Updated }
		private static ResolveLookupGroupResult ResolveLookupGroup(int? userId, LookupGroup lookupGroup, ObjectInfo objectInfo)
		{
			ResolveLookupGroupResult result;

			// Local ids that the server no longer lists are removed; a null server id list counts
			// as empty, so every local id is removed.
			if (lookupGroup.Ids.Items.Except((objectInfo.Ids ?? new Utilities.Collections.RangeCollection<int>()).Items).Any())
			{
				DebugX.WriteLine("Triming " + lookupGroup.Key.Name);
				TrimLookupGroup(userId, lookupGroup, objectInfo);
				result = ResolveLookupGroupResult.Trimmed;
			}

			// The one-second margin ignores small clock differences: a local newest time of
			// 10:00:00.4 against a server time of 10:00:01.2 gives no update, because 10:00:01.2
			// is not later than 10:00:01.4.
			if (objectInfo.MostRecent > lookupGroup.MostRecent.AddSeconds(1))
			{
				if (TryUpdateLookupGroup(userId, lookupGroup))
				{
					result = ResolveLookupGroupResult.Updated;
				}
				else
				{
					result = ResolveLookupGroupResult.None;
				}
			}
			else
			{
				result = ResolveLookupGroupResult.None;
			}

			return result;
		}



		private static IEnumerable<Type> LoadServerLookupGroups(int? userId, IEnumerable<LookupGroup> lookupGroups)
		{
			if (!Network.IsConnected)
			{
				throw ExceptionHandler.GetNotConnectedError();
			}

			var lookupGroupsUpdated = new List<Type>();

			foreach (var lookupGroup in lookupGroups)
			{
				if (TryUpdateLookupGroup(userId, lookupGroup))
				{
					lookupGroupsUpdated.Add(lookupGroup.Key);
				}
			}

			return lookupGroupsUpdated;
		}



		private static bool TryUpdateLookupGroup(int? userId, LookupGroup lookupGroup)
		{
			DebugX.WriteLine("Updating " + lookupGroup.Key.Name);

			bool result;

			// A blank instance of the group's type serves as the query template for records
			// changed after the group's newest time.
			var newObjects = Server.SelectNewer(userId, (IDatabaseObject)Utilities.Xml.Serialization.CreateObject(lookupGroup.Key), lookupGroup.MostRecent);

			if (newObjects.Any())
			{
				// Server records are merged into the current items rather than replacing them, and
				// the merged group is then saved locally.
				lookupGroup.SetItems(LookupGroups.MergeObjectCollections(lookupGroup, newObjects.Cast<Vellalor.digiTICKET.Data.DataFramework.IDataFramework>()));
				DataAccessLocal.Save(userId, lookupGroup);

				result = true;
			}
			else
			{
				result = false;
			}

			return result;
		}



		private static void TrimLookupGroup(int? userId, LookupGroup lookupGroup, ObjectInfo objectInfo)
		{
			DebugX.WriteLine("Updating " + lookupGroup.Key.Name);

			lookupGroup.RemoveIds(lookupGroup.Ids.Items.Except(((objectInfo.Ids ?? new Utilities.Collections.RangeCollection<int>()).Items)));
			DataAccessLocal.Save(userId, lookupGroup);
		}
		#endregion
	}
}
