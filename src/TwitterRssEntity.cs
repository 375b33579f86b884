/*
 * Data-contract shape for one feed item; every field is a string read from a lowercase JSON key,
 * and AQI comes from the key named api.
 */
using System.Runtime.Serialization;

namespace U.S.EmbassyPEData
{
    [DataContract]
    public class TwitterRssEntity
    {
        [DataMember(Name = "date")]
        public string Date { get; set; }

        [DataMember(Name = "time")]
        public string Time { get; set; }


        [DataMember(Name = "pmdata")]
        public string PMData { get; set; }

        [DataMember(Name = "api")]
        public string AQI { get; set; }

        [DataMember(Name = "evaluate")]
        public string Evaluate { get; set; }

    }

}
