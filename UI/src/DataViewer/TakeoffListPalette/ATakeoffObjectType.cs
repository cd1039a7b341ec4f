/*
 * Wraps each ObjectType value in a small class whose ToString returns a localized resource string,
 * so an instance can sit in a combo box, show readable text and still carry its enum value. The
 * abstract base exposes that value through the ObjectType property, which calls the subclass's
 * GetObjectType. Each of the five subclasses pairs one enum value with one label.
 */
using Autodesk.Takeoff.Common.Interfaces;

using Autodesk.Takeoff.UI.Properties;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette
{
    public abstract class ATakeoffObjectType
    {
        protected abstract ObjectType GetObjectType();

        /// <summary>
        /// Generic label used only by a subclass that does not override ToString; all five
        /// subclasses shown here override it.
        /// </summary>
        public override string ToString()
        {
            return Resources.STR_OBJECT;
        }
        /// <summary>
        /// Nothing is stored: every read calls GetObjectType again, so the value comes from the
        /// runtime subclass alone.
        /// </summary>
        public ObjectType ObjectType
        {
            get { return GetObjectType(); }
        }
    }
    public class AreaObject : ATakeoffObjectType
    {
        public override string ToString()
        {
            return Resources.STR_OBJECT_AREATYPE;
        }
        protected override ObjectType GetObjectType()
        {
            return ObjectType.AreaObject;
        }
    }
    public class CountObject : ATakeoffObjectType
    {
        public override string ToString()
        {
            return Resources.STR_OBJECT_COUNTTYPE;
        }
        protected override ObjectType GetObjectType()
        {
            return ObjectType.CountObject;
        }
    }
    public class LinearObject : ATakeoffObjectType
    {
        public override string ToString()
        {
            return Resources.STR_OBJECT_LINEARTYPE;
        }
        protected override ObjectType GetObjectType()
        {
            return ObjectType.LinearObject;
        }
    }
    public class VolumeObject : ATakeoffObjectType
    {
        public override string ToString()
        {
            return Resources.STR_OBJECT_VOLUMETYPE;
        }
        protected override ObjectType GetObjectType()
        {
            return ObjectType.VolumeObject;
        }
    }

    public class UndefinedObject : ATakeoffObjectType
    {
        public override string ToString()
        {
            return Resources.STR_OBJECT_UNDEFINEDTYPE;
        }
        protected override ObjectType GetObjectType()
        {
            return ObjectType.UndefinedObject;
        }
    }
}
