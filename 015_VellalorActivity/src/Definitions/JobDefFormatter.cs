/*
 * Reads a job definition from XML into JobDef, CustomerEnvironmentDef, SequenceDef and
 * RepositoryItemDef objects through a forward-only XmlReader; Serialize only throws
 * NotSupportedException. Deserialize walks the job's child elements and hands each one, by element
 * name, to a private reader. The shared ID, Name and LoggerName fields go through ReadLoggableDef.
 * On success, each reader expects the XmlReader on its element's start tag and leaves it on the
 * node after that element's end tag, which lets each calling loop resume at the next sibling. An
 * element name that no reader recognizes throws XmlException, and a LoggingConfiguration element
 * updates the logger factory while the XML is being read.
 */
using Vellalor.Activity.OuputFormatter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

namespace Vellalor.Activity.Definitions{

#pragma warning disable SYSLIB0051
    /// <summary>
    /// Deserializer for JobDef objects
    /// </summary>
    /// <remarks>
    /// Serialization is not supported
    /// </remarks>
    public class JobDefFormatter : IFormatter
    {

        #region Consts

        /// <summary>
        /// These are the element names the switch statements match against reader.Name. String
        /// switch matching is ordinal, so the case of a name in the XML must match exactly.
        /// </summary>
        const string ACTIVITY = "Activity";
        const string ACTUAL_KEY = "ActualKey";
        const string CONTINUE_ON_FAIL = "ContinueOnFail";
        const string CUSTOMER_ENVIRONMENT = "CustomerEnvironment";
        const string ENVIRONMENT = "Environment";
        const string ID = "ID";
        const string INPUTS = "Inputs";
        const string IS_JOB_OUTPUT = "IsJobOutput";
        const string IS_REQUIRED = "IsRequired";
        const string KEEP_ALIVE = "KeepAlive";
        const string LOG_UPLOADING_SEQUENCE_ID = "LogUploadingSequenceId";
        const string LOGGER_NAME = "LoggerName";
        const string LOGGING_CONFIGURATION = "LoggingConfiguration";
        const string MAKE_UNIQUE = "MakeUnique";
        const string NAME = "Name";
        /// <summary>
        /// The XML element is NextSequenceId, but its value is stored in SequenceDef.NextId.
        /// </summary>
        const string NEXT = "NextSequenceId";
        const string OUTPUT_FORMATTER_TYPE = "OutputFormatterType";
        const string OUTPUTS = "Outputs";
        const string REPOSITORY = "Repository";
        const string SEQUENCE_DEF = "SequenceDef";
        const string SEQUENCE_DEFS = "SequenceDefs";
        const string STARTUP_ORDER = "StartupOrder";
        const string VALUE = "Value";
        const string XPUT = "Xput";

        #endregion
        
        #region IFormatter Members

