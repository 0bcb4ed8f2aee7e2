/*
 * Holds the record of one vehicle inspection: the vehicle's details, the capture channel and time,
 * the bottom image paths with their crop bounds, and a set of numbered views. The vehicle details
 * type marks eight properties with ordered indexes for the binary serializer and leaves its two
 * image paths unmarked. InspectionData has two copying constructors. The first builds new vehicle
 * info, crop result and views dictionary, so edits to those in the copy leave the source alone.
 * The second keeps the caller's vehicle info and the source's crop object.
 */
using System.Collections.Generic;
using DorvaFen.Core.Classes.Serialization;
using System;
using DorvaFen.Core.Classes.Images;
using System.Text;

namespace DorvaFen.Core.Classes.Inspection
{
    public class InspectionVehicleInfo : IBinarySerializable
    {
        /// <summary>
        /// Indexes 0 to 7 are in use and each property has its own; a newly serialized property
        /// should take an unused index rather than renumber these.
        /// </summary>
        [SerializableValue(0)]
        public string Vendor { get; set; }
        [SerializableValue(1)]
        public string Model { get; set; }
        [SerializableValue(2)]
        public string Owner { get; set; }
        [SerializableValue(3)]
        public string Driver { get; set; }
        [SerializableValue(4)]
        public string Registration { get; set; }
        [SerializableValue(5)]
        public string PlateNumber { get; set; }
        [SerializableValue(6)]
        public VehicleDirection Direction { get; set; }
        [SerializableValue(7)]
        public string TrailerNumber { get; set; }
        // non-serializable
        public string PlateNumberImage { get; set; }
        public string VehicleImage { get; set; }

        public InspectionVehicleInfo()
        {}
        /// <summary>
        /// Copies all ten properties, including the two unserialized image paths, so a copy keeps
        /// the image references that serialization would drop.
        /// </summary>
        public InspectionVehicleInfo(InspectionVehicleInfo info)
        {
            Vendor = info.Vendor;
            Model = info.Model;
            Owner = info.Owner;
            Driver = info.Driver;
            Registration = info.Registration;
            PlateNumber = info.PlateNumber;
            PlateNumberImage = info.PlateNumberImage;
            Direction = info.Direction;
            VehicleImage = info.VehicleImage;
            TrailerNumber = info.TrailerNumber;
        }
        /// <summary>
        /// Builds "Name: value; " segments in declaration order and skips any string property that
        /// is null or empty, so the result always ends with "; ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.IsNullOrEmpty(Vendor) ? string.Empty : "Vendor: " + Vendor + "; ");
            sb.Append(string.IsNullOrEmpty(Model) ? string.Empty : "Model: " + Model + "; ");
            sb.Append(string.IsNullOrEmpty(Owner) ? string.Empty : "Owner: " + Owner + "; ");
            sb.Append(string.IsNullOrEmpty(Driver) ? string.Empty : "Driver: " + Driver + "; ");
            sb.Append(string.IsNullOrEmpty(Registration) ? string.Empty : "Registration: " + Registration + "; ");
            sb.Append(string.IsNullOrEmpty(PlateNumber) ? string.Empty : "PlateNumber: " + PlateNumber + "; ");
            // Direction is always written.
            sb.Append($"Direction: {Direction}; ");
            sb.Append(string.IsNullOrEmpty(TrailerNumber) ? string.Empty : "TrailerNumber: " + TrailerNumber + "; ");
            return sb.ToString();
        }
    }

    /// <summary>
    /// Copying through either constructor leaves ServerName unset, so callers that need it must
    /// assign it again.
    /// </summary>
    public class InspectionData
    {
        public string ServerName { get; set; }
        public int Channel { get; set; }
        public DateTime DT { get; set; }
        public InspectionVehicleInfo VehicleInfo { get; private set; }
        public string BottomImage { get; set; }
        public string BottomLeftImage { get; set; }
        public string BottomRightImage { get; set; }
        public CropResults BottomImageCrop { get; private set; }
        public bool Splitted { get; set; }
        public Dictionary<int, string> Views { get; set; }
        public string Guid { get; set; }

        /// <summary>
        /// VehicleInfo and BottomImageCrop have private setters, so the instances created here stay
        /// in place unless a copying constructor supplies others.
        /// </summary>
        public InspectionData()
        {
            VehicleInfo = new InspectionVehicleInfo();
            Views = new Dictionary<int, string>();
            BottomImageCrop = new CropResults();
        }
        /// <summary>
        /// Needs data.VehicleInfo, data.BottomImageCrop and data.Views to be non-null, because each
        /// is dereferenced or passed to a constructor here.
        /// </summary>
        public InspectionData(InspectionData data)
        {
            Channel = data.Channel;
            DT = data.DT;
            VehicleInfo = new InspectionVehicleInfo(data.VehicleInfo);
            BottomImage = data.BottomImage;
            BottomLeftImage = data.BottomLeftImage;
            BottomRightImage = data.BottomRightImage;
            BottomImageCrop = new CropResults
            {
                CropBegin = data.BottomImageCrop.CropBegin,
                CropEnd = data.BottomImageCrop.CropEnd
            };
            // The record bounds are copied value by value onto the new crop result instead of
            // assigning the source's RecordBounds object.
            BottomImageCrop.RecordBounds.Begin = data.BottomImageCrop.RecordBounds.Begin;
            BottomImageCrop.RecordBounds.End = data.BottomImageCrop.RecordBounds.End;
            Splitted = data.Splitted;
            // Keys are ints and values are strings, so this shallow dictionary copy is fully
            // independent of the source.
            Views = new Dictionary<int, string>(data.Views);
            Guid = data.Guid;

        }
        /// <summary>
        /// Takes newInfo and the source's BottomImageCrop by reference rather than copying them.
        /// ServerName is not copied.
        /// </summary>
        public InspectionData(InspectionData data, InspectionVehicleInfo newInfo)
        {
            Channel = data.Channel;
            DT = data.DT;
            VehicleInfo = newInfo;
            BottomImageCrop = data.BottomImageCrop;
            BottomImage = data.BottomImage;
            BottomLeftImage = data.BottomLeftImage;
            BottomRightImage = data.BottomRightImage;
            Splitted = data.Splitted;
            // Views is still copied here, unlike the crop object above, so adding a view to one
            // object does not change the other.
            Views = new Dictionary<int, string>(data.Views);
            Guid = data.Guid;

        }
    }
}
