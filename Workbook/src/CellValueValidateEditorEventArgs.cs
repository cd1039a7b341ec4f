/*
 * Carries the result of validating a cell value, which is a value, a validity flag and error text;
 * all three stay writable after construction, so any receiver of the event can replace them.
 */
using System;
namespace Autodesk.Takeoff.Workbook
{
    public class CellValueValidateEditorEventArgs : EventArgs
    {
        private string mErrorText;
        private bool mValid;
        private object mValue;

        /// <summary>
        /// Stores the three arguments as given, with no checks, so errorText and value may be null.
        /// </summary>
        public CellValueValidateEditorEventArgs(string errorText, bool valid, object value)
        {
            mErrorText = errorText;
            mValid = valid;
            mValue = value;
        }

        public string ErrorText
        {
            get { return mErrorText; }
            set { mErrorText = value; }
        }

        public bool Valid
        {
            get { return mValid; }
            set { mValid = value; }
        }

        public object Value
        {
            get { return mValue; }
            set { mValue = value; }
        }
    }
}
