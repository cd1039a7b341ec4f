/*
 * One template row, or the root, held as a dictionary of column name to cell value plus Parent and
 * Children links. NodeType and Name are derived from the Type, Group, Item and Object entries on
 * first use and then cached, while WBS and ConcatWBS are reread from the attributes on each call.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Plugin.CSV
{
    internal class CSVImporterNode
    {
        private bool mIsRoot = false;
        private string mName = string.Empty;
        private string mWBS = string.Empty;
        private string mConcatWBS = string.Empty;
        private CSVImporterNode mParent = null;
        private List<CSVImporterNode> mChildren = new List<CSVImporterNode>();
        private Dictionary<string, string> mAttributes = new Dictionary<string, string>();
        private NodeType mNodeType = NodeType.Unknown;
        #region Property

        public bool IsRoot
        {
            get { return mIsRoot; }
            set { mIsRoot = value; }
        }

        public NodeType NodeType
        {
            get
            {
                // Computed only while the kind is Unknown and a Type entry exists, so the
                // attribute-less root stays Unknown and a later change to Type does not alter a
                // cached kind. Component rows map to Assembly, and Object rows to Item.
                if (NodeType.Unknown == mNodeType && mAttributes.ContainsKey("Type"))
                {
                    if ("Group" == mAttributes["Type"] || IsRoot)
                    {
                        mNodeType = NodeType.Group;
                    }
                    else if ("Item" == mAttributes["Type"] || "Object" == mAttributes["Type"])
                    {
                        mNodeType = NodeType.Item;
                    }
                    else if ("Component" == mAttributes["Type"])
                    {
                        mNodeType = NodeType.Assembly;
                    }
                    else if ("Field" == mAttributes["Type"])
                    {
                        mNodeType = NodeType.Field;
                    }
                    else
                    {
                        mNodeType = NodeType.Unknown;
                    }
                }

                return mNodeType;
            }
        }

        public string ConcatWBS
        {
            get
            {
                if (mAttributes.ContainsKey("ConcatWBS"))
                {
                    this.mConcatWBS = mAttributes["ConcatWBS"];
                }
                return mConcatWBS;
            }
        }

        public string WBS
        {
            get
            {
                if (mAttributes.ContainsKey("WBS"))
                {
                    this.mWBS = mAttributes["WBS"];
                }

                return mWBS;
            }
        }

        public string Name
        {
            get
            {
                // A group's name is the last segment of its Group path, so A\B\Doors gives Doors;
                // an item takes Item, else Object. The name is recomputed on each call until a
                // non-empty value is found.
                if (this.NodeType == NodeType.Group && mName == string.Empty)
                {
                    if (!mIsRoot && mAttributes.ContainsKey("Group"))
                    {
                        string tmpName = mAttributes["Group"];
                        if (tmpName.Contains("\\"))
                        {
                            tmpName = tmpName.Substring(tmpName.LastIndexOf("\\") + 1);
                        }
                        mName = tmpName;
                    }
                }
                else if(this.NodeType == NodeType.Item && mName == string.Empty)
                {
                    if (mAttributes.ContainsKey("Item"))
                    {
                        mName = mAttributes["Item"];
                    }
                    else if (mAttributes.ContainsKey("Object"))
                    {
                        mName = mAttributes["Object"];
                    }
                }
                return mName;
            }
        }

        public CSVImporterNode Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public List<CSVImporterNode> Children
        {
            get { return mChildren; }
        }

        #endregion

        #region Public Methods

        public void AddChild(CSVImporterNode child)
        {
            this.mChildren.Add(child);
        }

        /// <summary>
        /// Only keys not yet present are copied, so the first value stored for a key wins.
        /// </summary>
        public void AddAttributes(Dictionary<string, string> attributes)
        {
            foreach (KeyValuePair<string, string> keyPair in attributes)
            {
                if (!mAttributes.ContainsKey(keyPair.Key))
                {
                    mAttributes.Add(keyPair.Key, keyPair.Value);
                }
            }
        }

        public void AddAttribute(string key, string value)
        {
            // Unlike AddAttributes and SetAttributeValue, an existing key makes Dictionary.Add
            // throw.
            this.mAttributes.Add(key, value);
        }

        /// <summary>
        /// Returns null for absent keys. Callers use this to tell blank cells, which
        /// CreateAttributes drops, from filled ones.
        /// </summary>
        public string GetAttributeValue(string key)
        {
            if (mAttributes.ContainsKey(key))
            {
                return mAttributes[key];
            }

            return null;
        }

        public void SetAttributeValue(string key, string value)
        {
            if (mAttributes.ContainsKey(key))
            {
                mAttributes[key] = value;
            }
            else
            {
                mAttributes.Add(key, value);
            }
        }
        #endregion
    }
}
