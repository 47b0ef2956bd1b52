/*
 * Maps a row of the SensibilidadeRacao table, holding IdGrade, IdCategoriaAnterior,
 * IdCategoriaSeguinte and the IsExigeLimpezaDeLinha flag, as a LINQ to SQL entity whose setters
 * call SendMessages only on real changes. BOChanged can be subscribed to another object's
 * PropertyChanged event to copy that object's IdGrade; the two category ids are not synchronized
 * this way.
 */
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.Reflection;

namespace DataAccess.Entity
{
    [Table(Name = "SensibilidadeRacao")]
    public class SensibilidadeRacaoEntity : Domain.entity.BasicEntity
    {
        private int _Id;

        private byte[] _TimeStamp;

        private int _IdGrade;

        private int _IdCategoriaAnterior;

        private int _IdCategoriaSeguinte;

        private bool _IsExigeLimpezaDeLinha;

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

        /// <summary>
        /// Row-version column for LINQ to SQL concurrency checks; the reference comparison below
        /// counts any new array instance as a change, even with equal bytes.
        /// </summary>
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
        public int IdGrade
        {
            get
            {
                return _IdGrade;
            }
            set
            {
                if ((_IdGrade != value))
                {
                    _IdGrade = value;
                    SendMessages("IdGrade");
                }
            }
        }

        /// <summary>
        /// IdCategoriaAnterior and IdCategoriaSeguinte are plain ints with no check between them,
        /// so the same id can be stored in both.
        /// </summary>
        [Column]
        public int IdCategoriaAnterior
        {
            get
            {
                return _IdCategoriaAnterior;
            }
            set
            {
                if ((_IdCategoriaAnterior != value))
                {
                    _IdCategoriaAnterior = value;
                    SendMessages("IdCategoriaAnterior");
                }
            }
        }

        [Column]
        public int IdCategoriaSeguinte
        {
            get
            {
                return _IdCategoriaSeguinte;
            }
            set
            {
                if ((_IdCategoriaSeguinte != value))
                {
                    _IdCategoriaSeguinte = value;
                    SendMessages("IdCategoriaSeguinte");
                }
            }
        }

        /// <summary>
        /// The database column type is declared as smallint although the property is a bool.
        /// </summary>
        [Column(DbType = "smallint")]
        public bool IsExigeLimpezaDeLinha
        {
            get
            {
                return _IsExigeLimpezaDeLinha;
            }
            set
            {
                if ((_IsExigeLimpezaDeLinha != value))
                {
                    _IsExigeLimpezaDeLinha = value;
                    SendMessages("IsExigeLimpezaDeLinha");
                }
            }
        }

        /// <summary>
        /// Handles only the name IdGrade, reading that property from sender by reflection and
        /// assigning it through the setter. Example: sender holds 3 and this entity 1, so IdGrade
        /// becomes 3 and SendMessages runs; a second event with 3 changes nothing.
        /// </summary>
        public void BOChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IdGrade") return;
            try
            {
                // A missing property, a null value or a non-int value throws here and is
                // swallowed, leaving IdGrade unchanged; a null e is not caught because the name
                // check runs first.
                IdGrade = (int)sender.GetType().GetProperty("IdGrade").GetValue(sender, null);
            }
            catch
            { }
        }
    }
}
