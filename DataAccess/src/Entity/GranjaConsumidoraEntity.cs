/*
 * Maps a row of the GranjaConsumidora table, pairing IdItemDeEstoque with IdGranja, as a LINQ to
 * SQL entity whose setters call SendMessages only on real changes. BOChanged has the
 * PropertyChangedEventHandler signature, so it can be subscribed to another object's change
 * notifications to copy that object's IdItemDeEstoque into this entity.
 */
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.Reflection;

namespace DataAccess.Entity
{
    [Table(Name = "GranjaConsumidora")]
    public class GranjaConsumidoraEntity : Domain.entity.BasicEntity
    {
        private int _Id;

        private byte[] _TimeStamp;

        private int _IdItemDeEstoque;

        private int _IdGranja;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                if ((_Id != value))
                {
                    _Id = value;
                    SendMessages("Id");
                }
            }
        }

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return _TimeStamp;
            }
            set
            {
                if ((_TimeStamp != value))
                {
                    _TimeStamp = value;
                    SendMessages("TimeStamp");
                }
            }
        }

        [Column]
        public int IdItemDeEstoque
        {
            get
            {
                return _IdItemDeEstoque;
            }
            set
            {
                if ((_IdItemDeEstoque != value))
                {
                    _IdItemDeEstoque = value;
                    SendMessages("IdItemDeEstoque");
                }
            }
        }

        [Column]
        public int IdGranja
        {
            get
            {
                return _IdGranja;
            }
            set
            {
                if ((_IdGranja != value))
                {
                    _IdGranja = value;
                    SendMessages("IdGranja");
                }
            }
        }

        /// <summary>
        /// Only a change named IdItemDeEstoque is handled; the value is read from sender by
        /// reflection and assigned through the setter. Example: sender holds 42 and this entity 7,
        /// so the entity becomes 42 and SendMessages runs; an event for IdGranja changes nothing.
        /// </summary>
        public void BOChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IdItemDeEstoque") return;
            try
            {
                // Failures are swallowed and the old value kept: a sender without the property
                // gives a null PropertyInfo, and a value that is null or not a boxed int fails the
                // cast. The name check on e runs before the try, so a null e is not caught.
                IdItemDeEstoque = (int)sender.GetType().GetProperty("IdItemDeEstoque").GetValue(sender, null);
            }
            catch
            { }
        }
    }
}
