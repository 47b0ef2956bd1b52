using System.Runtime.Serialization;

namespace Infra.Type
{
    /// <summary>
    /// Two integers sent together, e.g. a note's id and one of its items' id.
    /// </summary>
    [DataContract]
    public class IntegersPair
    {
        [DataMember]
        public int Value1 { get; set; }
        [DataMember]
        public int Value2 { get; set; }
    }
}
