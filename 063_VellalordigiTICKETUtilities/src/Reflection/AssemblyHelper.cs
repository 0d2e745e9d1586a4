using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

using Vellalor.digiTICKET.Utilities.Comparers;

namespace Vellalor.digiTICKET.Utilities.Reflection {
    /// <summary>
    /// Finds this product's assemblies by file name and caches them, together with their exported
    /// types, on first use.
    /// </summary>
    public static class AssemblyHelper {
        static Assembly[] _VellalorAssemblies;
        public static Assembly[] VellalorAssemblies {
            get {
                // Double-checked lock: only one thread scans the directory and loads files, and
                // later reads take no lock.
                if( _VellalorAssemblies == null ) {
                    lock( _AssembliesLock ) {
                        if( _VellalorAssemblies == null ) {
                            _VellalorAssemblies = GetVellalorAssemblies();
                        }
                    }
                }
                return _VellalorAssemblies;
            }
        }

        static ReadOnlyDictionary<Assembly, Type[]> _ExportedVellalorAssemblyTypes;
        public static IReadOnlyDictionary<Assembly, Type[]> ExportedVellalorAssemblyTypes {
            get {
                // Shares a lock with VellalorAssemblies; reentrancy is fine because Monitor locks
                // can be re-entered by the same thread.
                if( _ExportedVellalorAssemblyTypes == null ) {
                    lock( _AssembliesLock ) {
                        if( _ExportedVellalorAssemblyTypes == null ) {
                            _ExportedVellalorAssemblyTypes = GetExportedVellalorAssemblyTypes();
                        }
                    }
                }
                return _ExportedVellalorAssemblyTypes;
            }
        }

        /// <summary>
        /// Matches names starting with Vellalor or digiTICKET and ending in .dll or .exe, in any
        /// folder; dotted segments ending in Configuration or vshost are rejected, so
        /// "Vellalor.Foo.dll" matches and "Vellalor.Configuration.dll" does not.
        /// </summary>
        static readonly Regex _AssemblyFileNameMatch = new Regex(@"^(.+(\\|/))?(Vellalor|digiTICKET)(\.\w+(?<!\.(Configuration|vshost)))*\.(dll|exe)$", RegexOptions.Compiled | RegexOptions.IgnoreCase );
        static bool IsVellalorAssembly( FileInfo file ) {
            return IsVellalorAssembly( file.Name );
        }
        static bool IsVellalorAssembly( string fileName ) {
            return _AssemblyFileNameMatch.IsMatch( fileName );
        }

        static Assembly[] GetLoadedVellalorAssemblies() {
            return AppDomain.CurrentDomain.GetAssemblies().Where( x => !x.IsDynamic && IsVellalorAssembly( x ) ).ToArray();
        }

        static bool IsVellalorAssembly( Assembly assembly ) {
            return IsVellalorAssembly( GetFile( assembly ) );
        }

        static object _AssembliesLock = new object();

        internal static FileInfo[] GetAssemblyFiles() {
            // Searches every subfolder below the executing assembly, so add-ons in nested folders
            // are picked up too.
            return GetAssemblyDirectory().GetFiles( "*.dll", SearchOption.AllDirectories );
        }
        static DirectoryInfo GetAssemblyDirectory() {
            return GetFile( Assembly.GetExecutingAssembly() ).Directory;
        }

        /// <summary>
        /// Starts from what is already loaded and only loads files not yet represented, so no
        /// assembly is loaded twice from the same path.
        /// </summary>
        static Assembly[] GetVellalorAssemblies() {
            var r = GetLoadedVellalorAssemblies().ToList();
            var assemblyFiles = r.Select( x => GetFile( x ) ).ToArray();
            // FileInfoComparer decides file identity; files are matched by name alone, not by
            // content.
            foreach( var file in GetAssemblyFiles().Except( assemblyFiles, FileInfoComparer.Default ).Where( x => IsVellalorAssembly( x ) && IsManaged( x.FullName ) ) ) {
                // Unmanaged files are skipped; LoadFrom may still throw for a bad file, and the
                // exception stops the whole scan.
                var assembly = Assembly.LoadFrom( file.FullName );
                if( IsApplicable( assembly ) ) {
                    r.Add( assembly );
                }
            }
            return r.ToArray();
        }

