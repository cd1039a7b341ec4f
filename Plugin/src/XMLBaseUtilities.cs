/*
 * Gives XML-based plugins namespace-aware XPath lookups and base classes for template importers
 * and exporters. XMLBaseUtilities rewrites a plain path such as "a/b" into "p:a/p:b", using the
 * prefix bound to the context node's namespace URI and registering a generated prefix when none is
 * bound, so callers can query default-namespace documents without writing prefixes. The importer
 * base reads attribute and element text through these lookups and throws TakeoffImportException
 * for missing required values; the exporter base appends attributes to elements in mXmlDoc. Both
 * bases build their XmlNamespaceManager lazily from mXmlDoc, so a derived class must assign
 * mXmlDoc before the first lookup or NameSpace returns null.
 */
using System;
using System.Xml;
using System.Diagnostics;

namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// This Utilities class provides several simple helper methods for plugins working with xml data.
    /// </summary>
    public abstract class XMLBaseUtilities : ITakeoffPluginXML
    {
        /// <summary>
        /// This is the manager the two-argument lookups use; prefixes generated during lookups are
        /// added to it and stay for later calls.
        /// </summary>
        public abstract XmlNamespaceManager NameSpace
        {
            get;
        }

        #region ITakeoffPluginXML Members

        public XmlNode AutoSelectSingleNode(XmlNode xNode, string xPath)
        {
            return (AutoSelectSingleNode(xNode, xPath, NameSpace));
        }

        public XmlNodeList AutoSelectNodes(XmlNode xNode, string xPath)
        {
            return (AutoSelectNodes(xNode, xPath, NameSpace));
        }

        public XmlNode AutoSelectSingleNode(XmlNode xNode, string xPath, XmlNamespaceManager xNameSpaceManager)
        {
            XmlNode mySingleNode = null;
            // A path equal to the node's own name returns the node itself instead of searching
            // below it; for example, node Item with xPath "Item" yields that node, which the
            // relative XPath "Item" would not, since it selects children.
            if (xNode.Name == xPath)
            {
                mySingleNode = xNode;
            }
            else
            {
                try
                {
                    mySingleNode = xNode.SelectSingleNode(AutoXPath(xNode, xPath, xNameSpaceManager), xNameSpaceManager);
                }
                catch
                {
                    // A bad expression or lookup failure asserts in debug builds; in release
                    // builds the method returns null.
                    Debug.Assert(false);
                }
            }
            return mySingleNode;
        }

        public XmlNodeList AutoSelectNodes(XmlNode xNode, string xPath, XmlNamespaceManager xNameSpaceManager)
        {
            // Unlike AutoSelectSingleNode, this has no shortcut for a path equal to the node's
            // name, and it returns null only when evaluation throws.
            XmlNodeList myNodeList = null;
            try
            {
                myNodeList = xNode.SelectNodes(AutoXPath(xNode, xPath, xNameSpaceManager), xNameSpaceManager);
            }
            catch
            {
                Debug.Assert(false);
            }
            return myNodeList;
        }

        #endregion ITakeoffPluginXML Members

        private string AutoPrefix(XmlNode xNode, XmlNamespaceManager xNameSpaceManager)
        {
            // A node in no namespace needs no prefix, so the path is later used unchanged.
            if (String.Empty == xNode.NamespaceURI)
            {
                return String.Empty;
            }
            
            string myPrefix = xNameSpaceManager.LookupPrefix(xNode.NamespaceURI);
            // An empty prefix also means the default namespace, which an XPath expression cannot
            // address without a prefix. A prefix made from "x" plus the node's hash code is
            // therefore bound to the URI in the manager, and later LookupPrefix calls on the same
            // manager return it.
            if (myPrefix == null || String.Empty == myPrefix)
            {
                myPrefix = "x" + xNode.GetHashCode().ToString();
                xNameSpaceManager.AddNamespace(myPrefix, xNode.NamespaceURI);
            }
            // myPrefix is never empty at this point, so the colon is always appended.
            return (myPrefix + ((myPrefix.Length > 0) ? ":" : ""));
        }

        private string AutoXPath(XmlNode xNode, string xPath, XmlNamespaceManager xNameSpaceManager)
        {
            string myPrefix = AutoPrefix(xNode, xNameSpaceManager);
            // Each '/'-separated step is prefixed separately so that every element name in the
            // path resolves in the context node's namespace.
            string[] myXPath = xPath.Split('/');
            string myXPathPrefix = String.Empty;
            if (String.Empty == myPrefix)
            {
                myXPathPrefix = xPath;
            }
            else if (1 < myXPath.Length)
            {
                foreach(string s in myXPath)
                {
                    // Empty parts from doubled slashes stay unprefixed, so with prefix "p:" the
                    // path "a//b" becomes "p:a//p:b". Empty parts before any text add nothing, so
                    // "/a" becomes "p:a".
                    myXPathPrefix += ((myXPathPrefix == "")?"":"/") + ((s==String.Empty)?"":myPrefix + s);
                }
            }
            else
            {
                // A single-step path gets one prefix; for example, "Item" becomes "p:Item".
                myXPathPrefix = myPrefix + xPath;
            }
            return (myXPathPrefix);
        }
    }

    /// <summary>
    /// This base class may be used by TemplateImporter implementation that uses XML format to save data.
    /// This class implements most of the required abstract methods in the ITakeoffPluginImporter as well as providing
    /// several other utility methods that may not be part of the overall interface.  To create a new TemplateImporter
    /// plugin simply inherit from this class and implement the methods that handle the import logic.
    /// </summary>
    public abstract class TakeoffPluginTemplateImporterXMLBase : XMLBaseUtilities, ITakeoffPluginImporter
    {

        #region ITakeoffPluginImporter Members

        public abstract string Name
        {
            get;
        }
        public abstract string FileExtension
        {
            get;
        }
        public abstract string FileDescription
        {
            get;
        }

        public abstract bool Validate(string fileName);

        public abstract void Prepare(string fileName, object options);

        public abstract void Import(string fileName, TakeoffTemplateImportRoot root);

        public abstract void Close();

        #endregion

        /// <summary>
        /// This is the document being read; a derived class loads it, and NameSpace builds its
        /// manager from the document's NameTable.
        /// </summary>
        protected XmlDocument mXmlDoc;
        protected XmlNamespaceManager mNamespace;
        public override XmlNamespaceManager NameSpace
        {
            get
            {
                // The manager is created once, on the first access after mXmlDoc is set, and is
                // kept even if mXmlDoc is replaced later.
                if(null == mNamespace && null != mXmlDoc)
                {
                    mNamespace = new XmlNamespaceManager(mXmlDoc.NameTable);
                }
                return mNamespace;
            }
        }

        #region ITakeoffPluginComponent Members

        public TakeoffPluginComponentType PluginType
        {
            get { return (TakeoffPluginComponentType.TemplateImporter); }
        }

        #endregion

        #region ITakeoffPluginImporter Members

        /// <summary>
        /// By default there are no options, and SetOptions ignores its argument.
        /// </summary>
        public virtual object GetOptions()
        {
            return null;
        }

        public virtual void SetOptions(object opt)
        {
        }

        /// <summary>
        /// This is always empty here; a derived class that records the file in Prepare must
        /// override it to report the file.
        /// </summary>
        public virtual string FileName
        {
            get {
                return (string.Empty);
            }
        }

        public virtual string ErrorMessage(Exception e)
        {
            // A non-empty message is formatted with the default text as argument 0 and e.Message
            // as argument 1; a null exception or an empty message yields the default text alone.
            if (null != e && e.Message.Length > 0)
            {
                return (string.Format(Properties.Resources.STR_IMPORTERROR_FORMAT, Properties.Resources.STR_IMPORTERROR_DFLT, e.Message));
            }
            return (Properties.Resources.STR_IMPORTERROR_DFLT);
        }

        #endregion

        /// <summary>
        /// The overload chain makes the attribute required by default, with an empty string as the
        /// fallback value.
        /// </summary>
        protected virtual string GetAttributeValue(XmlElement element, string attrName)
        {
            return (GetAttributeValue(element, attrName, true));
        }

        protected virtual string GetAttributeValue(XmlElement element, string attrName, bool required)
        {
            return (GetAttributeValue(element, attrName, "", required));
        }

        protected virtual string GetAttributeValue(XmlElement element, string attrName, string dflt, bool required)
        {
            if (null != element)
            {
                // Only an XmlAttribute node counts as found. A null element or a missing attribute
                // falls through to the required check, which throws TakeoffImportException with
                // InvalidData; when the value is not required, dflt is returned.
                XmlNode pNode = element.Attributes.GetNamedItem(attrName);
                if (null != pNode && pNode.GetType() == typeof(XmlAttribute))
                {
                    XmlAttribute pAttr = pNode as XmlAttribute;
                    return (pAttr.Value);
                }
            }
            if (required)
            {
                throw (new TakeoffImportException(TakeoffImportException.eError.InvalidData));
            }
            return (dflt);
        }

        protected virtual string GetElementValue(XmlElement element, string eleName)
        {
            // The element is required by default, with an empty string as the fallback.
            return (GetElementValue(element, eleName, string.Empty, true));
        }

        protected virtual string GetElementValue(XmlElement element, string eleName, bool required)
        {
            return (GetElementValue(element, eleName, string.Empty, required));
        }

        protected virtual string GetElementValue(XmlElement element, string eleName, string dflt, bool required)
        {
            if (null != element)
            {
                XmlNode pNode = null;
                // When eleName is the element's own name, the element itself is read; otherwise
                // the path is resolved below it through the namespace-aware lookup.
                if (eleName != element.Name)
                {
                    pNode = AutoSelectSingleNode(element as XmlNode, eleName);
                }
                else
                {
                    pNode = (element as XmlNode);
                }
                if (null != pNode && pNode.GetType() == typeof(XmlElement))
                {
                    XmlElement pEle = pNode as XmlElement;
                    if (null != pEle.Value)
                    {
                        return (pEle.Value);
                    }
                    // A found element with no children returns null rather than dflt, even when
                    // required is false, and no exception is thrown.
                    if (!IsValidElement(pEle) || null == pEle.FirstChild)
                    {
                        return (null);
                    }
                    // Only the first child is read: a text node gives its value and CDATA gives
                    // its data. Any other first child, such as a comment before the text, falls
                    // through to the required check.
                    XmlText pTxt = pEle.FirstChild as XmlText;
                    if (null == pTxt)
                    {
                        XmlCDataSection pCData = pEle.FirstChild as XmlCDataSection;
                        if (null != pCData)
                        {
                            return (pCData.Data);
                        }
                    }
                    else
                    {
                        return (pTxt.Value);
                    }
                }
            }
            if (required)
            {
                throw (new TakeoffImportException(TakeoffImportException.eError.InvalidData));
            }
            return (dflt);
        }

        /// <summary>
        /// This only checks for null; a derived class can override it to reject elements before
        /// their text is read.
        /// </summary>
        protected virtual bool IsValidElement(XmlElement element)
        {
            bool bRetVal = true;
            if (null == element)
            {
                bRetVal = false;
            }
            return (bRetVal);
        }

        protected double StringToDouble(string str)
        {
            double ret = 0.0;
            try
            {
                if (str.Length > 0)
                {
                    // The en-US format lets "1,234.5" read as 1234.5 whatever the machine culture
                    // is; empty or unparsable text leaves 0.0.
                    ret = Double.Parse(str, new System.Globalization.CultureInfo("en-US"));
                }
            }
            catch (ArgumentNullException)
            { }
            catch (FormatException)
            { }
            return (ret);
        }

        protected int StringToInt32(string str)
        {
            int ret = 0;
            try
            {
                if (str.Length > 0)
                {
                    // Parsing uses the invariant number format; empty or non-numeric text leaves
                    // 0.
                    ret =  Int32.Parse(str, System.Globalization.CultureInfo.InvariantCulture.NumberFormat); 
                }
            }
            catch (ArgumentNullException)
            { }
            catch (FormatException)
            { }
            return (ret);
        }

        protected Int16 StringToInt16(string str)
        {
            Int16 ret = 0;
            try
            {
                if (str.Length > 0)
                {
                    // Text that is empty or not a number gives 0, but an out-of-range value such
                    // as "40000" raises OverflowException to the caller.
                    ret = Int16.Parse(str, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }
            }
            catch (ArgumentNullException)
            { }
            catch (FormatException)
            { }
            return (ret);
        }

        #region IDisposable Members

        public virtual void Dispose()
        {
            // Only the document reference is released; mNamespace keeps its manager.
            mXmlDoc = null; 
        }

        #endregion
    }

    /// <summary>
    /// This base class may be used by Exporters that are based upon the XML format used in transmissions.
    /// This class implements most of the required abstract methods in the ITakeoffPluginExporter as well as providing
    /// several other utility methods that may not be part of the overall interface.  To create a new Exporter
    /// plugin simply inherit from this class and implement the methods that handle the export logic.
    /// </summary>
    public abstract class TakeoffPluginExporterXMLBase : XMLBaseUtilities, ITakeoffPluginExporter
    {

        #region ITakeoffPluginExporter Members

        public abstract string Name
        {
            get;
        }
        public abstract string FileExtension
        {
            get;
        }
        public abstract string FileDescription
        {
            get;
        }

        public abstract void Prepare(string fileName, object options);

        public abstract void Close();

        public abstract void BeginNode(string name, TakeoffExporterNodeType type);

        public abstract void DataSendComplete();

        public abstract void EndNode();

        public abstract void SendData(TakeoffExporterNodeDataItem id, string data);

        public abstract void SendData(TakeoffExporterNodeDataItem id, int data);

        public abstract void SendData(TakeoffExporterNodeDataItem id, double data);

        public abstract void SendData(TakeoffExporterNodeDataItem id, bool data);

        public abstract void SendData(TakeoffExporterNodeDataItem id, object data);

        #endregion

        /// <summary>
        /// This is the target document; every Set* helper creates nothing and returns null while it
        /// is null.
        /// </summary>
        protected XmlDocument mXmlDoc;
        protected XmlNamespaceManager mNamespace;
        public override XmlNamespaceManager NameSpace
        {
            get
            {
                if (null == mNamespace && null != mXmlDoc)
                {
                    mNamespace = new XmlNamespaceManager(mXmlDoc.NameTable);
                }
                return mNamespace;
            }
        }
        #region ITakeoffPluginComponent Members

        public virtual TakeoffPluginComponentType PluginType
        {
            // This is virtual and reports FileExporter unless an exporter overrides it, for
            // example to report TemplateExporter.
            get { return (TakeoffPluginComponentType.FileExporter); }
        }

        #endregion

        #region ITakeoffPluginExporter Members

        public virtual object GetOptions()
        {
            return null;
        }

        public virtual void SetOptions(object opt)
        {
        }

        //default is for all exporter to be given all data
        public virtual bool AcceptDataForScope(TakeoffExporterScope scope, string name, bool current)
        {
            // Only the All scope is accepted; SummarySheet, DetailSheet, ItemOrField and None
            // blocks are declined, so an exporter that wants scoped data must override this
            // method.
            if (scope == TakeoffExporterScope.All)
            {
                return (true);
            }
            return (false);
        }

        #endregion

        protected XmlAttribute SetAttributeString(XmlElement ele, string name, object value)
        {
            XmlAttribute pAttr = null;
            if (null != mXmlDoc)
            {
                pAttr = mXmlDoc.CreateAttribute(name);
                if(null != value)
                {
                    // A null value leaves the attribute empty. Appending a name that ele already
                    // has replaces the existing attribute.
                    pAttr.Value = value.ToString();
                }
                ele.Attributes.Append(pAttr);
            }
            return (pAttr);
        }



        protected XmlAttribute SetAttributeDouble(XmlElement ele, string name, string value)
        {
            XmlAttribute pAttr = null;
            if (null != mXmlDoc)
            {
                double val = 0.0;
                if (null != value)
                {
                    try
                    {
                        // NumberStyles.Float uses the current culture's format and does not allow
                        // thousands separators, so "1,234" fails and leaves 0 under en-US. The
                        // value is then written in invariant format, so 2.5 becomes "2.5".
                        val = Double.Parse(value, System.Globalization.NumberStyles.Float);
                    }
                    catch (FormatException)
                    {
                    }
                }
                pAttr = mXmlDoc.CreateAttribute(name);
                pAttr.Value = val.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                ele.Attributes.Append(pAttr);
            }
            return (pAttr);
        }

        protected XmlAttribute SetAttributeInt(XmlElement ele, string name, string value)
        {
            XmlAttribute pAttr = null;
            if (null != mXmlDoc)
            {
                int val = 0;
                if (null != value)
                {
                    try
                    {
                        // Parsing and writing both use the invariant format; null or unparsable
                        // text writes "0".
                        val = Int32.Parse(value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                    }
                    catch (FormatException)
                    {
                    }
                }
                // Spaces are removed from the name, so "Item Count" becomes "ItemCount";
                // SetAttributeString and SetAttributeDouble keep names as given.
                pAttr = mXmlDoc.CreateAttribute(name.Replace(" ", ""));
                pAttr.Value = val.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                ele.Attributes.Append(pAttr);
            }
            return (pAttr);
        }

        /// <summary>
        /// Replaces all of the reserved XML names with their proper escape equivalents.  Basically gets
        /// all of the bad characters out of the string for use in a node name or attribute name.
        /// </summary>
        /// <param name="name">The name to be escaped.</param>
        /// <returns>The value of name with all reserved words escaped.</returns>
        protected string EscapeName(string name)
        {
            string strRetVal = name;
            // The ampersand is replaced first so the ampersands added by later replacements are
            // not escaped again; "a<b" becomes "a&lt;b", not "a&amp;lt;b".
            strRetVal = strRetVal.Replace("&", "&amp;");
            strRetVal = strRetVal.Replace("'", "&apos;");
            strRetVal = strRetVal.Replace("\"", "&quot;");
            strRetVal = strRetVal.Replace("<", "&lt;");
            strRetVal = strRetVal.Replace(">", "&gt;");
            return (strRetVal);
        }

        /// <summary>
        /// This is an empty hook that derived exporters can override.
        /// </summary>
        protected virtual void AppendNode(TakeoffExporterNodeDataItem id, object data)
        {
        }

        #region IDisposable Members

        public virtual void Dispose()
        {
            // Only the document reference is released; mNamespace keeps its manager.
            mXmlDoc = null;
        }

        #endregion
    }
}
