namespace Vellalor.Activity.Application.Internal.XmlRichTextBox
{
    /// <summary>
    /// Specifies the kind of token in a parsed XML string.
    /// </summary>
    public enum XmlTokenType
    {
        /// <summary>
        /// Empty or white space.
        /// </summary>
        WHITESPACE = 0,

        /// <summary>
        /// Start of an Xml Declaration "<code><![CDATA[ <? ]]></code>".
        /// </summary>
        XML_DECLARATION_START,

        /// <summary>
        /// End of an Xml Declaration "<code><![CDATA[ ?> ]]></code>".
        /// </summary>
        XML_DECLARATION_END,

        /// <summary>
        /// Beginning of an XML node "<code><![CDATA[ < ]]></code>".
        /// </summary>
        NODE_START,

        /// <summary>
        /// End of an XML node "<code><![CDATA[ </...> ]]></code>".
        /// </summary>
        NODE_END,

        /// <summary>
        /// Only happens when the Node has a value. End of start node, before NODE_VALUE
        /// "<code><![CDATA[ <rootNode> ]]></code>" will render like "<code><![CDATA[ < + rootNode + > ]]></code>".
        /// </summary>
        NODE_END_VALUE_START,

        /// <summary>
        /// Name of an XML element "<code><![CDATA[ NodeName ]]></code>".
        /// </summary>
        NODE_NAME,

        /// <summary>
        /// Value contains in an XML node "<code><![CDATA[ <rootNode>item 1</rootNode> ]]></code>" will render like "<code><![CDATA[ <rootNode> + item 1 + </rootNode> ]]></code>".
        /// </summary>
        NODE_VALUE,

        /// <summary>
        /// Name of an XML element's attribute "<code><![CDATA[ <rootNode name=”Name 1” email=”Value 1”> </rootNode> ]]></code>" - "<code><![CDATA[ name ]]></code>" and "<code><![CDATA[ email ]]></code>" would have this value.
        /// </summary>
        ATTRIBUTE_NAME,

        /// <summary>
        /// Value of an XML element's attribute "<code><![CDATA[ <rootNode name=”Name 1” email=”Value 1”> </rootNode> ]]></code>" - "<code><![CDATA[ Name 1 ]]></code>" and "<code><![CDATA[ Value 1 ]]></code>" would have this value.
        /// </summary>
        ATTRIBUTE_VALUE,

        /// <summary>
        /// An attribute value will contain an EQUAL_SIGN_START "<code><![CDATA[ <rootNode attribute”donkey” attribute2”horse”>item 1</rootNode> ]]></code>" will render like "<code><![CDATA[ <rootNode attribute” + donkey + ”attribute2” + horse + ”> ]]></code>".
        /// </summary>
        EQUAL_SIGN_START,

        /// <summary>
        /// EQUAL_SIGN_START "<code><![CDATA[ <rootNode attribute”donkey” attribute2”horse”>item 1</rootNode> ]]></code>" will render like "<code><![CDATA[ <rootNode attribute” + donkey + ”attribute2” + horse + ”> ]]></code>".
        /// </summary>
        EQUAL_SIGN_END,

        /// <summary>
        /// Comment within an XML document "<code><![CDATA[ <! ]]></code>".
        /// </summary>
        COMMENT_START,

        /// <summary>
        /// "<code><![CDATA[ <!-- information about page --> ]]></code>" is annotated as "<code><![CDATA[ <! + information about page + --> ]]></code>".
        /// </summary>
        COMMENT_VALUE,

        /// <summary>
        /// End of a comment "<code><![CDATA[ --> ]]></code>".
        /// </summary>
        COMMENT_END,

        /// <summary>
        /// Start of Document "<code><![CDATA[ CDATA ]]></code>".
        /// </summary>
        C_DATA_START,

        /// <summary>
        /// "<code><![CDATA[ <!CDATA [ <p>The <strong>FileInfo</strong> class in the System.IO namespace is useful to get information about a file and also for doing common operations such as Copy, Move, delete etc.</p> ]] ]]></code>" would be annotated as "<code><![CDATA[ <! + CDATA [ + <p>The <strong>FileInfo</strong> class in the System.IO namespace is useful to get information about a file and also for doing common operations such as Copy, Move, delete etc.</p> + ]] ]]></code>".
        /// </summary>
        C_DATA_VALUE,

        /// <summary>
        /// End of ducument "<code><![CDATA[ ]] ]]></code>".
        /// </summary>
        C_DATA_END,

        /// <summary>
        /// The beginning of a string "<code><![CDATA[ " ]]></code>".
        /// </summary>
        DOUBLE_QUOTATION_MARK_START,

        /// <summary>
        /// The end of a string "<code><![CDATA[ " ]]></code>".
        /// </summary>
        DOUBLE_QUOTATION_MARK_END,

        /// <summary>
        /// The beginning of a string "<code><![CDATA[ ' ]]></code>".
        /// </summary>
        SINGLE_QUOTATION_MARK_START,

        /// <summary>
        /// The end of a string "<code><![CDATA[ ' ]]></code>".
        /// </summary>
        SINGLE_QUOTATION_MARK_END,

        /// <summary>
        /// Start of a document type "<code><![CDATA[ <! ]]></code>".
        /// </summary>
        DOC_TYPE_START,

        /// <summary>
        /// "<code><![CDATA[ <!DOCTYPE xml > ]]></code>" would be annotated as "<code><![CDATA[ <! + DOCTYPE + xml + > ]]></code>".
        /// </summary>
        DOC_TYPE_NAME,

        /// <summary>
        /// From here on no member has an explicit value, so each one takes the previous number plus
        /// one, counting up from WHITESPACE at 0; this one is 24. Inserting, removing or reordering
        /// any member above shifts every later number, so code that stores or compares these
        /// numbers would then read a different kind.
        /// </summary>
        DOC_TYPE_DECLARATION,

        /// <summary>
        /// Value 25. The DOC_TYPE_DEF members run 25 to 27 in start, value, end order, the same
        /// order the comment and CDATA groups use.
        /// </summary>
        DOC_TYPE_DEF_START,

        DOC_TYPE_DEF_VALUE,

        DOC_TYPE_DEF_END,

        /// <summary>
        /// Value 28. This closes the DOC_TYPE group that begins with DOC_TYPE_START at 22.
        /// </summary>
        DOC_TYPE_END,

        /// <summary>
        /// Value 29. This leaves UNKNOWN as the last member, at 30. A new kind added after UNKNOWN
        /// keeps all existing numbers unchanged.
        /// </summary>
        DOCUMENT_END,

        /// <summary>
        /// Undefined token type - should never be encountered.
        /// </summary>
        UNKNOWN
    }
}