        /// <summary>
        /// Assemblies without the attribute always count; with it, the attribute decides.
        /// </summary>
        static Boolean IsApplicable( Assembly assembly ) {
            AssemblyDeviceSpecificAttribute assemblyIsApplicable = (AssemblyDeviceSpecificAttribute)assembly.GetCustomAttributes( typeof( AssemblyDeviceSpecificAttribute ), false ).FirstOrDefault();
            return assemblyIsApplicable == null || assemblyIsApplicable.IsApplicable;
        }

        static ReadOnlyDictionary<Assembly, Type[]> GetExportedVellalorAssemblyTypes() {
            var r = new Dictionary<Assembly, Type[]>();
            // Wraps the same dictionary, so entries added below still appear through the read-only
            // view.
            var ro = new ReadOnlyDictionary<Assembly, Type[]>( r );

            try {
                var data = 0;
                var sw2 = new Stopwatch();
                var swAll = new Stopwatch();
                swAll.Start();
                // Timings are written to the debug output per assembly and in total; the sum
                // counts all exported types.
                foreach( var x in VellalorAssemblies ) {
                    sw2.Start();
                    var s = x.GetExportedTypes();
                    sw2.Stop();
                    DebugX.WriteLine( string.Format( "{0} - x{1} {2}ms", x, s.Length, sw2.ElapsedMilliseconds ) );
                    sw2.Reset();
                    data += s.Length;
                    // A duplicate assembly would throw here.
                    r.Add( x, s );
                }
                swAll.Stop();
                DebugX.WriteLine( string.Format( "GetExportedVellalorAssemblyTypes() x{0} - {1}ms", data, swAll.ElapsedMilliseconds ) );
                
            } catch( Exception ex ) {

                DebugX.WriteLine( ex.Message );
                // Logged and rethrown so the cache stays null and the next read tries again.
                throw;
            }

            return ro;
        }

        /// <summary>
        /// Reads the PE headers to decide whether a file holds managed code; false for anything too
        /// short or not in PE form.
        /// </summary>
        public static bool IsManaged( string fileName ) {
            using( var r = new BinaryReader( new FileStream( fileName, FileMode.Open, FileAccess.Read ) ) ) {
                // http://msdn2.microsoft.com/en-us/magazine/cc301808.aspx

                if( r.BaseStream.Length < 64 ) {
                    return false;
                }

                // PE Header starts @ 0x3C (60). Its a 4 byte header.
                r.BaseStream.Position = 0x3C;
                uint peHeader = r.ReadUInt32();
                if( peHeader == 0 ) {
                    // A zero offset falls back to 0x80 rather than being rejected.
                    peHeader = 0x80;
                }

                // Ensure there is at least enough room for the following structures:
                //     24 byte PE Signature & Header
                //     28 byte Standard Fields         (24 bytes for PE32+)
                //     68 byte NT Fields               (88 bytes for PE32+)
                // >= 128 byte Data Dictionary Table
                if( peHeader > r.BaseStream.Length - 256 ) {
                    return false;
                }
                // Check the PE signature.  Should equal 'PE\0\0'.
                r.BaseStream.Position = peHeader;
                uint peHeaderSignature = r.ReadUInt32();
                // 0x00004550 read little-endian is the bytes "PE\0\0".
                if( peHeaderSignature != 0x00004550 ) {
                    return false;
                }

                // skip over the PEHeader fields
                r.BaseStream.Position += 20;

                const ushort PE32 = 0x10b;
                const ushort PE32Plus = 0x20b;

                // Read PE magic number from Standard Fields to determine format.
                var peFormat = r.ReadUInt16();
                if( peFormat != PE32 && peFormat != PE32Plus ) { return false; }

                // Read the 15th Data Dictionary RVA field which contains the CLI header RVA.
                // When this is zero, it means the file is not a CLR file.
                UInt16 dataDictionaryStart = (UInt16)( peHeader + ( peFormat == PE32 ? 232 : 248 ) );
                r.BaseStream.Position = dataDictionaryStart;
                uint cliHeaderRva = r.ReadUInt32();
                if( cliHeaderRva == 0 ) { return false; }

                return true;
            }
        }

        static FileInfo GetFile( Assembly assembly ) {
            if( assembly == null ) {
                throw new ArgumentNullException( "assembly" );
            }
            // CodeBase is a file URI; LocalPath turns it into a path a FileInfo can use.
            return new FileInfo( new Uri( assembly.GetName().CodeBase ).LocalPath );
        }
    }
}