        /// <summary>
        /// Gets or sets the <see cref="SerializationBinder"/> used to bind types to serialized objects to/from their serializable representations.
        /// </summary>
        public SerializationBinder Binder { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="StreamingContext"/> structure used for serialization and deserialization
        /// </summary>
        public StreamingContext Context { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ISurrogateSelector"/> used by the formatter.
        /// </summary>
        public ISurrogateSelector SurrogateSelector { get; set; }

        /// <summary>
        /// Deserializes the data on the provided stream and reconstitutes the graph of objects
        /// </summary>
        /// <param name="serializationStream">The stream that contains the data to be deserialized</param>
        /// <returns>The top <see cref="IJobDef"/> of the deserialized graph</returns>
        /// <exception cref="ArgumentException">The <paramref name="serializationStream"/> is <see langword="null" />.</exception>
        /// <exception cref="XmlException">The xml is not valid or adheres to the current schema</exception>
        public object Deserialize(Stream serializationStream)
        {
            if (serializationStream == null) throw new ArgumentNullException("serializationStream");
            IJobDef result = null;

            // Ignore white space between elements
            XmlReaderSettings settings = new XmlReaderSettings() {
                IgnoreWhitespace = true,
            };
            // Ignoring whitespace is needed because every loop below stops at the first node that
            // is not an element. An indentation text node between two fields would otherwise end a
            // loop early. The using block disposes the reader, but with default settings
            // XmlReader.Create leaves the caller's stream open.
            using (XmlReader reader = XmlReader.Create(serializationStream, settings)) {
                if (!reader.IsEmptyElement) {
                    // The first two reads assume a fixed layout: a root element with the JobDef
                    // element as its first child. A declaration or comment ahead of the root is
                    // skipped before the root is reached.
                    reader.MoveToContent(); //Root start
                    reader.Read(); //JobDef start
                    // Fields absent from the XML keep these defaults. A missing
                    // CustomerEnvironment stays null and makes the JobDef constructor throw
                    // ArgumentNullException. A missing SequenceDefs leaves SeqDefs null. id stays
                    // 0, and a null loggerName makes the job fall back to JobLogger.
                    ICustomerEnvironmentDef customerEnvironment = null;
                    IList<ISequenceDef> sequenceDefs = null;
                    Type outputFormatterType = typeof(DefaultOuputFormatter);
                    int? logUploadingSequenceId = null;
                    int id = 0;
                    string name = null;
                    string loggerName = null;
                    // Each case must move the reader past the element it handled; otherwise the
                    // loop would see the same element again. The loop ends at the first
                    // non-element node, normally the closing tag. For simple fields, a repeated
                    // element overwrites the earlier value.
                    while (reader.NodeType == XmlNodeType.Element) {
                        switch (reader.Name) {
                            case CUSTOMER_ENVIRONMENT:
                                customerEnvironment = ReadCustomerEnvironmentDef(reader);
                                break;
                            case SEQUENCE_DEFS:
                                // ToList copies the helper's list. The copy can hold null entries,
                                // one for each self-closing SequenceDef element.
                                sequenceDefs = ReadSequenceDefs(reader).ToList();
                                break;
                            case OUTPUT_FORMATTER_TYPE:
                                // An empty OutputFormatterType element gives an empty string and
                                // keeps DefaultOuputFormatter.
                                string OPTypeString = reader.ReadElementContentAsString();
                                if (!string.IsNullOrEmpty(OPTypeString)) {
                                    Exception exType = null;
                                    try {
                                        // Type.GetType returns null for an unknown name and throws
                                        // for some malformed ones. Both outcomes become the same
                                        // NotSupportedException, and the original exception is not
                                        // attached. A name without an assembly part is resolved
                                        // only against this assembly and the core library.
                                        outputFormatterType = Type.GetType(OPTypeString);
                                    }
                                    catch (Exception ex) {
                                        exType = ex;
                                    }
                                    if (outputFormatterType == null || exType != null)
                                        throw new NotSupportedException("OutputFormatter \"" + OPTypeString + "\" not found");
                                }
                                break;
                            case LOG_UPLOADING_SEQUENCE_ID:
                                // The content must be a valid Int32, or the read throws
                                // XmlException. An empty element therefore fails instead of
                                // leaving the value null.
                                logUploadingSequenceId = reader.ReadElementContentAsInt();
                                break;
                            case LOGGING_CONFIGURATION:
                                // This expects exactly one text or CDATA child. The first Read
                                // lands on that child, whose Value is the configuration text. The
                                // next two Reads step onto the end tag and then past it.
                                reader.Read();
                                string config = reader.Value;
                                // The logger factory changes at this point, before the job is
                                // built. The change stays in effect even if a later element makes
                                // Deserialize throw.
                                Logging.LoggerFactory.UpdateLoggerFromString(config);
                                reader.Read();
                                reader.Read();
                                break;
                            default:
                                // Any other element must be ID, Name or LoggerName;
                                // ReadLoggableDef throws XmlException for every other name.
                                ReadLoggableDef(reader, ref id, ref name, ref loggerName);
                                break;
                        }
                    }
                    // Steps past the closing tag that ended the loop.
                    reader.Read();
                    // The null checks for the customer environment and the formatter type run only
                    // here, after all of the XML has been consumed.
                    result = new JobDef(customerEnvironment, logUploadingSequenceId, outputFormatterType, sequenceDefs, id, name, loggerName);
                } else {
                    throw new XmlException("JobDef is empty");
                }
            }

            return result;
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="serializationStream"></param>
        /// <param name="graph"></param>
        /// <exception cref="NotSupportedException">This operation is not supported.</exception>
        public void Serialize(Stream serializationStream, object graph)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Deserializes a <see cref="ICustomerEnvironmentDef"/> object
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">reader is <see langword="null"/></exception>
        /// <exception cref="XmlException">Invalid xml</exception>
        private static ICustomerEnvironmentDef ReadCustomerEnvironmentDef(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            CustomerEnvironmentDef result = null;

            // A self-closing CustomerEnvironment element is rejected, not turned into an object
            // with null fields.
            if (!reader.IsEmptyElement) {
                string name = null;
                string environment = null;

                // Moves from the start tag to the first child. Only Name and Environment children
                // are accepted and each is optional: a missing one stays null, and a repeated one
                // keeps its last value.
                reader.Read();
                while (reader.NodeType == XmlNodeType.Element) {
                    switch (reader.Name) {
                        case NAME:
                            name = reader.ReadElementContentAsString();
                            break;
                        case ENVIRONMENT:
                            environment = reader.ReadElementContentAsString();
                            break;
                        default:
                            throw new XmlException("Unexpected Node: " + reader.Name);
                    }
                }
                // Consuming the CustomerEnvironment end tag puts Deserialize's loop on the next
                // sibling.
                reader.Read(); // Done with the object

                result = new CustomerEnvironmentDef(name, environment);
            } else {
                throw new XmlException("CustomerEnvironment is empty");
            }

            return result;
        }

        /// <summary>
        /// Populate the id, name, and loggerName references based on the node the reader is at
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="loggerName"></param>
        /// <exception cref="ArgumentNullException">reader is <see langword="null"/></exception>
        /// <exception cref="XmlException">Unexpected node encountered</exception>
        private static void ReadLoggableDef(XmlReader reader, ref int id, ref string name, ref string loggerName)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            // id, name and loggerName are passed by reference so that Deserialize and
            // ReadSequenceDef can both send the shared fields into their own locals. For an
            // unknown name this throws instead of leaving the reader where it is, which stops the
            // callers' loops from spinning on the same element.
            switch (reader.Name) {
                case ID:
                    // The content must be an integer within Int32 range, or the read throws.
                    id = reader.ReadElementContentAsInt();
                    break;
                case NAME:
                    name = reader.ReadElementContentAsString();
                    break;
                case LOGGER_NAME:
                    loggerName = reader.ReadElementContentAsString();
                    break;
                default:
                    throw new XmlException("Unexpected Node: " + reader.Name);
            }
        }

        /// <summary>
        /// Deserialize a collection of <see cref="IRepositoryItemDef"/>
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        /// <exception cref="XmlException">Invalid xml</exception>
        private static ICollection<IRepositoryItemDef> ReadRepositoryItemCollection(XmlReader reader)
        {
            List<IRepositoryItemDef> result = new List<IRepositoryItemDef>();
            // Inputs and Outputs are both read here. An empty collection element gives an empty
            // list; otherwise every child must be an Xput element that describes one repository
            // item.
            if (!reader.IsEmptyElement) {
                reader.Read();
                while (reader.NodeType == XmlNodeType.Element) {
                    switch (reader.Name) {
                        case XPUT:
                            // An empty Xput is rejected here with the collection-level message,
                            // before ReadRepositoryItemDef would reject it too.
                            if (reader.IsEmptyElement)
                                throw new XmlException("XPUTs is empty");
                            break;
                        default:
                            throw new XmlException(string.Format("{0} is not a valid xml node for {1}", reader.Name, typeof(ICollection<IRepositoryItemDef>)));
                    }
                    IRepositoryItemDef xput = ReadRepositoryItemDef(reader);
                    result.Add(xput);
                }
                // This branch consumes the end tag and the else branch steps past the self-closing
                // tag, so in both cases the caller resumes on the next sibling.
                reader.Read();
            } else {
                reader.Read();
            }

            return result;
        }

        /// <summary>
        /// Deserialize a <see cref="IRepositoryItemDef"/>
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">reader is <see langword="null"/></exception>
        /// <exception cref="XmlException">Invalid xml</exception>
        private static IRepositoryItemDef ReadRepositoryItemDef(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            RepositoryItemDef result = null;

            // An Xput needs at least one child. When their elements are absent, the strings stay
            // null and the three flags stay false.
            if (!reader.IsEmptyElement) {
                string name = null;
                string actualKey = null;
                bool isRequired = false, makeUnique = false, isJobOutput = false;
                reader.Read();
                while (reader.NodeType == XmlNodeType.Element) {
                    switch (reader.Name) {
                        case NAME:
                            name = reader.ReadElementContentAsString();
                            break;
                        case ACTUAL_KEY:
                            actualKey = reader.ReadElementContentAsString();
                            break;
                        case IS_JOB_OUTPUT:
                            // Boolean content follows XML Schema rules: true, false, 1 and 0 are
                            // accepted, and anything else throws.
                            isJobOutput = reader.ReadElementContentAsBoolean();
                            break;
                        case IS_REQUIRED:
                            isRequired = reader.ReadElementContentAsBoolean();
                            break;
                        case MAKE_UNIQUE:
                            makeUnique = reader.ReadElementContentAsBoolean();
                            break;
                        default:
                            throw new XmlException(reader.Name + " is not a valid xml node for IRepositoryItemDef");
                    }
                }
                reader.Read(); // Done with the object
                // The five-argument constructor sets IsRequired and MakeUnique from the parsed
                // values as well.
                result = new RepositoryItemDef(name, actualKey, isJobOutput, isRequired, makeUnique);
            } else {
                throw new XmlException("XPUT is empty");
            }

            return result;
        }

        /// <summary>
        /// Deserialize a <see cref="ISequenceDef"/>
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        /// <exception cref="XmlException">Invalid xml</exception>
        public static ISequenceDef ReadSequenceDef(XmlReader reader)
        {

            ISequenceDef result = null;

            // Unlike the other readers, this one does not treat an empty element as an error. A
            // self-closing SequenceDef is stepped past and null is returned.
            if (!reader.IsEmptyElement) {
                // If the Activity element is missing, activityType and activitySettings stay null
                // and the SequenceDef constructor rejects them with ArgumentNullException. Missing
                // Inputs or Outputs become empty lists in that constructor.
                Dictionary<string, string> activitySettings = null;
                Type activityType = null;
                int? nextId = null;
                int? startupOrder = null;
                bool continueOnFail = false;
                bool keepAlive = false;
                ICollection<IRepositoryItemDef> inputs = null;
                ICollection<IRepositoryItemDef> outputs = null;
                int id = 0;
                string name = null;
                string loggerName = null;

                reader.Read();
                while (reader.NodeType == XmlNodeType.Element) {
                    switch (reader.Name) {
                        #region Activity
                        // Activity and ActivityType are complex so we're just going to use xml serialization instead of rolling our own

                        case ACTIVITY:
                            // Activity must wrap a single element. That element's type attribute
                            // names the activity type, and every child of that element must itself
                            // be an element with name and value attributes.
                            XmlDocument xmlParentNode = new XmlDocument();
                            reader.Read(); //Activity
                            // Load copies the element under the reader into a separate document
                            // and leaves the reader on the Activity end tag. The Read that follows
                            // then steps past that end tag.
                            xmlParentNode.Load(reader);
                            XmlElement activityType_el = xmlParentNode.DocumentElement;
                            if (activityType_el == null) { throw new XmlException("Invalid ActivityNode"); }
                            string typeName = activityType_el.Attributes["type"].Value;
                            activityType = Type.GetType(typeName);
                            if (activityType == null) throw new NotSupportedException("Type not found: \"" + typeName + "\"");
                            // For example, a child S with name="Retries" and value="3" under the
                            // typed element gives settings {Retries: "3"}. Duplicate names make
                            // ToDictionary throw ArgumentException, and a comment or text child
                            // makes Cast throw.
                            activitySettings = activityType_el.ChildNodes
                                .Cast<XmlElement>()
                                .ToDictionary(x => x.Attributes["name"].Value, y => y.Attributes["value"].Value);
                            reader.Read(); // End activity
                            break;

                        #endregion

                        case NEXT:
                            // NextSequenceId and StartupOrder must hold integers; when either
                            // element is absent, its value stays null.
                            nextId = reader.ReadElementContentAsInt();
                            break;
                        case STARTUP_ORDER:
                            startupOrder = reader.ReadElementContentAsInt();
                            break;
                        case CONTINUE_ON_FAIL:
                            // ContinueOnFail and KeepAlive stay false when their elements are
                            // absent.
                            continueOnFail = reader.ReadElementContentAsBoolean();
                            break;
                        case KEEP_ALIVE:
                            keepAlive = reader.ReadElementContentAsBoolean();
                            break;
                        case INPUTS:
                            inputs = ReadRepositoryItemCollection(reader);
                            break;
                        case OUTPUTS:
                            outputs = ReadRepositoryItemCollection(reader);
                            break;
                        default:
                            ReadLoggableDef(reader, ref id, ref name, ref loggerName);
                            break;
                    }
                }
                // Consuming the SequenceDef end tag lets ReadSequenceDefs see the next sibling.
                reader.Read(); // Done with the object
                result = new SequenceDef(activitySettings, activityType, nextId, startupOrder, continueOnFail, keepAlive, inputs, outputs, id, name, loggerName);
            } else {
                reader.Read();
            }


            return result;
        }

        /// <summary>
        /// Deserialize a collection of <see cref="ISequenceDef"/>
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        /// <exception cref="XmlException">Invalid xml</exception>
        private static IEnumerable<ISequenceDef> ReadSequenceDefs(XmlReader reader)
        {
            List<ISequenceDef> result = new List<ISequenceDef>();
            // A self-closing SequenceDefs element is an error. A self-closing SequenceDef child
            // instead produces null, which is added to the list as is.
            if (!reader.IsEmptyElement) {
                reader.Read();
                while (reader.NodeType == XmlNodeType.Element) {
                    switch (reader.Name) {
                        case SEQUENCE_DEF:
                            ISequenceDef def = ReadSequenceDef(reader);
                            result.Add(def);
                            break;
                        default:
                            throw new XmlException(reader.Name + " is not a valid node here. Only SequenceDef nodes may be used as the child of SequenceDefs");
                    }
                }
                // Steps past the SequenceDefs end tag so Deserialize's loop continues on the next
                // sibling.
                reader.Read();
            } else {
                throw new XmlException("SequenceDefs collection is empty");
            }

            return result;
        }

        #endregion
    }
#pragma warning restore SYSLIB0051
}
