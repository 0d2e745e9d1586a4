/*
 * Reads encrypted *.M2M files from a shared-documents folder into lists of decoded objects with
 * raw data, and reports itself as an importer whose imported data is always kept. Start hands the
 * data folder to ProcessExisting and only then creates a watcher whose Created events go to
 * OnFileCreated. Stop unhooks and disposes that watcher, and a non-null watcher is what marks the
 * importer as running. Folders, formatter and providers are made on first access through their
 * properties and reused after that. TryReadFile decrypts and deserializes one file with the
 * formatter, whose binder limits which types can be made.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization;
using Vellalor.Activity.Common.Activities.Parsing.DecodedObjects;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Cryptography;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing;
using System.Collections;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.MobileToMobile.Controllers
{
	public partial class MobileToMobileImporter : ModuleDataImporter
	{
		private readonly ConcurrentDictionary<String, DateTime> _RecentFileDictionary = new ConcurrentDictionary<String, DateTime>(StringComparer.OrdinalIgnoreCase);
		private readonly TimeSpan                               _Threshhold           = TimeSpan.FromSeconds(2);
		private DirectoryInfo            _DataDirectory;
		private IDecodedObjectProvider   _DecodedObjectProvider;
		private DirectoryInfo            _ExportedDataDirectory;
		private IReadOnlyDictionary<Type, Object> _ImportTypeIcons;
		private IFormatter               _ObjectFormatter;
		private IPropertyAttributesProvider _PropertyAttributesProvider;
		private FileSystemWatcher        _Watcher;

		/// <summary>
		/// Reading this creates the Objects folder on disk on first use, so callers always get a
		/// folder that exists.
		/// </summary>
		private DirectoryInfo DataDirectory
		{
			get
			{
				EnsureDataDirectory();
				return _DataDirectory;
			}
		}

		public override ImportedDataRetention DataRetentionPolicy { get; } = ImportedDataRetention.Always;

		public override IDecodedObjectProvider DecodedObjectProvider
		{
			get
			{
				EnsureDecodedObjectProvider();
				return _DecodedObjectProvider;
			}
		}

		private DirectoryInfo ExportedDataDirectory
		{
			get
			{
				EnsureExportedDataDirectory();
				return _ExportedDataDirectory;
			}
		}

		public override IReadOnlyDictionary<Type, Object> ImportTypeIcons
		{
			get
			{
				EnsureImportTypeIcons();
				return _ImportTypeIcons;
			}
		}

		/// <summary>
		/// Start sets the watcher and Stop clears it, so this flag follows those two calls.
		/// </summary>
		public override Boolean IsRunning => _Watcher != null;

		public override String Name => "MobileToMobile";

		public override IFormatter ObjectFormatter
		{
			get
			{
				EnsureObjectFormatter();
				return _ObjectFormatter;
			}
		}

		public override IPropertyAttributesProvider PropertyAttributesProvider
		{
			get
			{
				EnsurePropertyAttributesProvider();
				return _PropertyAttributesProvider;
			}
		}

		private void EnsureDataDirectory()
		{
			if (_DataDirectory == null)
			{
				// Resolves to the CommonDocuments folder plus MobileToMobile\Objects, a
				// per-machine location, and creates it when it is missing.
				var folder = new DirectoryInfo(
					Path.Combine(
						Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
						"MobileToMobile",
						"Objects"));
				folder.EnsureExists();
				_DataDirectory = folder;
			}
		}

		private void EnsureDecodedObjectProvider()
		{
			if (_DecodedObjectProvider == null)
			{
				_DecodedObjectProvider = new MobileToMobileDecodedObjectProvider();
			}
		}

		private void EnsureExportedDataDirectory()
		{
			if (_ExportedDataDirectory == null)
			{
				// Going through the DataDirectory property means that asking for Exported also
				// creates its parent Objects folder first.
				var folder = DataDirectory.GetDirectory("Exported");
				folder.EnsureExists();
				_ExportedDataDirectory = folder;
			}
		}

		private void EnsureImportTypeIcons()
		{
			if (_ImportTypeIcons == null)
			{
				// Only decoded operators and registered vehicles get an icon; any other type has
				// no key in this map.
				_ImportTypeIcons = new ReadOnlyDictionary<Type, Object>(
					new Dictionary<Type, Object>
					{
						{ typeof(DecodedOperator), Images.Operator },
						{ typeof(DecodedRegisteredVehicle), Images.RegisteredVehicle },
					});
			}
		}

		private void EnsureObjectFormatter()
		{
			if (_ObjectFormatter == null)
			{
				// With this binder, deserializing any type outside DecodedObjectsBinder's set
				// throws a SerializationException instead of making the object.
				_ObjectFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter { Binder = new DecodedObjectsBinder() };
			}
		}

		private void EnsurePropertyAttributesProvider()
		{
			if (_PropertyAttributesProvider == null)
			{
				_PropertyAttributesProvider = new DecodedObjectPropertyAttributesProvider();
			}
		}

		public override void Start()
		{
			// A second Start without a Stop throws here, so two watchers never feed the same
			// handler.
			if (IsRunning)
			{
				throw new InvalidOperationException();
			}

			// Files already in the folder are passed on before watching begins.
			ProcessExisting(DataDirectory);
			_Watcher = CreateFileSystemWatcher(DataDirectory, OnFileCreated);
		}

		public override void Stop()
		{
			// Stopping an importer that is not running does nothing.
			if (IsRunning)
			{
				DestroyFileSystemWatcher(_Watcher, OnFileCreated);
				// Clearing the field is what lets IsRunning report false and a later Start
				// succeed.
				_Watcher = null;
			}
		}

		private static FileSystemWatcher CreateFileSystemWatcher([NotNull] DirectoryInfo folder, [NotNull] FileSystemEventHandler createdEventHandler)
		{
			if (folder == null)
			{
				throw new ArgumentNullException(nameof(folder));
			}
			if (createdEventHandler == null)
			{
				throw new ArgumentNullException(nameof(createdEventHandler));
			}

			folder.EnsureExists();

			// Only *.M2M names directly in this folder are watched. With only FileName in the
			// notify filter, the watcher reports names appearing, going or changing, not writes to
			// file contents.
			var result = new FileSystemWatcher
			{
				Path                  = folder.FullName,
				Filter                = "*.M2M",
				IncludeSubdirectories = false,
				NotifyFilter          = NotifyFilters.FileName,
				EnableRaisingEvents   = true,
			};

			// Since FileName is set just above, this test holds and the handler is attached.
			// DestroyFileSystemWatcher runs the same test, so detaching matches attaching.
			if ((result.NotifyFilter & NotifyFilters.FileName) == NotifyFilters.FileName)
			{
				result.Created += createdEventHandler;
			}

			return result;
		}

		private static void DestroyFileSystemWatcher(
			[NotNull] FileSystemWatcher watcher,
			[NotNull] FileSystemEventHandler createdEventHandler)
		{
			if (watcher == null)
			{
				throw new ArgumentNullException(nameof(watcher));
			}
			if (createdEventHandler == null)
			{
				throw new ArgumentNullException(nameof(createdEventHandler));
			}

			if ((watcher.NotifyFilter & NotifyFilters.FileName) == NotifyFilters.FileName)
			{
				watcher.Created -= createdEventHandler;
			}
			watcher.Dispose();
		}

		private static Boolean TryReadFile(
			FileInfo file,
			IFormatter formatter,
			out IList<DecodedObjectWithRawData> result)
		{
			// If any check below fails, result stays null and the method returns false. That
			// happens for a missing or empty file, when no transform is found, or when TryOpen
			// cannot open the file within the two-second span it is given.
			result = null;
			if (file != null
				&& formatter != null)
			{
				if (file.Exists
					&& file.Length > 0
					&& VellalorCryptoTransformProvider.TryGetTransform(System.Security.Cryptography.CryptoStreamMode.Read, "<decryption-key-1>", "<decryption-key-2>", out var cryptoTransform)
					&& file.TryOpen(FileMode.Open, FileAccess.ReadWrite, TimeSpan.FromSeconds(2), out var fileStream))
				{
					// The two using blocks release the crypto stream and the file handle even when
					// Deserialize throws; such exceptions are not caught here and reach the
					// caller.
					using (fileStream)
					using (var cryptoStream = new System.Security.Cryptography.CryptoStream(fileStream, cryptoTransform, System.Security.Cryptography.CryptoStreamMode.Read))
					{
						var stuff = formatter.Deserialize(cryptoStream);
						// Only a List<DecodedObjectWithRawData> is kept as it is. An array or any
						// other enumerable becomes null here, so the method returns false. A
						// single object is wrapped in a one-item list.
						if (stuff is IEnumerable)
						{
							result = stuff as List<DecodedObjectWithRawData>;
						}
						else
						{
							result = new List<DecodedObjectWithRawData>
							{
								(stuff as DecodedObjectWithRawData),
							};
						}
					}
				}
			}
			return result != null;
		}

		/// <summary>
		/// Lets the formatter make only the types an *.M2M file holds: one decoded object with its raw data
		/// or a list of them, the decoded operators and vehicles with their parts, and the values these hold
		/// (an empty decoded object is written under its declared interface).
		/// </summary>
		internal sealed class DecodedObjectsBinder : SerializationBinder
		{
			private static readonly HashSet<Type> _AllowedTypes = new HashSet<Type>
			{
				typeof(List<DecodedObjectWithRawData>), typeof(DecodedObjectWithRawData[]), typeof(DecodedObjectWithRawData), typeof(IDecodedObject),
				typeof(DecodedOperator), typeof(DecodedPerson), typeof(DecodedRegisteredVehicle), typeof(DecodedVehicle), typeof(DecodedVin),
				typeof(DecodedName), typeof(DecodedAddress), typeof(DecodedHeight), typeof(DecodedWeight), typeof(DecodedJurisdictionCodes),
				typeof(State), typeof(IdType), typeof(EyeColor), typeof(Gender), typeof(HairColor), typeof(DateTime),
			};

			public override Type BindToType(String assemblyName, String typeName)
			{
				// Passing false makes an unknown name give null rather than throw, so it falls
				// into the rejection below.
				var result = Type.GetType(typeName + ", " + assemblyName, false);
				// Nullable types are judged by what they wrap. For example, Nullable<DateTime>
				// unwraps to DateTime, which is in the set, and the nullable type itself is
				// returned. A non-nullable type is checked as it is.
				var valueType = result == null ? null : Nullable.GetUnderlyingType(result) ?? result;
				// Any primitive such as Int32 or Boolean passes without being listed; anything
				// else must be in the set.
				if (valueType == null || !(valueType.IsPrimitive || _AllowedTypes.Contains(valueType)))
				{
					throw new SerializationException(String.Format("Type {0} is not read from a mobile-to-mobile file", typeName));
				}
				return result;
			}
		}
	}
}
