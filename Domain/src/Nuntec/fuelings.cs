/*
 * Maps a fuelings XML document for XmlSerializer. Repeated fueling elements sit directly under the
 * root, and each holds ids, meter readings, timestamps and a nested pointing with the fuel id and
 * the amount.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Domain.Nuntec
{
    [XmlRoot(ElementName = "fuelings")]
    public class fuelings
    {
        [XmlElement("fueling")]
        public List<fueling> Itens { get; set; }

        public class fueling
        {
            [XmlElement("id")]
            public int Id { get; set; }

            [XmlElement("odometer")]
            public decimal Odometer { get; set; }

            [XmlElement("hourmeter")]
            public decimal Hourmeter { get; set; }

            /// <summary>
            /// DateTime text must follow the xs:dateTime form, or Deserialize throws.
            /// </summary>
            [XmlElement("created-at")]
            public DateTime CreatedAt { get; set; }

            [XmlElement("start-at")]
            public DateTime StartAt { get; set; }

            [XmlElement("pointing")]
            public pointing Pointing { get; set; }

            /// <summary>
            /// A missing int or decimal element leaves that property at 0.
            /// </summary>
            [XmlElement("operator-id")]
            public int OperatorId { get; set; }

            [XmlElement("station")]
            public int Station { get; set; }

            [XmlElement("vehicle-id")]
            public int VehicleId { get; set; }

            [XmlElement("operation-id")]
            public int OperationId { get; set; }
        }

        public class pointing
        {
            [XmlElement("fuel-id")]
            public string FuelId { get; set; }

            /// <summary>
            /// Decimal text uses the invariant XML form, with a dot as the separator.
            /// </summary>
            [XmlElement("amount")]
            public decimal Amount { get; set; }
        }
    }
}
