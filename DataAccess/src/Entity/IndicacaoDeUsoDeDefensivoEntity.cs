/*
 * Maps a row of the IndicacaoDeUsoDeDefensivo table to a LINQ to SQL entity that ties
 * IdItemDeEstoque and IdCultura to NomeComumDoAlvoBiologico and NomeCientificoDoAlvoBiologico,
 * plus the optional MenorDose and MaiorDose and five optional smallint columns. Each setter stores
 * the new value and calls the inherited SendMessages with the property name only when the value
 * differs. BOChanged can be subscribed to another object's PropertyChanged event to copy that
 * object's IdItemDeEstoque into this entity; no other property is synchronized that way.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.Reflection;

namespace DataAccess.Entity
{
    [Table(Name = "IndicacaoDeUsoDeDefensivo")]
    public class IndicacaoDeUsoDeDefensivoEntity : Domain.entity.BasicEntity
    {
        private int _Id;

        private byte[] _TimeStamp;

        private int _IdItemDeEstoque;

        private int _IdCultura;

        private string _NomeComumDoAlvoBiologico;

        private string _NomeCientificoDoAlvoBiologico;

        private System.Nullable<decimal> _MenorDose;

        private System.Nullable<decimal> _MaiorDose;

        private System.Nullable<int> _UnidadeDeDosagem;

        private System.Nullable<int> _VolumeDeCalda;

        private System.Nullable<int> _MaximoDeAplicacoes;

        private System.Nullable<int> _IntervaloEntreAplicacoes;

        private System.Nullable<int> _Carencia;

        /// <summary>
        /// Database-generated primary key: the database assigns it on insert and LINQ to SQL reads
        /// it back into the entity.
        /// </summary>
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
        /// Row-version column used by LINQ to SQL for optimistic concurrency on update; the setter
        /// compares array references, so a new array with equal bytes still counts as a change.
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
        public int IdCultura
        {
            get
            {
                return _IdCultura;
            }
            set
            {
                if ((_IdCultura != value))
                {
                    _IdCultura = value;
                    SendMessages("IdCultura");
                }
            }
        }

        [Column]
        public string NomeComumDoAlvoBiologico
        {
            get
            {
                return _NomeComumDoAlvoBiologico;
            }
            set
            {
                // String != compares contents, so the same text in another instance is ignored,
                // while null and the empty string are different values.
                if ((_NomeComumDoAlvoBiologico != value))
                {
                    _NomeComumDoAlvoBiologico = value;
                    SendMessages("NomeComumDoAlvoBiologico");
                }
            }
        }

        [Column]
        public string NomeCientificoDoAlvoBiologico
        {
            get
            {
                return _NomeCientificoDoAlvoBiologico;
            }
            set
            {
                if ((_NomeCientificoDoAlvoBiologico != value))
                {
                    _NomeCientificoDoAlvoBiologico = value;
                    SendMessages("NomeCientificoDoAlvoBiologico");
                }
            }
        }

        /// <summary>
        /// MenorDose and MaiorDose are set independently; neither setter compares one with the
        /// other, so their order is not enforced here.
        /// </summary>
        [Column]
        public System.Nullable<decimal> MenorDose
        {
            get
            {
                return _MenorDose;
            }
            set
            {
                // Lifted comparison on decimal?: null to null is no change, null to 0 is a change,
                // and 2.0 to 2.00 compares equal, so the old scale is kept.
                if ((_MenorDose != value))
                {
                    _MenorDose = value;
                    SendMessages("MenorDose");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> MaiorDose
        {
            get
            {
                return _MaiorDose;
            }
            set
            {
                if ((_MaiorDose != value))
                {
                    _MaiorDose = value;
                    SendMessages("MaiorDose");
                }
            }
        }

        /// <summary>
        /// This and the next four int? properties map to smallint columns, which hold only -32768
        /// to 32767, so a larger int set here cannot be stored in the column; null maps to a
        /// database NULL.
        /// </summary>
        [Column(DbType = "smallint")]
        public System.Nullable<int> UnidadeDeDosagem
        {
            get
            {
                return _UnidadeDeDosagem;
            }
            set
            {
                // Null and 0 are different values: changing from null to 0 stores the 0 and sends
                // a message, while 0 to 0 does nothing.
                if ((_UnidadeDeDosagem != value))
                {
                    _UnidadeDeDosagem = value;
                    SendMessages("UnidadeDeDosagem");
                }
            }
        }

        [Column(DbType = "smallint")]
        public System.Nullable<int> VolumeDeCalda
        {
            get
            {
                return _VolumeDeCalda;
            }
            set
            {
                if ((_VolumeDeCalda != value))
                {
                    _VolumeDeCalda = value;
                    SendMessages("VolumeDeCalda");
                }
            }
        }

        [Column(DbType = "smallint")]
        public System.Nullable<int> MaximoDeAplicacoes
        {
            get
            {
                return _MaximoDeAplicacoes;
            }
            set
            {
                if ((_MaximoDeAplicacoes != value))
                {
                    _MaximoDeAplicacoes = value;
                    SendMessages("MaximoDeAplicacoes");
                }
            }
        }

        [Column(DbType = "smallint")]
        public System.Nullable<int> IntervaloEntreAplicacoes
        {
            get
            {
                return _IntervaloEntreAplicacoes;
            }
            set
            {
                if ((_IntervaloEntreAplicacoes != value))
                {
                    _IntervaloEntreAplicacoes = value;
                    SendMessages("IntervaloEntreAplicacoes");
                }
            }
        }

        [Column(DbType = "smallint")]
        public System.Nullable<int> Carencia
        {
            get
            {
                return _Carencia;
            }
            set
            {
                if ((_Carencia != value))
                {
                    _Carencia = value;
                    SendMessages("Carencia");
                }
            }
        }

        /// <summary>
        /// Only a change named IdItemDeEstoque is handled; the sender's property of that name is
        /// read by reflection and assigned through the setter, so SendMessages runs only if the
        /// value differs. Example: sender has 15 and this entity 15, so nothing happens; sender has
        /// 16, so the entity becomes 16.
        /// </summary>
        public void BOChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IdItemDeEstoque") return;
            try
            {
                // A missing property, a null value or a value that is not a boxed int throws
                // inside the try and is swallowed, leaving IdItemDeEstoque unchanged.
                IdItemDeEstoque = (int)sender.GetType().GetProperty("IdItemDeEstoque").GetValue(sender, null);
            }
            catch
            { }
        }
    }
}
