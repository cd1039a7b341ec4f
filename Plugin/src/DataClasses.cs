using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Color;

namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// Generic group/item container.
    /// </summary>
    public class TakeoffTemplateImportEntity
    {
        /// <summary>
        /// Constructs element of the object.
        /// </summary>
        public TakeoffTemplateImportEntity()
        {
            // Both dictionaries are created here, so the add, remove and enumerator members never
            // start out with a null collection.
            mFields = new Dictionary<string,TakeoffTemplateImportItemField>();
            mParameters = new Dictionary<string,TakeoffTemplateImportItemCatalogParameter>();
        }

        public string Id { get { return mId; } set { mId = value; } }
        public string Name { get { return mName; } set { mName = value; } }
        public string WBS { get { return mWBS; } set { mWBS = value; } }
        public string Remarks { get { return mRemarks; } set { mRemarks = value; } }

        /// <summary>
        /// false - if the item must be pulled-out of its container and left-out.
        /// </summary>
        public bool Needed { get { return isNeeded; } set { isNeeded = value; } }

        /// <summary>
        /// Parent accessor.
        /// </summary>
        public TakeoffTemplateImportEntity Parent { get { return mParent; } set { mParent = value; } }

        /// <summary>
        /// Add user-defined field to the container.
        /// </summary>
        /// <param name="key">unique name</param>
        /// <param name="field">field object instance</param>
        public void AddUserField(string key, TakeoffTemplateImportItemField field)
        {
            // A duplicate key throws ArgumentException and keeps the existing field. Nothing here
            // overwrites a user field.
            if (mFields.ContainsKey(key))
                throw new ArgumentException(String.Format("Item '{0}' already exists", key));
            
            mFields.Add(key, field);
        }

        /// <summary>
        /// Add catalog parameter to the container.
        /// </summary>
        /// <param name="key">unique name</param>
        /// <param name="param">catalog parameter object instance</param>
        public void AddCatalogParameter(string key, TakeoffTemplateImportItemCatalogParameter param)
        {
            // A duplicate key throws ArgumentException. Use UpdateCatalogParameter when an
            // existing entry should be overwritten.
            if (mParameters.ContainsKey(key))
                throw new ArgumentException(String.Format("Parameter '{0}' already exists", key));

            mParameters.Add(key, param);
        }
        /// <summary>
        /// Adds or replaces a catalog parameter. Unlike AddCatalogParameter, this never throws for
        /// a key that already exists.
        /// </summary>
        public void UpdateCatalogParameter(string key, TakeoffTemplateImportItemCatalogParameter param)
        {
            if (mParameters.ContainsKey(key))
            {
                mParameters[key] = param;
            }
            else
            {
                mParameters.Add(key, param);
            }
        }

        /// <summary>
        /// Remove user-defined field from container.
        /// </summary>
        /// <param name="key">unique name</param>
        public void RemoveUserField(string key)
        {
            // The return straight after Remove ends the loop. Moving the enumerator on after the
            // dictionary has changed would throw InvalidOperationException.
            foreach (KeyValuePair<string, TakeoffTemplateImportItemField> kvp in mFields)
            {
                if (kvp.Key == key)
                {
                    mFields.Remove(kvp.Key);
                    return;
                }
            }
            // Reached only when no key matched, so removing an absent field is an error rather
            // than a no-op.
            throw new ArgumentException(String.Format("Item '{0}' does not exist", key));
        }

        /// <summary>
        /// Remove catalog parameter from container.
        /// </summary>
        /// <param name="key">unique name</param>
        public void RemoveCatalogParameter(string key)
        {
            // As with user fields, the loop is left right after Remove, because the dictionary
            // can't be enumerated once it has changed.
            foreach (KeyValuePair<string, TakeoffTemplateImportItemCatalogParameter> kvp in mParameters)
            {
                if (kvp.Key == key)
                {
                    mParameters.Remove(key);
                    return;
                }
            }
            // An absent key throws ArgumentException.
            throw new ArgumentException(String.Format("Parameter '{0}' does not exist", key));
        }

        /// <summary>
        /// Enumerator for all user fields.
        /// </summary>
        public Dictionary<string, TakeoffTemplateImportItemField>.Enumerator UserFieldsEnumerator { get { return mFields.GetEnumerator(); } }

        /// <summary>
        /// All catalog parameters.
        /// </summary>
        public Dictionary<string, TakeoffTemplateImportItemCatalogParameter> CatalogParameters
        {
            get
            {
                // The setter accepts null. A later read then replaces it with a new empty
                // dictionary, so callers of this property never receive null.
                if (mParameters == null)
                    mParameters = new Dictionary<string, TakeoffTemplateImportItemCatalogParameter>();

                return mParameters;
            }
            set
            {
                mParameters = value;
            }
        }
        
        public Dictionary<string, TakeoffTemplateImportItemCatalogParameter>.Enumerator CatalogParametersEnumerator { get { return mParameters.GetEnumerator(); } }

        /// <summary>
        /// Entities are kept by default. Only an explicit false marks one to be left out.
        /// </summary>
        private bool isNeeded = true;

        private string              mId;
        private string              mName;
        private string              mWBS;
        private string              mRemarks;
        private TakeoffTemplateImportEntity        mParent;
        private Dictionary<string, TakeoffTemplateImportItemField>  mFields;
        private Dictionary<string, TakeoffTemplateImportItemCatalogParameter> mParameters;
    }

    /// <summary>
    /// Generic group container object (can have subgroups and subitems in it).
    /// </summary>
    public class TakeoffTemplateImportGroup : TakeoffTemplateImportEntity, IEnumerable<TakeoffTemplateImportEntity>
    {
        /// <summary>
        /// Constructs the object instance to be empty.
        /// </summary>
        public TakeoffTemplateImportGroup()
            : base()
        {
            // Groups and items share one ordered list, so their relative order is kept for
            // enumeration and GetAt.
            mChildren = new List<TakeoffTemplateImportEntity>();
        }

        /// <summary>
        /// Append subgroup to current one.
        /// </summary>
        /// <param name="group">Object instance</param>
        public void AppendGroup(TakeoffTemplateImportGroup group)
        {
            // Null and a group already present (same reference) are ignored silently. Parent is
            // set only when the group is actually added.
            if (null != group && !mChildren.Contains(group))
            {
                mChildren.Add(group);
                group.Parent = this;
            }
        }

        /// <summary>
        /// Removes subgroup from current one.
        /// </summary>
        /// <param name="group">Object instance to remove</param>
        public void RemoveGroup(TakeoffTemplateImportGroup group)
        {
            // Parent is cleared only when the group was a child of this container, so removing a
            // stranger doesn't touch its Parent.
            if (null != group && mChildren.Contains(group))
            {
                mChildren.Remove(group);
                group.Parent = null;
            }
        }

        /// <summary>
        /// Appends subitem to current one.
        /// </summary>
        /// <param name="obj">Object instance to append</param>
        public void AppendItem(TakeoffTemplateImportItem obj)
        {
            // Same rules as AppendGroup: null and repeats are ignored, and Parent is set only on a
            // real add.
            if (null != obj && !mChildren.Contains(obj))
            {
                mChildren.Add(obj);
                obj.Parent = this;
            }
        }

        /// <summary>
        /// Removes subitem from the current one.
        /// </summary>
        /// <param name="obj">Object instance to remove</param>
        public void RemoveItem(TakeoffTemplateImportItem obj)
        {
            // Parent is cleared only for an item that was actually removed from this group.
            if (null != obj && mChildren.Contains(obj))
            {
                mChildren.Remove(obj);
                obj.Parent = null;
            }
        }

        /// <summary>
        /// Gets child item at the specifieed index.
        /// </summary>
        /// <param name="nIndex">Index at which to extract</param>
        /// <returns>item</returns>
        public TakeoffTemplateImportEntity GetAt(int nIndex)
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException from List.
            return mChildren[nIndex];
        }

        /// <summary>
        /// Count of subitems.
        /// </summary>
        public int Count
        {
            get
            {
                return mChildren.Count;
            }
        }

        /// <summary>
        /// Performs code-cast of item to the subobject.
        /// </summary>
        /// <param name="item">Item to cast</param>
        /// <param name="type">Type to cast to</param>
        /// <returns>success flag</returns>
        public bool ConvertUndefinedChildToType(TakeoffTemplateImportUndefinedItem item, string type)
        {
            // Type names match case-sensitively and only in lower case. Any other name returns
            // false and leaves the child as it is.
            if (mChildren.Contains(item))
            {
                TakeoffTemplateImportItem newItem = null;
                switch (type)
                {
                    case "area":
                        newItem = new TakeoffTemplateImportAreaItem();
                        break;
                    case "count":
                        newItem = new TakeoffTemplateImportCountItem();
                        break;
                    case "linear":
                        newItem = new TakeoffTemplateImportLinearItem();
                        break;
                    case "volume":
                        newItem = new TakeoffTemplateImportVolumeItem();
                        break;
                    default:
                        return false;
                }
                if (null != newItem)
                {
                    // The new typed item takes the undefined item's data and replaces it in the
                    // same slot, so the sibling order doesn't change.
                    newItem.CopyFrom(item);
                    mChildren[mChildren.IndexOf(item)] = newItem;
                    // The parent is taken from the replaced item, which is this group because it
                    // was found among its children.
                    newItem.Parent = item.Parent;
                }
            }
            return true;
        }

        #region Enumerator implementation

        public IEnumerator<TakeoffTemplateImportEntity> GetEnumerator()
        {
            return mChildren.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mChildren.GetEnumerator();
        }
        #endregion

        private List<TakeoffTemplateImportEntity> mChildren;
    }

    /// <summary>
    /// Topmost group in the hierarchy.
    /// </summary>
    public class TakeoffTemplateImportRoot : TakeoffTemplateImportGroup
    {
        /// <summary>
        /// Path to physical file if retrieved from the file.
        /// </summary>
        public string Path { get { return mPath; } set { mPath = value; } }
        
        /// <summary>
        /// Currency Symbol of Template ("$" if not specified).
        /// </summary>
        public string TemplateCurrency
        {
            get
            {
                // A whitespace-only currency counts as unset too. The "$" fallback is written
                // back, so later reads return the stored value.
                if (String.IsNullOrEmpty(mTemplateCurrency) || String.Empty == mTemplateCurrency.Trim())
                    mTemplateCurrency = "$";

                return mTemplateCurrency;
            }
            set { mTemplateCurrency = value; }
        }
        
        private string  mPath = String.Empty;
        private string mTemplateCurrency = String.Empty;
    }

    /// <summary>
    /// Base class of template items.
    /// </summary>
    public class TakeoffTemplateImportItem : TakeoffTemplateImportEntity
    {
        /// <summary>
        /// Index of Quantity in Cost Equation.
        /// </summary>
        public enum BaseQuantityIndexType
        {
            /// <summary>
            /// The values are explicit and the defaults below rely on 0 meaning Quantity1. Keep the
            /// numbering stable.
            /// </summary>
            Quantity1 = 0,
            Quantity2 = 1,
            One = 2,
            Hours = 3
        };


        #region Construction/Initialization


        /// <summary>
        /// Constructor for usage in containment classes (i.e. no direct instantiation).
        /// </summary>
        protected TakeoffTemplateImportItem()
        {
            // Components are kept as a list of pairs rather than a dictionary, so ids may repeat
            // and insertion order is preserved.
            mComponents = new List<KeyValuePair<string, TakeoffTemplateImportComponent>>();
        }

        #endregion


        /// <summary>
        /// Cost in time (time * m_nTime / labor hour).
        /// </summary>
        public double TimeCost { get { return mTimeCost; } set { mTimeCost = value; } }

        /// <summary>
        /// Unit cost (currency/uom).
        /// </summary>
        public double UnitCost { get { return mUnitCost; } set { mUnitCost = value; } }

        /// <summary>
        /// Labor item cost (currency/uom).
        /// </summary>
        public double LaborCost { get { return mLaborCost; } set { mLaborCost = value; } }

        /// <summary>
        /// Subcontractor item cost (currency/uom).
        /// </summary>
        public double SubcontractorCost { get { return mSubcontractorCost; } set { mSubcontractorCost = value; } }
        
        /// <summary>
        /// Equipment item cost (currency/uom).
        /// </summary>
        public double EquipmentCost { get { return mEquipmentCost; } set { mEquipmentCost = value; } }

        /// <summary>
        /// Index of quantity to which unit cost (1st cost element) is applied in cost equation.
        /// </summary>
        public BaseQuantityIndexType BaseQuantityIndex { get { return mBaseQuantityIndex; } set { mBaseQuantityIndex = value; } }

        /// <summary>
        /// Index of quantity to which time cost (1st cost element) is applied  in cost equation.
        /// </summary>
        public BaseQuantityIndexType TimeQuantityIndex { get { return mTimeQuantityIndex; } set { mTimeQuantityIndex = value; } }

        /// <summary>
        /// Index of quantity to which material cost (1st cost element) is applied  in cost equation.
        /// </summary>
        public BaseQuantityIndexType MaterialQuantityIndex { get { return mMaterialQuantityIndex; } set { mMaterialQuantityIndex = value; } }

        /// <summary>
        /// Index of quantity to which labor cost (1st cost element) is applied in cost equation.
        /// </summary>
        public BaseQuantityIndexType LaborQuantityIndex { get { return mLaborQuantityIndex; } set { mLaborQuantityIndex = value; } }

        /// <summary>
        /// Index of quantity to which subcontractor cost (1st cost element) is applied  in cost equation.
        /// </summary>
        public BaseQuantityIndexType SubcontractorQuantityIndex { get { return mSubcontractorQuantityIndex; } set { mSubcontractorQuantityIndex = value; } }

        /// <summary>
        /// Index of quantity to which equipment cost (1st cost element) is applied  in cost equation.
        /// </summary>
        public BaseQuantityIndexType EquipmentQuantityIndex { get { return mEquipmentQuantityIndex; } set { mEquipmentQuantityIndex = value; } }
        
        /// <summary>
        /// Color of the item.
        /// </summary>
        /// <remarks>If alpha not specified, then it is assigned colorwheel value</remarks>
        public Color Color 
        {
            get
            {
                Color cl = Color.Empty;
                bool bChanged = false;
                // An unset colour is not stored. Each read takes the current wheel colour and
                // advances the wheel, so repeated reads give different colours until one is
                // assigned.
                if (Color.Empty == mColor)
                {
                    cl = Color.FromArgb( TakeoffUISettings.Colors.DefaultAlpha, ColorWheel.CurrentColor);
                    ColorWheel.MoveToNextColor();
                    return cl;
                }

                cl = mColor;
                // Alpha 0 counts as "alpha not specified". RGB is kept, the default alpha is
                // applied, and the result is stored so this happens only once.
                if (cl.A == 0)
                {
                    cl = Color.FromArgb(TakeoffUISettings.Colors.DefaultAlpha, cl.R, cl.G, cl.B);
                        bChanged = true;
                    }
               
                if (bChanged)
                    return mColor = cl;
                
                return cl;
            }
            set { mColor = value; }
        }

        /// <summary>
        /// First Quantity.
        /// </summary>
        public double Quantity1 { get { return mQuantity1; } set { mQuantity1 = value; } }

        /// <summary>
        /// Quantity1 UOM.
        /// </summary>
        public string QuantityUOM1 { get { return mQuantityUOM1; } set { mQuantityUOM1 = value; } }

        /// <summary>
        /// Quantity1 Type.
        /// </summary>
        public string Quantity1Type
        {
            get
            {
                return mQuantity1Type;
            }
            set
            {
                mQuantity1Type = value;

                // A default unit is filled in only if QuantityUOM1 is still null when the type is
                // set. To keep an explicit unit, assign it before the type. An unrecognised or
                // differently cased type leaves the unit null.
                if (mQuantityUOM1 == null)
                {
                    if (mQuantity1Type == "Count")
                    {
                        mQuantityUOM1 = "EA";
                    }
                    else if (mQuantity1Type == "Linear")
                    {
                        mQuantityUOM1 = "FT";
                    }
                    else if (mQuantity1Type == "Area")
                    {
                        mQuantityUOM1 = "SQ. FT";
                    }
                    else if (mQuantity1Type == "Volume")
                    {
                        mQuantityUOM1 = "CUBIC FT";
                    }
                }
            }
        }

        /// <summary>
        /// Second Quantity.
        /// </summary>
        public double Quantity2 { get { return mQuantity2; } set { mQuantity2 = value; } }

        /// <summary>
        /// Quantity2 UOM.
        /// </summary>
        public string QuantityUOM2 { get { return mQuantityUOM2; } set { mQuantityUOM2 = value; } }

        /// <summary>
        /// Quantity2 Type.
        /// </summary>
        public string Quantity2Type
        {
            get
            {
                return mQuantity2Type;
            }
            set
            {
                mQuantity2Type = value;

                // Same rule as Quantity1Type: the default applies only while QuantityUOM2 is null,
                // and only for the four exact type names.
                if (mQuantityUOM2 == null)
                {
                    if (mQuantity2Type == "Count")
                    {
                        mQuantityUOM2 = "EA";
                    }
                    else if (mQuantity2Type == "Linear")
                    {
                        mQuantityUOM2 = "FT";
                    }
                    else if (mQuantity2Type == "Area")
                    {
                        mQuantityUOM2 = "SQ. FT";
                    }
                    else if (mQuantity2Type == "Volume")
                    {
                        mQuantityUOM2 = "CUBIC FT";
                    }
                }
            }
        }

        /// <summary>
        /// UOM of time.
        /// </summary>
        public string TimeUom { get { return mTimeUom; } set { mTimeUom = value; } }

        /// <summary>
        /// Item description.
        /// </summary>
        public string Description { get { return mDescription; } set { mDescription = value; } }



        /// <summary>
        /// Add item distribution.
        /// </summary>
        /// <param name="id">Object ID</param>
        /// <param name="component">Object formulae</param>
        public void AddComponent(string id, TakeoffTemplateImportComponent component)
        {
            // Duplicate ids are allowed. Components are appended and keep insertion order.
            mComponents.Add(new KeyValuePair<string,TakeoffTemplateImportComponent>(id, component));
        }

        /// <summary>
        /// Removes Group/Item distributions.
        /// </summary>
        /// <param name="id">ID of component to remove</param>
        public void RemoveComponent(string id)
        {
            // Only the first component with a matching id is removed. Returning at once avoids
            // advancing the enumerator over the changed list.
            foreach (KeyValuePair<string, TakeoffTemplateImportComponent> kvp in mComponents)
            {
                if (kvp.Key == id)
                {
                    mComponents.Remove(kvp);
                    return;
                }
            }
            // An id with no component throws ArgumentException.
            throw new ArgumentException(String.Format("Item '{0}' does not exist", id));
        }

        /// <summary>
        /// Enumerator of componenets.
        /// </summary>
        public List<KeyValuePair<string, TakeoffTemplateImportComponent>>.Enumerator ComponentsEnumerator { get { return mComponents.GetEnumerator(); } }

        /// <summary>
        /// Copies data from another object.
        /// </summary>
        /// <remarks>Needed for DT allocation from Undefined items</remarks>
        /// <param name="item">Item object to copy from</param>
        public void CopyFrom(TakeoffTemplateImportItem item)
        {
            // Used to turn an undefined item into a typed one. Only the members assigned below are
            // carried over.
            Id = item.Id;
            Name = item.Name;
            Remarks = item.Remarks;
            Needed = item.Needed;
            TimeCost = item.TimeCost;
            UnitCost = item.UnitCost;
            LaborCost = item.LaborCost;
            SubcontractorCost = item.SubcontractorCost;
            EquipmentCost = item.EquipmentCost;
            BaseQuantityIndex = item.BaseQuantityIndex;
            TimeQuantityIndex = item.TimeQuantityIndex;
            MaterialQuantityIndex = item.MaterialQuantityIndex;
            LaborQuantityIndex = item.LaborQuantityIndex;
            SubcontractorQuantityIndex = item.SubcontractorQuantityIndex;
            EquipmentQuantityIndex = item.EquipmentQuantityIndex;
            // Reading the source Color on an unset colour takes a wheel colour and advances the
            // wheel. This assignment then fixes that colour on the new item.
            Color = item.Color;
            Quantity1 = item.Quantity1;
            // The unit is copied before the type, so a source unit survives. When the source unit
            // is null, the type setter fills in its default.
            QuantityUOM1 = item.QuantityUOM1;
            Quantity1Type = item.Quantity1Type;
            Quantity2 = item.Quantity2;
            // Same order as Quantity1: unit first, then type, so the type setter only fills in a
            // unit that is still null.
            QuantityUOM2 = item.QuantityUOM2;
            Quantity2Type = item.Quantity2Type;
            TimeUom = item.TimeUom;
            Description = item.Description;
        }

        private double mTimeCost;
        private double mUnitCost;
        private double mLaborCost;
        private double mSubcontractorCost;
        private double mEquipmentCost;
        /// <summary>
        /// 0 is BaseQuantityIndexType.Quantity1, so every cost applies to the first quantity unless
        /// set otherwise.
        /// </summary>
        private BaseQuantityIndexType mBaseQuantityIndex = 0;
        private BaseQuantityIndexType mTimeQuantityIndex = 0;
        private BaseQuantityIndexType mMaterialQuantityIndex = 0;
        private BaseQuantityIndexType mLaborQuantityIndex = 0;
        private BaseQuantityIndexType mSubcontractorQuantityIndex = 0;
        private BaseQuantityIndexType mEquipmentQuantityIndex = 0;

        /// <summary>
        /// Color.Empty marks "no colour given" and triggers the colour wheel in the getter.
        /// </summary>
        private Color mColor = Color.Empty;
        private double mQuantity1;
        private string mQuantityUOM1;
        private string mQuantity1Type;
        private double mQuantity2;
        private string mQuantityUOM2;
        private string mQuantity2Type;
        private string mTimeUom;
        private string mDescription = String.Empty;

        private List<KeyValuePair<string, TakeoffTemplateImportComponent>> mComponents;
    }

    public class TakeoffTemplateImportItemCatalogParameter
    {
        #region Construction/Initialization 

        public TakeoffTemplateImportItemCatalogParameter(string value, string units, int type)
        {
            Units = units;
            Value = value;
            Type = type;
        }
        protected TakeoffTemplateImportItemCatalogParameter() {}
        #endregion

        #region Public Accessors 
        public string Value { get { return mValue; } set { mValue = value; } }
        public string Units { get { return mUnits; } set { mUnits = value; } }
        public int Type { get { return mType; } set { mType = value; } }
        #endregion

        #region Private Members

        protected string mValue;
        protected string mUnits;
        protected int mType;

        #endregion

    }

    public class TakeoffTemplateImportItemField
    {
        #region Construction/Initialization 
        public TakeoffTemplateImportItemField(string value)
        {
            Value = value;
        }
        protected TakeoffTemplateImportItemField() {}
        #endregion

        #region Public Accessors 
        public string Value { get { return mValue; } set { mValue = value; } }
        #endregion

        #region Private Members 

        protected string mValue;

        #endregion
    }

    public class TakeoffTemplateImportCountItem : TakeoffTemplateImportItem
    {
        public int Symbol
        {
            get { return mSymbol; }
            set { mSymbol = value; }
        }

        public int SymbolSize
        {
            // Values outside 1..72, including the unset 0, read back as 4. The stored value is not
            // changed, e.g. setting 100 reads as 4.
            get { return 1 <= mSymbolSize && mSymbolSize <= 72 ? mSymbolSize : 4; }
            set { mSymbolSize = value; }
        }

        public double Length
        {
            get { return mLength; }
            set { mLength = value; }
        }

        public double Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        public double Thickness
        {
            get { return mThickness; }
            set { mThickness = value; }
        }

        public string LengthUOM
        {
            get { return mLengthUOM; }
            set { mLengthUOM = value; }
        }

        public string HeightUOM
        {
            get { return mHeightUOM; }
            set { mHeightUOM = value; }
        }

        public string ThicknessUOM
        {
            get { return mThicknessUOM; }
            set { mThicknessUOM = value; }
        }

        public TakeoffTemplateImportCountItem() {}

        private double mLength;
        private double mHeight;
        private double mThickness;
        private string mLengthUOM;
        private string mHeightUOM;
        private string mThicknessUOM;
        private int mSymbol;
        private int mSymbolSize;


    }

    public class TakeoffTemplateImportLinearItem : TakeoffTemplateImportItem
    {
        public double Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        public double Thickness
        {
            get { return mThickness; }
            set { mThickness = value; }
        }

        public string HeightUOM
        {
            get { return mHeightUOM; }
            set { mHeightUOM = value; }
        }

        public string ThicknessUOM
        {
            get { return mThicknessUOM; }
            set { mThicknessUOM = value; }
        }

        public TakeoffTemplateImportLinearItem() {}

        private double mHeight;
        private double mThickness;
        private string mHeightUOM;
        private string mThicknessUOM;

    }

    public class TakeoffTemplateImportAreaItem : TakeoffTemplateImportItem
    {
        public double Thickness
        {
            get { return mThickness; }
            set { mThickness = value; }
        }

        public string ThicknessUOM
        {
            get { return mThicknessUOM; }
            set { mThicknessUOM = value; }
        }

        public string Hatch
        {
            get { return mHatch; }
            set { mHatch = value; }
        }

        public double Angle
        {
            get { return mAngle; }
            set { mAngle = value; }
        }

        public double Scale
        {
            get { return mScale; }
            set { mScale = value; }
        }

        public TakeoffTemplateImportAreaItem() {}


        private double mThickness;
        private string mThicknessUOM;
        private double mAngle;
        /// <summary>
        /// Scale starts at 1, not 0, so an area item whose template gives no scale keeps a neutral
        /// factor.
        /// </summary>
        private double mScale = 1;
        private string mHatch;
    }

    public class TakeoffTemplateImportVolumeItem : TakeoffTemplateImportItem
    {
        public TakeoffTemplateImportVolumeItem() {}
    }

    public class TakeoffTemplateImportUndefinedItem : TakeoffTemplateImportItem
    {
        public TakeoffTemplateImportUndefinedItem() {}
    }

    public class TakeoffTemplateImportComponent
    {
        public TakeoffTemplateImportComponent() { }

        /// <summary>
        /// ItemId.
        /// </summary>
        public string ItemId { get { return mItemId; } set { mItemId = value; } }

        /// <summary>
        /// Formula for cost distribution in net area/length/etc.
        /// </summary>
        public string Formula { get { return mFormula; } set { mFormula = value; } }

        /// <summary>
        /// Units of the formula.
        /// </summary>
        public string Units { get { return mUnits; } set { mUnits = value; } }

        /// <summary>
        /// Waste distribution in net area/length/etc.
        /// </summary>
        public string Formula2
        { get { return mFormula2; } set { mFormula2 = value; } }

        public string Units2
        { get { return mUnits2; } set { mUnits2 = value; } }

        private string mItemId;
        private string mFormula;
        private string mUnits;
        private string mFormula2;
        private string mUnits2;
    }

}
