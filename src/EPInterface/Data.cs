using System.Runtime.Serialization;

namespace EPInterface.Data
{
    [DataContract]
    public enum EPDEventType
    {
        [EnumMember]
        Info,
        [EnumMember]
        Warning,
        [EnumMember]
        Error
    }

    /// <summary>
    /// One reading of a channel: RegionData[i] belongs to the model's Regions[i], TrendData[i] to
    /// its Formulas[i], and RawData holds one value per pixel of the wave.
    /// </summary>
    [DataContract]
    public class CRawDataItem
    {
        /// <summary>
        /// Milliseconds.
        /// </summary>
        [DataMember]
        public long Ticket { get; set; }

        [DataMember]
        public int RegionNum { get; set; }

        [DataMember]
        public int TrendNum { get; set; }

        [DataMember]
        public double[] RegionData { get; set; }

        [DataMember]
        public double[] TrendData { get; set; }

        [DataMember]
        public double[] RawData { get; set; }
    }
}
