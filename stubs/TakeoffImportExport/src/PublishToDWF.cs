// Stand-in for the DWF publishing engine (Autodesk.Takeoff.TakeoffImportExport), written from its callers. It
// reads the takeoff entities from the saved project file, asks the caller for each entity's values and writes
// them, with the project's settings, as XML to the file it names. It makes no DWF package.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Autodesk.Takeoff.TakeoffImportExport
{
    /// <summary>Data of OnUpdateProgress: what is published and how far.</summary>
    public class PublishToDWFUpdateProgressEventArgs : EventArgs
    {
        /// <summary>What a step publishes.</summary>
        public enum PublishedDataType
        {
            /// <summary>The takeoff entities with their values.</summary>
            TakeoffEntities,
            /// <summary>The sheets.</summary>
            Sheets,
            /// <summary>The project's properties.</summary>
            Propertys
        }

        /// <summary>Creates the data.</summary>
        public PublishToDWFUpdateProgressEventArgs(PublishedDataType dataType, int currentStep, int progressValue)
        {
            DataType = dataType;
            CurrentStep = currentStep;
            ProgressValue = progressValue;
        }

        /// <summary>What the step publishes.</summary>
        public PublishedDataType DataType { get; private set; }
        /// <summary>The number of the step.</summary>
        public int CurrentStep { get; private set; }
        /// <summary>How far the step is, from 0 to 100.</summary>
        public int ProgressValue { get; private set; }
    }

    /// <summary>Data of OnGetTakeoffEntityValue: the caller fills in the values of the entity.</summary>
    public class GetTakeoffEntityValueEventArgs : EventArgs
    {
        private readonly Dictionary<int, string> mQuantities = new Dictionary<int, string>();
        private readonly Dictionary<int, string> mDimensions = new Dictionary<int, string>();

        /// <summary>Creates the request for the entity.</summary>
        public GetTakeoffEntityValueEventArgs(int databaseID)
        {
            DatabaseID = databaseID;
        }

        /// <summary>The number of the entity in its project.</summary>
        public int DatabaseID { get; private set; }
        /// <summary>The material cost.</summary>
        public double MaterialTotalCost { get; set; }
        /// <summary>The labor cost.</summary>
        public double LaborTotalCost { get; set; }
        /// <summary>The subcontractor cost.</summary>
        public double SubcontractorTotalCost { get; set; }
        /// <summary>The total cost.</summary>
        public double TotalCost { get; set; }
        /// <summary>The equipment cost.</summary>
        public double Equipmentcost { get; set; }
        /// <summary>The time of one unit, with its unit.</summary>
        public string UnitTime { get; set; }
        /// <summary>The whole time, with its unit.</summary>
        public string TotalTime { get; set; }

        /// <summary>The quantities with their units, by number from 0.</summary>
        public IDictionary<int, string> Quantities()
        {
            return mQuantities;
        }

        /// <summary>The measured dimensions with their units, by number from 1.</summary>
        public IDictionary<int, string> Dimensions()
        {
            return mDimensions;
        }
    }

    /// <summary>Publishes a saved project to a file in three steps: entities, sheets and properties.</summary>
    public class PublishToDWF
    {
        private int mBeginStep = 1;

        /// <summary>Creates the publisher on the connection of the project's store.</summary>
        public PublishToDWF(object nativeConnection)
        {
            NativeConnection = nativeConnection;
        }

        /// <summary>Raised as each step goes on.</summary>
        public event EventHandler<PublishToDWFUpdateProgressEventArgs> OnUpdateProgress;
        /// <summary>Raised for each entity, for the caller to fill in its values.</summary>
        public event EventHandler<GetTakeoffEntityValueEventArgs> OnGetTakeoffEntityValue;

        /// <summary>The connection of the project's store.</summary>
        public object NativeConnection { get; private set; }

        /// <summary>The number of steps: three.</summary>
        public int GetPublishSteps()
        {
            return 3;
        }

        /// <summary>Sets the number the first step is reported with.</summary>
        public void SetPublishBeginStep(int step)
        {
            mBeginStep = step;
        }

        /// <summary>Publishes the project saved in the local file to the target file.</summary>
        public void Publish(string localFilePath, string target, string password)
        {
            XmlDocument project = new XmlDocument();
            project.Load(localFilePath);
            XmlNodeList entities = project.SelectNodes("//*[@ID]");
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(target, settings))
            {
                writer.WriteStartElement("Publish");
                writer.WriteAttributeString("Source", localFilePath);
                for (int i = 0; i < entities.Count; i++)
                {
                    GetTakeoffEntityValueEventArgs values = new GetTakeoffEntityValueEventArgs(int.Parse(entities[i].Attributes["ID"].Value));
                    if (OnGetTakeoffEntityValue != null)
                    {
                        OnGetTakeoffEntityValue(this, values);
                    }
                    WriteEntity(writer, entities[i], values);
                    Report(PublishToDWFUpdateProgressEventArgs.PublishedDataType.TakeoffEntities, 0, (i + 1) * 100 / entities.Count);
                }
                Report(PublishToDWFUpdateProgressEventArgs.PublishedDataType.Sheets, 1, 100);
                foreach (XmlNode setting in project.SelectNodes("/*/Setting"))
                {
                    writer.WriteStartElement("Property");
                    writer.WriteAttributeString("Name", setting.Attributes["Name"].Value);
                    writer.WriteAttributeString("Value", setting.Attributes["Value"].Value);
                    writer.WriteEndElement();
                }
                Report(PublishToDWFUpdateProgressEventArgs.PublishedDataType.Propertys, 2, 100);
                writer.WriteEndElement();
            }
        }

        private static void WriteEntity(XmlWriter writer, XmlNode entity, GetTakeoffEntityValueEventArgs values)
        {
            writer.WriteStartElement("Entity");
            writer.WriteAttributeString("ID", values.DatabaseID.ToString());
            writer.WriteAttributeString("Type", entity.Name);
            writer.WriteAttributeString("Name", entity.Attributes["Name"] == null ? string.Empty : entity.Attributes["Name"].Value);
            writer.WriteAttributeString("TotalCost", values.TotalCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("TotalTime", values.TotalTime ?? string.Empty);
            foreach (KeyValuePair<int, string> quantity in values.Quantities())
            {
                writer.WriteElementString("Quantity" + quantity.Key, quantity.Value);
            }
            foreach (KeyValuePair<int, string> dimension in values.Dimensions())
            {
                writer.WriteElementString("Dimension" + dimension.Key, dimension.Value);
            }
            writer.WriteEndElement();
        }

        private void Report(PublishToDWFUpdateProgressEventArgs.PublishedDataType dataType, int step, int progress)
        {
            if (OnUpdateProgress != null)
            {
                OnUpdateProgress(this, new PublishToDWFUpdateProgressEventArgs(dataType, mBeginStep + step, progress));
            }
        }
    }
}
