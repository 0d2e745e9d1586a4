/*
 * Turns a byte array of citation XML into exported archives. Each non-empty Citations element is
 * handled in order. Its offenses are ranked into static fields, and a folder is made under the
 * temp ILEADS folder. NMMAIN, TCMAIN, TCCHRG, VHMAIN and VHSTATUS elements become table objects,
 * which are created and filled through a FoxPro OLE DB connection. The folder is then zipped to
 * the export path, and its TicketIds are recorded. The static paths tie the steps together:
 * CreateParentFolder sets _ILeadsPath before CreateDataSourceFolder derives _FilePath from it, and
 * CreateConnection and the zipping read _FilePath, so that order must hold.
 */
using System;
using Ionic.Zip;
using Vellalor.Activity.Instantiables;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Vellalor.Activity.Exporting.TELLEFEN
{
    /// <summary>
    /// Converts a batch of citation XML into one FoxPro table set and one zipped .tellefen file per
    /// citation, then deletes the temporary folders.
    /// </summary>
    public class TellefenInterface
    {
        private IActivity ExecutingActivity { get; set; }
        /// <summary>
        /// Grows across every citation and every call on this instance; it is never cleared.
        /// </summary>
        public List<int> ExportedTicketIds { get; private set; }

        public const string CONNECTION_STRING = "Provider=VFPOLEDB.1;Data Source=C:\\Temp\\TELLEFEN;Extended Properties = FoxPro 9.0";
        /// <summary>
        /// Path of the current citation's folder, set by CreateDataSourceFolder; being static, it
        /// is shared by all instances.
        /// </summary>
        private static string _FilePath;
        
        /// <summary>
        /// Root temp folder set by CreateParentFolder and deleted as a whole after each call to
        /// InsertDataFromXml.
        /// </summary>
        private static string _ILeadsPath;
        /// <summary>
        /// Points at the most recently constructed instance.
        /// </summary>
        public static TellefenInterface Current;
        /// <summary>
        /// Together with mostSeriousOffenseStatuteId, this is overwritten by GetMostSeriousOffense
        /// for each citation, so it only holds the values of the citation being processed.
        /// </summary>
        public static string mostSeriousOffenseStatuteDesc;
        public static string mostSeriousOffenseStatuteId;
        /// <summary>
        /// Passed unchanged to every insert statement.
        /// </summary>
        public static string vehType;

        public TellefenInterface(IActivity activity)
        {
            Current = this;
            this.ExecutingActivity = activity;
            this.ExportedTicketIds = new List<int>();
        }

        /// <summary>
        /// The Data Source is the current citation's folder, so the tables created through this
        /// connection land there and end up in that citation's archive. The connection is returned
        /// unopened; the caller opens and disposes it.
        /// </summary>
        private OleDbConnection CreateConnection ()
        {
            OleDbConnection conn;
            try
            {
                conn = new OleDbConnection("Provider=VFPOLEDB.1;Data Source=" + _FilePath + ";Extended Properties = FoxPro 9.0");
                this.ExecutingActivity.ParentSequence.LogInfo("Created OleDbConnection");
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Error while creating OleDbConnection", ex);
            }
            return conn;
        }

        /// <summary>
        /// Example: with the name D7_4410_&lt;timestamp&gt;, _FilePath becomes
        /// &lt;temp&gt;\ILEADS\D7_4410_&lt;timestamp&gt;.
        /// </summary>
        private void CreateDataSourceFolder(string path)
        {
            _FilePath = System.IO.Path.Combine(_ILeadsPath, path);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(_FilePath);
            }
            this.ExecutingActivity.ParentSequence.LogDebug("Created DataSource Folder at : " + _FilePath);
        }

        /// <summary>
        /// The archive path is plain concatenation. An exportFilePath of C:\Out\ gives
        /// C:\Out\D7_4410_&lt;timestamp&gt;.tellefen, so the export path needs its trailing
        /// separator.
        /// </summary>
        private void CreateTELLEFENFile(string path, string exportFilePath, string fileName)
        {
            try
            {
                if (!Directory.Exists(exportFilePath))
                {
                    Directory.CreateDirectory(exportFilePath);
                }

                using (ZipFile zip = new ZipFile())
                {
                    zip.AddDirectory(path);
                    zip.Save(exportFilePath + fileName + ".tellefen");
                }
                this.ExecutingActivity.ParentSequence.LogDebug("Created TELLEFEN file. FileName : " + fileName + ".TELLEFEN");
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Error while creating zip file", ex);
            }
        }

        private void CreateParentFolder(string path)
        {
            _ILeadsPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), path);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(_ILeadsPath);
            }
            this.ExecutingActivity.ParentSequence.LogDebug("Created parent folder at  : " + _ILeadsPath);
        }

        /// <summary>
        /// Each table object builds its own CREATE command; any failure is wrapped so the caller
        /// can stop the batch.
        /// </summary>
        private void CreateTable(OleDbConnection connection, ITableBase tableBase)
        {
            try
            {
                OleDbCommand command = tableBase.GetCreateTableCommand(connection);
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Error in CREATE statement", ex);
            }
        }

        /// <summary>
        /// Files go first, then subfolders recursively, then the folder itself, because the
        /// non-recursive Delete requires an empty directory.
        /// </summary>
        private void Empty(System.IO.DirectoryInfo directory)
        {
            try
            {
                foreach (System.IO.FileInfo file in directory.GetFiles()) file.Delete();
                foreach (System.IO.DirectoryInfo subDirectory in directory.GetDirectories()) subDirectory.Delete(true);
                directory.Delete();
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Error while deleting the temporary files and folder", ex);
            }
        }

        /// <summary>
        /// Builds the name as deviceId_citationNumber_yyyyMMddHHmmssfff. The millisecond timestamp
        /// separates repeats of the same citation. A name with characters not allowed in file names
        /// aborts the batch rather than being altered.
        /// </summary>
        private string GetFileName(XElement citation)
        {
            string deviceId = GetDeviceId(citation);
            string ticketNumber = GetCiattionNumber(citation);
            string filename = deviceId + "_" + ticketNumber + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
            if (filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new InvalidOperationException("Invalid characters in file name : " + filename);
            }
            this.ExecutingActivity.ParentSequence.LogInfo("Filename  : " + filename);
            return filename;
        }

        /// <summary>
        /// Ranks a citation's offenses. StatureDesc and StatuteId elements are paired by position
        /// in document order. An id whose first run of digits is 12 wins over one whose digits are
        /// 11; failing both, the first id and first description are used. Example: ids A11B, X12
        /// and Q5 give codes 11, 12 and 5, so X12 and its paired description are chosen.
        /// </summary>
        private void GetMostSeriousOffense(XElement citation)
        {
            try
            {
                List<XElement> statuteDescList = citation.Descendants("StatureDesc").ToList();
                List<XElement> statuteIDList = citation.Descendants("StatuteId").ToList();
                #region Check if statuteIdList and statuteDescList are the same
                // Pairing by position only makes sense when both lists have the same length.
                if (statuteIDList.Count != statuteDescList.Count)
                {
                    throw new InvalidOperationException("StatuteID list and Statute Desc list are not the same lenght");
                }
                #endregion
                #region Create a Dictionary of the statutedesc and statuteId value
                Dictionary<string, string> dictionaryDescId = new Dictionary<string, string>();
                for (int i = 0; i < statuteIDList.Count; i++)
                {
                    // For a duplicate id, the description paired with its first occurrence is
                    // kept.
                    if (!dictionaryDescId.ContainsKey(statuteIDList.ElementAt(i).Value))
                    {
                        dictionaryDescId.Add(statuteIDList.ElementAt(i).Value, statuteDescList.ElementAt(i).Value);
                    }                        
                }
                #endregion
                #region Logic to find out the most serious offense
                Dictionary<string, string> dictionaryIdCode = new Dictionary<string, string>();
                foreach (XElement item in statuteIDList)
                {
                    string statuteId = (string)item;
                    // Takes the first run of digits only, so ids A11B and A11-3 both give 11. An
                    // id with no digits gives an empty string and can never rank first.
                    string statuteCode = System.Text.RegularExpressions.Regex.Match(statuteId, @"\d+").ToString();
                    if (!dictionaryIdCode.ContainsKey(statuteId))
                    {
                        dictionaryIdCode.Add(statuteId, statuteCode);
                    }
                }
                if (dictionaryIdCode.ContainsValue("12"))
                {
                    mostSeriousOffenseStatuteId = dictionaryIdCode.FirstOrDefault(x => x.Value == "12").Key;
                    mostSeriousOffenseStatuteDesc = dictionaryDescId[mostSeriousOffenseStatuteId];
                }
                else if (dictionaryIdCode.ContainsValue("11"))
                {
                    mostSeriousOffenseStatuteId = dictionaryIdCode.FirstOrDefault(x => x.Value == "11").Key;
                    mostSeriousOffenseStatuteDesc = dictionaryDescId[mostSeriousOffenseStatuteId];
                }
                else
                {
                    // With no StatuteId at all, ElementAt(0) throws and the error is reported
                    // through the wrapper below.
                    mostSeriousOffenseStatuteId = statuteIDList.ElementAt(0).Value;
                    mostSeriousOffenseStatuteDesc = statuteDescList.ElementAt(0).Value;
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Error while finding the most serious offense", ex);
            }
        }

        /// <summary>
        /// The whole table list is passed along with the table being inserted, as
        /// ForeignKeyOleDbColumn.GetValue needs, so values can be looked up from the other tables
        /// of the same citation.
        /// </summary>
        private void InsertData(OleDbConnection connection, ITableBase tableBase, IEnumerable<ITableBase> allTables, string vehType)
        {
            try
            {
                OleDbCommand command = tableBase.GetInsertStatement(connection, allTables, vehType);
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Error in INSERT statement", ex);
            }
        }
        /// <summary>
        /// Failures are returned, not thrown, and null means every citation was exported.
        /// exportedTicketIds ends up as the instance's list after the last citation that was
        /// zipped. It stays empty only when the first citation fails, and it also carries IDs from
        /// earlier calls.
        /// </summary>
        public Exception InsertDataFromXml(byte[] xml, string exportFilePath, out List<int> exportedTicketIds)
        {
            Exception result = null;
            exportedTicketIds = new List<int>();
            this.ExecutingActivity.ParentSequence.LogDebug("************************************ Logging  TELLEFEN Interface **************************************.");
            try
            {
                MemoryStream xmlByteArray = new MemoryStream(xml);
                XDocument xdoc = XDocument.Load(xmlByteArray);
                // Every citation folder is created under <temp>\ILEADS.
                CreateParentFolder("ILEADS");

                foreach (XElement singleCase in GetCitationElements(xdoc))
                {
                    // Runs first for each citation and overwrites the static offense fields left
                    // by the previous one.
                    GetMostSeriousOffense(singleCase);
                    #region Get the filename and create a folder named after the file name
                    string fileName = GetFileName(singleCase);
                    CreateDataSourceFolder(fileName);
                    #endregion
                    List<ITableBase> tableBase = new List<ITableBase>();
                    // SingleOrDefault throws if a citation has more than one NMMAIN, which stops
                    // the whole batch.
                    XElement element = singleCase.Descendants("NMMAIN").SingleOrDefault();
                    if (element != null)
                    {
                        tableBase.Add(new NmMain(element));
                    }

                    element = singleCase.Descendants("TCMAIN").SingleOrDefault();
                    if (element != null)
                    {
                        tableBase.Add(new TcMain(element));
                    }

                    // Each TCCHRG becomes its own table object. They are added next to each other,
                    // which the one-CREATE-per-type loop below depends on.
                    foreach (XElement item in singleCase.Descendants("TCCHRG"))
                    {
                        tableBase.Add(new TcChrg(item));
                    }

                    element = singleCase.Descendants("VHMAIN").SingleOrDefault();
                    if (element != null)
                    {
                        tableBase.Add(new VhMain(element));
                    }
                    // FirstOrDefault takes the first VHSTATUS and ignores any others.
                    element = singleCase.Descendants("VHSTATUS").FirstOrDefault();
                    if (element != null)
                    {
                        tableBase.Add(new VhStatus(element));
                    }

                    using (OleDbConnection connection = this.CreateConnection())
                    {
                        connection.Open();
                        Type currentType = null;
                        foreach (var item in tableBase)
                        {
                            // A CREATE is sent only when the type changes from the previous item.
                            // For example, three TcChrg objects in a row give one CREATE followed
                            // by three INSERTs.
                            if (item.GetType() != currentType)
                            {
                                CreateTable(connection, item);
                                currentType = item.GetType();
                                this.ExecutingActivity.ParentSequence.LogDebug(string.Format("Created table : {0}", item.GetType()));
                            }
                            InsertData(connection, item, tableBase, vehType);
                            this.ExecutingActivity.ParentSequence.LogDebug(string.Format("Inserted Values into table : : {0}", item.GetType()));
                        }
                    }
                    // Runs after the using block has closed the connection, then zips the whole
                    // citation folder.
                    CreateTELLEFENFile(_FilePath, exportFilePath, fileName);
                    this.SetExportedTicketIDs(singleCase);
                    // Hands back the instance's list itself, so the caller sees later additions
                    // too.
                    exportedTicketIds = this.ExportedTicketIds;
                }
            }
            catch (Exception ex)
            {
                // The citations after the failing one are skipped, while archives already written
                // stay in the export path.
                result = new InvalidOperationException("Unable to insert data", ex);
            }
            // Runs after success or failure, so temporary folders are always removed; if the
            // parent folder was never made, there is nothing to remove.
            if (Directory.Exists(_ILeadsPath))
            {
                // Deletes the ILEADS folder together with the folders of every citation processed
                // in this call.
                DirectoryInfo downloadedMessageInfo = new DirectoryInfo(_ILeadsPath);
                Empty(downloadedMessageInfo);
            }
            return result;
        }

        /// <summary>
        /// Each TicketId is cast to int. A value that isn't an integer throws, and that error
        /// reaches the caller through InsertDataFromXml's catch. The logged count is cumulative,
        /// not per citation.
        /// </summary>
        private void SetExportedTicketIDs(XElement citation)
        {
            List<XElement> ticketIDs = citation.Descendants("TicketId").ToList();
            if (ticketIDs.Count > 0)
            {
                foreach (var item in ticketIDs)
                {
                    int ticketID = (int)item;
                    this.ExportedTicketIds.Add(ticketID);
                }
            }
            this.ExecutingActivity.ParentSequence.LogInfo(string.Format("Ticket ID exported count : {0}", this.ExportedTicketIds.Count));
        }

        /// <summary>
        /// Returns the text before the first '.' of the first CitationNumber, or an empty string
        /// when there is no such element or no '.'. For example, 4410.0 gives 4410, while 4410
        /// gives an empty string.
        /// </summary>
        private static string GetCiattionNumber(XElement citation)
        {
            string result = string.Empty;
            List<XElement> ticketNumber = citation.Descendants("CitationNumber").ToList();
            if (ticketNumber.Count > 0 && ticketNumber[0].Value.Contains("."))
            {
                string[] seperatedArray = ticketNumber[0].Value.Split('.');
                if (seperatedArray.Length != 0)
                {
                    result = seperatedArray[0];
                }
            }
            return result;
        }

        /// <summary>
        /// Matches Citations elements at any depth that have child elements. Because the query is
        /// lazy, it is evaluated as the export loop runs.
        /// </summary>
        private static IEnumerable<XElement> GetCitationElements(XDocument xdoc)
        {
            return xdoc.Descendants("Citations").Where(singleCase => singleCase.HasElements);
            
        }

        /// <summary>
        /// Expects exactly one DeviceId under the citation; SingleOrDefault throws when there are
        /// several.
        /// </summary>
        private static string GetDeviceId(XElement citation)
        {
            string result;
            XElement deviceId = citation.Descendants("DeviceId").SingleOrDefault();
            result = deviceId.Value;
            return result;
        }
    }
}
