/*
 * Maps one row of the FormulaDeRacao table to a LINQ to SQL entity carrying IdProduto, Versao,
 * IdUsuario, three dates and two decimal percentages. Every mapped property has the same shape:
 * the getter returns a private backing field, and the setter writes the field and then calls the
 * inherited SendMessages with the property's name, but only when the new value differs from the
 * stored one. Id and TimeStamp override members of BasicEntity, and the class holds no other
 * logic.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;

namespace DataAccess.Entity
{
    [Table(Name = "FormulaDeRacao")]
    public class FormulaDeRacaoEntity : Domain.entity.BasicEntity
    {
        private int _Id;

        private byte[] _TimeStamp;

        private int _IdProduto;

        private int _Versao;

        private System.Nullable<DateTime> _DataDaAtivacao;

        private System.Nullable<DateTime> _DataDaInativacao;

        private int _IdUsuario;

        private DateTime _DataDaImplantacao;

        private decimal _PercentagemMilhoSeco;

        private decimal _PercentagemMilhoUmido;

        /// <summary>
        /// Id is the primary key with IsDbGenerated set, so the database assigns the value when the
        /// row is inserted and LINQ to SQL reads it back into the entity afterwards.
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
                // The inequality guard makes repeated assignments silent: setting Id to 5 when it
                // already holds 5 neither writes the field nor calls SendMessages.
                if ((_Id != value))
                {
                    _Id = value;
                    SendMessages("Id");
                }
            }
        }

        /// <summary>
        /// IsVersion marks this as the row-version column, which LINQ to SQL compares on update to
        /// detect concurrent edits and refreshes after each insert or update.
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
                // On byte[] the != operator compares references, not contents, so a new array with
                // the same bytes counts as a change, while editing the current array in place
                // never reaches this setter.
                if ((_TimeStamp != value))
                {
                    _TimeStamp = value;
                    SendMessages("TimeStamp");
                }
            }
        }

        [Column]
        public int IdProduto
        {
            get
            {
                return _IdProduto;
            }
            set
            {
                if ((_IdProduto != value))
                {
                    _IdProduto = value;
                    SendMessages("IdProduto");
                }
            }
        }

        [Column]
        public int Versao
        {
            get
            {
                return _Versao;
            }
            set
            {
                if ((_Versao != value))
                {
                    _Versao = value;
                    SendMessages("Versao");
                }
            }
        }

        [Column]
        public System.Nullable<DateTime> DataDaAtivacao
        {
            get
            {
                return _DataDaAtivacao;
            }
            set
            {
                // The nullable comparison is lifted: null to null is no change, null to a date or
                // a date to null is a change, and two dates compare by value.
                if ((_DataDaAtivacao != value))
                {
                    _DataDaAtivacao = value;
                    SendMessages("DataDaAtivacao");
                }
            }
        }

        [Column]
        public System.Nullable<DateTime> DataDaInativacao
        {
            get
            {
                return _DataDaInativacao;
            }
            set
            {
                if ((_DataDaInativacao != value))
                {
                    _DataDaInativacao = value;
                    SendMessages("DataDaInativacao");
                }
            }
        }

        [Column]
        public int IdUsuario
        {
            get
            {
                return _IdUsuario;
            }
            set
            {
                if ((_IdUsuario != value))
                {
                    _IdUsuario = value;
                    SendMessages("IdUsuario");
                }
            }
        }

        [Column]
        public DateTime DataDaImplantacao
        {
            get
            {
                return _DataDaImplantacao;
            }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so a value with the same
                // ticks but a different Kind is treated as unchanged and not stored.
                if ((_DataDaImplantacao != value))
                {
                    _DataDaImplantacao = value;
                    SendMessages("DataDaImplantacao");
                }
            }
        }

        [Column]
        public decimal PercentagemMilhoSeco
        {
            get
            {
                return _PercentagemMilhoSeco;
            }
            set
            {
                // Decimal equality ignores scale: with 12.5 stored, assigning 12.50 compares
                // equal, so the field keeps 12.5 and no message is sent.
                if ((_PercentagemMilhoSeco != value))
                {
                    _PercentagemMilhoSeco = value;
                    SendMessages("PercentagemMilhoSeco");
                }
            }
        }

        [Column]
        public decimal PercentagemMilhoUmido
        {
            get
            {
                return _PercentagemMilhoUmido;
            }
            set
            {
                if ((_PercentagemMilhoUmido != value))
                {
                    _PercentagemMilhoUmido = value;
                    SendMessages("PercentagemMilhoUmido");
                }
            }
        }
    }
}
