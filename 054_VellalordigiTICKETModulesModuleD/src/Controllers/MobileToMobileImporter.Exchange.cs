/*
 * Feeds files from a watched folder into decoding and raises their contents as data-received
 * events. New files arrive through OnFileCreated and existing ones through ProcessExisting, and
 * both paths go through ProcessFile. A concurrent dictionary keyed by path holds the time each
 * file was last marked processed. ShouldProcessFile compares those times with _Threshhold to skip
 * repeats and to prune stale entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.MobileToMobile.Controllers
{
	public partial class MobileToMobileImporter
	{
		private void MarkFileAsProcessed([NotNull] FileInfo file)
		{
			if (file is null)
			{
				throw new ArgumentNullException(nameof(file));
			}
			if (!file.Exists)
			{
				throw new ArgumentException("File does not exist", nameof(file));
			}

			file.MoveTo(ExportedDataDirectory, true);
			// AddOrUpdate stores the current time whether the path is new or already recorded; the
			// key is read after the move, so it is the file's new path.
			_RecentFileDictionary.AddOrUpdate(file.FullName, DateTime.Now, (x, y) => DateTime.Now);
		}

		private void OnFileCreated(Object sender, FileSystemEventArgs e)
		{
			System.Threading.Thread.Sleep(100);
			try
			{
				ProcessFile(new FileInfo(e.FullPath));
			}
			catch (Exception)
			{
				// A file that vanished or cannot be read is skipped; the watcher keeps running.
			}
		}

		private void ProcessExisting([NotNull] DirectoryInfo folder)
		{
			if (folder == null)
			{
				throw new ArgumentNullException(nameof(folder));
			}
			if (!folder.Exists)
			{
				throw new ArgumentException("Directory does not exist", nameof(folder));
			}

			folder.GetFiles().ForEach(ProcessFile);
		}

		private void ProcessFile([NotNull] FileInfo file)
		{
			if (file == null)
			{
				throw new ArgumentNullException(nameof(file));
			}
			if (!file.Exists)
			{
				throw new ArgumentException("File does not exist", nameof(file));
			}

			if (ShouldProcessFile(file)
				&& TryReadFile(file, ObjectFormatter, out var captures))
			{
				// Select is lazy, so each capture becomes a RawDataItem only when a consumer of
				// the event enumerates the sequence.
				var data = captures.Select(x => new RawDataItem(x.DecodedObject, x.RawData));
				OnDataReceived(new ItemEventArgs<IEnumerable<RawDataItem>>(data));
			}
		}

		private Boolean ShouldProcessFile([NotNull] FileInfo file)
		{
			var result = true;
			if (_RecentFileDictionary.TryGetValue(file.FullName, out var thresholdDate))
			{
				// A path seen within the threshold is moved to the export directory instead of
				// being read again.
				if (DateTime.Now - thresholdDate < _Threshhold)
				{
					file.MoveTo(ExportedDataDirectory, true);
					result = false;
				}
			}

			// ToArray takes a snapshot of the expired entries, so removing them does not happen
			// while the query is still reading the dictionary.
			foreach (var oldRecord in _RecentFileDictionary.Where(x => DateTime.Now - x.Value >= _Threshhold).ToArray())
			{
				_RecentFileDictionary.TryRemove(oldRecord.Key, out _);
			}

			return result;
		}
	}
}
