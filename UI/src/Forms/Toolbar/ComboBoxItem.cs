/*
 * A combo box entry that pairs an index and an optional value with a caption. ToString returns the
 * caption, so any control that renders items through ToString shows that text.
 */
namespace Autodesk.Takeoff.UI.Forms.Toolbar
{
    class ComboBoxItem
    {
        private int mIndex;
        private object mValue;
        private string mCaption;

        public ComboBoxItem(int index, string caption, object value)
        {
            mIndex = index;
            mCaption = caption;
            mValue = value;
        }
        /// <summary>
        /// With this overload, Value is null.
        /// </summary>
        public ComboBoxItem(int index, string caption)
        {
            mIndex = index;
            mCaption = caption;
            mValue = null;
        }
        public int Index
        {
            get
            {
                return mIndex;
            }
        }
        public override string ToString()
        {
            return mCaption;
        }

        public object Value
        {
            get
            {
                return mValue;
            }
        }
    }
}
