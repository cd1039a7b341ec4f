/*
 * Describes one choice of a date-modified filter: a built-in span kind, its display text from
 * resources, the span length and a caller-supplied index. The constructor maps the BuiltInTimeSpan
 * value to text and length through InitData, and InTimeSpan then tests an elapsed time against
 * that length. The properties let the text, length and index change afterwards, while the built-in
 * kind stays as set.
 */
using System;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    public class ModifiedTimeSpan
    {
        private string mUIString;
        private TimeSpan mTimeSpan;
        private int mIndex;
        private BuiltInTimeSpan mBuiltInTimeSpan;

        public BuiltInTimeSpan BuiltInTimeSpan
        {
            get { return mBuiltInTimeSpan; }
        }
        
        public ModifiedTimeSpan(BuiltInTimeSpan builtInTimeSpan, int index)
        {
            InitData(builtInTimeSpan, index);
        }

        /// <summary>
        /// Inclusive: an elapsed time of exactly 24 hours is inside Last24Hours, and AnyTime uses
        /// TimeSpan.MaxValue so every span matches.
        /// </summary>
        public bool InTimeSpan(TimeSpan timeSpan)
        {
            return timeSpan <= mTimeSpan;
        }

        public override string ToString()
        {
            return mUIString;
        }

        private void InitData(BuiltInTimeSpan builtInTimeSpan, int index)
        {
            switch (builtInTimeSpan)
            {
                case BuiltInTimeSpan.AnyTime:
                    InitData(Properties.Resources.STR_DateModified_AnyTime, TimeSpan.MaxValue, builtInTimeSpan, index);
                    break;
                case BuiltInTimeSpan.Last24Hours:
                    InitData(Properties.Resources.STR_DateModified_Last24Hours, new TimeSpan(24, 0, 0), builtInTimeSpan, index);
                    break;
                case BuiltInTimeSpan.Last36Hours:
                    InitData(Properties.Resources.STR_DateModified_Last36Hours, new TimeSpan(36, 0, 0), builtInTimeSpan, index);
                    break;
                case BuiltInTimeSpan.Last48Hours:
                    InitData(Properties.Resources.STR_DateModified_Last48Hours, new TimeSpan(48, 0, 0), builtInTimeSpan, index);
                    break;
                case BuiltInTimeSpan.PastWeek:
                    // This constructor takes days, hours, minutes and seconds, so this is 7 days,
                    // or 168 hours.
                    InitData(Properties.Resources.STR_DateModified_PastWeek, new TimeSpan(7, 0, 0, 0), builtInTimeSpan, index);
                    break;
                // Unknown enum values fall back to AnyTime, and AnyTime rather than the passed
                // value is stored as the kind.
                default:
                    InitData(Properties.Resources.STR_DateModified_AnyTime, TimeSpan.MaxValue, BuiltInTimeSpan.AnyTime, index);
                    break;
            }
        }

        /// <summary>
        /// The index is stored as given, with no range check.
        /// </summary>
        private void InitData(string uiString, TimeSpan timeSpan, BuiltInTimeSpan builtInTimeSpan, int index)
        {
            mUIString = uiString;
            mTimeSpan = timeSpan;
            mBuiltInTimeSpan = builtInTimeSpan;
            mIndex = index;
        }

        #region Properties
        public string UIString
        {
            get { return mUIString; }
            set { mUIString = value; }
        }

        public TimeSpan TimeSpan
        {
            get { return mTimeSpan; }
            set { mTimeSpan = value; }
        }

        public int Index
        {
            get { return mIndex; }
            set { mIndex = value; }
        }
        #endregion
    }
}
