/*
 * Parses a separated-value template file into a tree of CSVImporterNode objects under a node
 * marked IsRoot. Validate checks only the first row against a fixed pattern. TranslateCSVDocument
 * skips that row, takes column names from the second row, and then reads each later record: it
 * splits the record with a quote-aware regex, turns the cells into a node, and attaches the node
 * under a parent found by walking up from the previously attached node (mCurrentNode). Object
 * records get sequential ids, and components that name an object, before or after it appears,
 * receive that id as IdRef. Group, object and pending-component bookkeeping lives in fields that
 * persist for the life of the instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace Autodesk.Takeoff.Plugin.CSV
{
    class CSVImporterDocument
    {
        #region Const parameter
        /// <summary>
        /// Quote character. Inside a quoted cell a doubled quote stands for one literal quote; see
        /// RevertString.
        /// </summary>
        private const char Quote = '"';
        #endregion
        #region Member
        /// <summary>
        /// Cell separator, inserted into the split regex as is. The parameterless constructor keeps
        /// this comma.
        /// </summary>
        private string mSeparator = ",";
        /// <summary>
        /// Most recently attached node, or the deepest group made by CreateGroupPath. The parent
        /// search for the next record starts here, and DocumentNode walks up from it to the root.
        /// </summary>
        private CSVImporterNode mCurrentNode = null;
        private StreamReader mReader = null;
        /// <summary>
        /// Column names from the file's second line; cell i of every record is keyed by mHeader[i].
        /// </summary>
        private string[] mHeader = null;
        /// <summary>
        /// Maps an object's path key (group path plus name, or WBS path) to its 1-based id,
        /// assigned in file order.
        /// </summary>
        Dictionary<string, int> mObjectMap = null;
        /// <summary>
        /// Components whose ObjRef named no object yet, keyed by the component node with the ObjRef
        /// as value. Entries are removed once a matching object record is read.
        /// </summary>
        Dictionary<CSVImporterNode, string> mUnResolvedComponent = null;
        /// <summary>
        /// Backslash-separated group paths already represented in the tree, used to avoid creating
        /// a group twice.
        /// </summary>
        private List<string> mGroupPathList = null;
        private string mErrorMsg = string.Empty;
        #endregion
        public string ErrorMsg
        {
            get
            {
                return mErrorMsg;
            }
        }
        /// <summary>
        /// The separator serves as both the split pattern and the empty-line test. The importer
        /// components pass the culture list separator or a tab.
        /// </summary>
        public CSVImporterDocument(string separator)
        {
            this.mObjectMap = new Dictionary<string, int>();
            this.mUnResolvedComponent = new Dictionary<CSVImporterNode, string>();
            this.mGroupPathList = new List<string>();
            this.mSeparator = separator;
        }
        public CSVImporterDocument()
        {
            this.mObjectMap = new Dictionary<string, int>();
            this.mUnResolvedComponent = new Dictionary<CSVImporterNode, string>();
            this.mGroupPathList = new List<string>();
        }
        /// <summary>
        /// Reads up to five leading bytes and compares them with byte-order marks, falling back to
        /// Encoding.Default when none matches. Bytes past the end of a short file stay zero. An
        /// IOException from opening the file reaches the caller.
        /// </summary>
        public static Encoding GetFileEncoding(string srcFile)
        {
            Encoding encoding = Encoding.Default;
            byte[] buffer = new byte[5];
            FileStream fs = new FileStream(srcFile, FileMode.Open, FileAccess.Read);
            fs.Read(buffer, 0, 5);
            fs.Close();

            if (buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf)
            {
                encoding = Encoding.UTF8;
            }
            else if (buffer[0] == 0xfe && buffer[1] == 0xff)
            {
                encoding = Encoding.Unicode;
            }
            else if (buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 0xfe && buffer[3] == 0xff)
            {
                encoding = Encoding.UTF32;
            }
            else if (buffer[0] == 0x2b && buffer[1] == 0x2f && buffer[2] == 0x76)
            {
                encoding = Encoding.UTF7;
            }

            return encoding;
        }
        /// <summary>
        /// Returns true only when the first line splits into exactly the same cells, in the same
        /// order, as the 24-entry standardFirstRow. An empty file, a different cell count or any
        /// differing cell gives false. Later rows are not examined.
        /// </summary>
        public bool Validate(string fileName)
        {
            bool result = false;
            Encoding fileEnCoding = GetFileEncoding(fileName);
            StreamReader tempStreamReader = new StreamReader(fileName, fileEnCoding);
            
            // Judge the first line
            if (!tempStreamReader.EndOfStream)
            {
                string firstRowStr = tempStreamReader.ReadLine();
                if (null != firstRowStr)
                {
                    string[] firstRowValueArray = LineToArray(firstRowStr);
                    // Check whether the line is empty.
                    if (null != firstRowValueArray && firstRowValueArray.Length > 0)
                    {
                        string[] standardFirstRow = {"","","","","","Object","","","","","","",""
                ,"Linear/Count","Area/Linear/Count","","","","","","Component","","","General"};

                        // The loop leaves i equal to the length only when no cell broke out early,
                        // which is how a full match is detected.
                        if (firstRowValueArray.Length == standardFirstRow.Length)
                        {
                            int i = 0;
                            for (i = 0; i < firstRowValueArray.Length; i++)
                            {
                                if (standardFirstRow[i] != firstRowValueArray[i])
                                    break;
                            }

                            if (i >= firstRowValueArray.Length)
                                result = true;
                        }
                    }
                }
            }
            tempStreamReader.Close();
            return result;
        }
        /// <summary>
        /// Builds the node tree for one file: a fresh root, row one skipped, the header taken from
        /// row two, then one Read per record until end of stream. Any exception is replaced by a
        /// new Exception carrying mErrorMsg, so the original exception type is not passed on. The
        /// reader is closed in every case, and the file is read with Encoding.Default.
        /// </summary>
        public void TranslateCSVDocument(string filename)
        {
            try
            {
                mReader = new StreamReader(filename, Encoding.Default);
                // The root has no attributes. Every later node hangs below it, and RootNode stops
                // here because IsRoot is set.
                mCurrentNode = new CSVImporterNode();
                mCurrentNode.IsRoot = true;

                this.mHeader = ReadHeader();
                while (!mReader.EndOfStream)
                {
                    Read();
                }
            }
            catch (Exception ex)
            {
                if (string.IsNullOrEmpty(mErrorMsg))
                {
                    mErrorMsg = "";
                }

                throw new Exception(mErrorMsg);
            }
            finally
            {
                if (mReader != null)
                {
                    mReader.Close();
                }
            }
        }

        /// <summary>
        /// Root of the parsed tree, reached by following Parent links up from mCurrentNode. It is
        /// meaningful only after TranslateCSVDocument has run.
        /// </summary>
        public CSVImporterNode DocumentNode
        {
            get
            {
                return RootNode(mCurrentNode);
            }
        }

        private CSVImporterNode RootNode(CSVImporterNode node)
        {
            if (node.IsRoot)
            {
                return node;
            }

            return RootNode(node.Parent);
        }

        /// <summary>
        /// Splits on the separator only where the rest of the line holds an even number of quotes,
        /// that is, outside quoted cells, and then unquotes each cell. Example with a comma:
        /// a,"b,c",d gives a, "b,c" and d, and RevertString turns the middle cell into b,c.
        /// </summary>
        protected string[] LineToArray(string line)
        {
            // The mSeparator could be the list separator or a tab.
            string pattern = string.Format("{0}(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))+", mSeparator);
            Regex reg = new Regex(pattern);
            string[] result = reg.Split(line);
            RevertString(ref result);
            return result;
        }

        private string[] ReadHeader()
        {
            return this.ReadHeader(this.mReader);
        }

        /// <summary>
        /// The first line, the category row Validate checks, is read and discarded; the second line
        /// becomes the header. Returns null when the file has fewer than two lines.
        /// </summary>
        private string[] ReadHeader(StreamReader reader)
        {
            if (!reader.EndOfStream)
            {
                reader.ReadLine();
            }

            string headerStr = null;
            if (!reader.EndOfStream)
            {
                headerStr = reader.ReadLine();
            }

            if (null != headerStr)
            {
                return LineToArray(headerStr);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A line counts as empty when it is null, empty, or only separators and whitespace. For
        /// example, ",, ,," with a comma separator is empty, so Read skips it.
        /// </summary>
        private bool IsLineEmpty(string str)
        {
            if (string.IsNullOrEmpty(str)) return true;
            string testL = str.Replace(mSeparator, " ").Trim();

            if (string.IsNullOrEmpty(testL)) { return true; }

            return false;
        }

        /// <summary>
        /// Reads one record, which may span several physical lines, builds its node, attaches it
        /// below the parent GetParentFromBeforeNode picks, and makes it the new mCurrentNode.
        /// </summary>
        private void Read()
        {
            string line = mReader.ReadLine();
            if (IsLineEmpty(line)) { return; }

            // Judge whether you have read the full line, If not, read the next line until read the full line.
            char[] charLine = line.ToCharArray();
            string tmpLine = line;
            tmpLine = tmpLine.Replace("\"", "");
            char[] tempCharLine = tmpLine.ToCharArray();
            
            // The length difference is the number of quote characters. An odd count means a quoted
            // cell is still open, so the next physical line is appended after "\n". Example:
            // x,"first has one quote, so second",y is appended, giving two quotes and ending the
            // loop. At end of file the loop stops with whatever has been joined.
            while (Math.Abs(charLine.Length - tempCharLine.Length)%2 ==1)
            {
                tmpLine = mReader.ReadLine();
                if (tmpLine == null)
                {
                    break;
                }
                line = line + "\n" + tmpLine;

                tmpLine = line;
                charLine = line.ToCharArray();
                
                tmpLine = tmpLine.Replace("\"", "");
                tempCharLine = tmpLine.ToCharArray();

            }

            string[] lineParts = LineToArray(line);

            CSVImporterNode node = GetNodeFromLine(ref lineParts);

            // GetNodeFromLine runs first because it may call CreateGroupPath, which moves
            // mCurrentNode to the deepest group of the object's path so the parent search starts
            // there.
            CSVImporterNode findParentNode = GetParentFromBeforeNode(node, mCurrentNode);
            if (findParentNode != null)
            {
                node.Parent = findParentNode;
                findParentNode.AddChild(node);
                mCurrentNode = node;
            }
        }

        /// <summary>
        /// Pairs cell i with mHeader[i] up to the shorter of the two arrays and drops empty cells,
        /// so a missing key means a blank cell. A header name repeated with values in both columns
        /// makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> CreateAttributes(string[] strLine)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            for (int i = 0; i < mHeader.Length && i < strLine.Length; i++)
            {
                if (strLine[i] != null && strLine[i].Length > 0)
                {
                    attributes.Add(mHeader[i], strLine[i]);
                }
            }

            return attributes;
        }

        /// <summary>
        /// Builds a node from a record and updates the shared maps according to the Type column.
        /// Group rows record their path. Item or Object rows with a known subtype get an id and
        /// resolve waiting components. Component rows get IdRef now or are queued. Field rows pass
        /// through. Any other Type, including an Item with another subtype, throws. The node is
        /// returned unattached for Read to place.
        /// </summary>
        private CSVImporterNode GetNodeFromLine(ref string[] strLine)
        {
            Dictionary<string, string> attributes = CreateAttributes(strLine);
            CSVImporterNode node = new CSVImporterNode();	// Create a temp importer node
            node.AddAttributes(attributes);

            string group = node.GetAttributeValue("Group");
            string type = node.GetAttributeValue("Type");
            string subType = node.GetAttributeValue("Subtype");
            string wbs = node.GetAttributeValue("WBS");
            string concatWBS = node.GetAttributeValue("ConcatWBS");

            // The subtype may sit under "Subtype/Value" instead of "Subtype"; Field rows keep
            // their value in that same column.
            if (null == subType)
            {
                subType = node.GetAttributeValue("Subtype/Value");
            }

            if ("Group" == type)
            {
                if (string.IsNullOrEmpty(concatWBS))
                {
                    if (!IsLineEmpty(node.Name))
                    {
                        mGroupPathList.Add(group);
                    }
                }
                else
                {
                    // With WBS, the path is ConcatWBS with dots turned into backslashes, so 1.2
                    // becomes 1\2, the form CreateGroupPath checks.
                    this.mGroupPathList.Add(concatWBS.Replace(".", "\\"));
                }
            }
            else if (("Item" == type || "Object" == type) && ("Linear" == subType || "Area" == subType || "Count" == subType || "Volume" == subType || "Undefined" == subType))
            {
                string unionName = string.Empty;
                if (string.IsNullOrEmpty(concatWBS))
                {
                    if (!string.IsNullOrEmpty(node.Name))
                    {
                        // Creates any missing group nodes along the object's Group path, e.g. A\B,
                        // and moves mCurrentNode to the deepest of them.
                        if (null != group && !mGroupPathList.Contains(group))
                        {
                            CreateGroupPath(group, attributes);
                        }

                        if (!string.IsNullOrEmpty(group) && !mGroupPathList.Contains(group))
                        {
                            mErrorMsg = "";

                            throw new Exception(mErrorMsg);
                        }

                        // Path key without WBS: the group path plus the object name, e.g.
                        // A\B\Wall. With no Group it becomes a leading backslash plus the name.
                        unionName = group + "\\" + node.Name;
                    }
                }
                else
                {
                    // Path key with WBS: ConcatWBS minus its last segment, plus the WBS cell.
                    // Example: ConcatWBS 1.2.3 with WBS 3 gives parent path 1\2 and key 1\2\3.
                    // ConcatWBS 5 gives an empty parent path and key \5.
                    string tmpWbs = concatWBS.Replace(".", "\\");
                    if (tmpWbs.Contains("\\"))
                    {
                        tmpWbs = tmpWbs.Substring(0, tmpWbs.LastIndexOf("\\"));
                    }
                    else
                    {
                        tmpWbs = string.Empty;
                    }

                    if (!mGroupPathList.Contains(tmpWbs) && !string.IsNullOrEmpty(tmpWbs))
                    {
                        CreateGroupPath(tmpWbs, attributes);
                    }

                    unionName = tmpWbs + "\\" + wbs;
                }
                // Ids run 1, 2, 3 in file order, so after Add the count equals the new id, which
                // the next statement stores as Id. A repeated path key makes Add throw.
                mObjectMap.Add(unionName, mObjectMap.Count + 1);    // Assemble each new object, it is used to map ids.
                node.AddAttribute("Id", mObjectMap.Count.ToString());

                // Matches are gathered first and removed afterward because removing from a
                // Dictionary while enumerating it throws.
                List<CSVImporterNode> unResolvedComponentRemoveList = new List<CSVImporterNode>();  // Assemble a list of objects waiting to be removed
                foreach (KeyValuePair<CSVImporterNode, string> temp in mUnResolvedComponent)
                {
                    if (temp.Value == unionName)
                    {
                        unResolvedComponentRemoveList.Add(temp.Key);  // Assemble a list of objects waiting to be removed
                    }
                }

                foreach (CSVImporterNode unResolvedComponment in unResolvedComponentRemoveList)
                {
                    unResolvedComponment.AddAttribute("IdRef", mObjectMap[unionName].ToString());   // Component and Object match by the "ObjRef" header.
                    mUnResolvedComponent.Remove(unResolvedComponment);	// Move item from list
                }
            }
            else if ("Component" == type)
            {
                // ObjRef is compared with the path keys built for objects, e.g. A\B\Wall, so it
                // must use that form to match.
                string name = node.GetAttributeValue("ObjRef");
                if (mObjectMap.ContainsKey(name))
                {
                    node.AddAttribute("IdRef", mObjectMap[name].ToString());   // Component and Object match by the "ObjRef" header.
                }
                else
                {
                    // Queued until an object with this key appears later in the file; if none
                    // does, the component never receives an IdRef.
                    mUnResolvedComponent.Add(node, name);
                }
            }
            else if ("Field" != type)
            {
                mErrorMsg = "";
                throw new Exception(mErrorMsg);
            }

            return node;
        }

        /// <summary>
        /// Picks node's parent by walking up from beforeNode and ends at the root if nothing closer
        /// fits. Components and fields attach to the nearest preceding group or item, or share a
        /// preceding component's or field's parent. Items and groups without WBS attach to the
        /// nearest group whose Group path equals or backslash-prefixes theirs; a top-level group,
        /// or an item with no Group, goes to the root.
        /// </summary>
        private CSVImporterNode GetParentFromBeforeNode(CSVImporterNode node, CSVImporterNode beforeNode)
        {
            if (beforeNode.IsRoot)
            {
                return beforeNode;
            }
            if (node.NodeType == NodeType.Assembly || node.NodeType == NodeType.Field)
            {
                // It must be a assembly or a field
                if (beforeNode.NodeType == NodeType.Group)
                {
                    return beforeNode;
                }
                else if (beforeNode.NodeType == NodeType.Item)
                {
                    return beforeNode;
                }
                else if (beforeNode.NodeType == NodeType.Assembly)
                {
                    // The previous row was a sibling component or field, so they share its parent.
                    return beforeNode.Parent;
                }
                else if (beforeNode.NodeType == NodeType.Field)
                {
                    return beforeNode.Parent;
                }
            }
            else  // It must be a "item" or a "group"
            {
                if (string.IsNullOrEmpty(node.WBS))
                {
                    if (NodeType.Item == node.NodeType && string.IsNullOrEmpty(node.GetAttributeValue("Group")))
                    {
                        return RootNode(beforeNode);
                    }

                    if (beforeNode.NodeType == NodeType.Group)
                    {
                        // Example: node Group A\C with beforeNode group A\B fails both tests, so
                        // the walk moves up to A, where A\C starts with A\ and A is chosen. The
                        // trailing separator keeps A\BC from counting as a child of A\B.
                        if (node.GetAttributeValue("Group") == beforeNode.GetAttributeValue("Group")
                            || (node.GetAttributeValue("Group").StartsWith(beforeNode.GetAttributeValue("Group") + "\\", StringComparison.Ordinal)))
                        {
                            return beforeNode;
                        }
                    }

                    if (NodeType.Group == node.NodeType && !node.GetAttributeValue("Group").Contains("\\"))
                    {
                        return this.RootNode(beforeNode);
                    }
                }
                else
                {
                    // With WBS, the parent is the nearest preceding group whose ConcatWBS equals
                    // or is a dot-separated prefix of the node's ConcatWBS. A node with no dot in its ConcatWBS is
                    // top level.
                    if (NodeType.Item == node.NodeType && !node.ConcatWBS.Contains("."))
                    {
                        return RootNode(beforeNode);
                    }

                    if (beforeNode.NodeType == NodeType.Group && (node.ConcatWBS == beforeNode.ConcatWBS
                        || node.ConcatWBS.StartsWith(beforeNode.ConcatWBS + ".", StringComparison.Ordinal)))
                    {
                        return beforeNode;
                    }

                    if (NodeType.Group == node.NodeType && !node.ConcatWBS.Contains("."))
                    {
                        return this.RootNode(beforeNode);
                    }
                }
            }

            // Nothing fits at this level, so the previous node's parent is tried next; each call
            // moves one level up until the root returns itself.
            return this.GetParentFromBeforeNode(node, beforeNode.Parent);
        }

        /// <summary>
        /// Unquotes cells in place. A cell that both starts and ends with a quote loses those two
        /// characters, and then each doubled quote becomes one. Example: "say ""hi""" becomes say
        /// "hi". Cells with no quote are left unchanged.
        /// </summary>
        private void RevertString(ref string[] strArray)
        {
            for (int i = 0; i < strArray.Length; i++)
            {
                if (strArray[i].Contains(Quote.ToString()))
                {
                    int strLength = strArray[i].Length;
                    string strTemp = strArray[i];
                    if (strTemp.StartsWith(Quote.ToString()))
                    {
                        if (strTemp.EndsWith(Quote.ToString()))
                        {
                            strTemp = strTemp.Substring(1, strLength - 2);
                        }
                    }
                    strTemp = strTemp.Replace("\"\"", "\"");
                    strArray[i] = strTemp;
                }
            }
        }

        /// <summary>
        /// Makes every prefix of a backslash path exist as a group node, starting at the root. For
        /// A\B\C with only A present, it descends into A, creates A\B under it and A\B\C under
        /// that, and ends with mCurrentNode on the deepest group. New groups copy the triggering
        /// row's cells with Type and Group overwritten.
        /// </summary>
        private void CreateGroupPath(string groupPath, Dictionary<string, string> attributes)
        {
            CSVImporterNode tmpRootNode = this.DocumentNode;
            string currentPath = string.Empty;
            foreach (string groupOnePart in groupPath.Split('\\'))
            {
                if (currentPath.Length == 0)
                {
                    currentPath = groupOnePart;
                }
                else
                {
                    currentPath = currentPath + "\\" + groupOnePart;
                }

                if (!mGroupPathList.Contains(currentPath))
                {
                    mGroupPathList.Add(currentPath);
                    CSVImporterNode node = new CSVImporterNode();
                    // This writes into the row's attribute dictionary. The object node took its
                    // own copy of the entries in GetNodeFromLine, so its Type and Group are
                    // unchanged.
                    attributes["Type"] = "Group";
                    attributes["Group"] = currentPath;
                    node.AddAttributes(attributes);
                    if (tmpRootNode != null)
                    {
                        node.Parent = tmpRootNode;
                        tmpRootNode.AddChild(node);
                    }
                    tmpRootNode = node;
                }
                else
                {
                    // An existing path is looked up only among the current node's direct children;
                    // if no child matches, the walk stays where it is.
                    foreach (CSVImporterNode child in tmpRootNode.Children)
                    {
                        if (child.GetAttributeValue("Group") == currentPath)
                        {
                            tmpRootNode = child;
                            break;
                        }
                    }
                }
            }
            mCurrentNode = tmpRootNode;

        }

        private IList<string> StringArrayToList(string[] stringArray)
        {
            IList<string> list = new List<string>();
            foreach (string str in stringArray)
            {
                list.Add(str);
            }
            return list;
        }
    }
}
