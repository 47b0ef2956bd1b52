/*
 * Represents a PedidoDeRacao header mapped through LINQ to SQL. The identity key, row version,
 * issue and cancellation dates, farm id and note are columns, while NomeDaGranja and the Itens
 * list of ItemDePedidoDeRacao live only on the object. The date setters relabel incoming values as
 * UTC before storing them. Each setter calls NotifyPropertyChanged only when its comparison finds
 * a difference.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;

namespace Domain.entity
{
    [Table]
    public class PedidoDeRacao : BasicEntity
    {
        #region Id

        private int _Id;
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get { return _Id; }
            set
            {
                if (_Id != value)
                {
                    _Id = value;
                    NotifyPropertyChanged(PropertyNames.Id);
                }
            }
        }
        #endregion

        #region TimeStamp

        private byte[] _TimeStamp;
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get { return _TimeStamp; }
            set
            {
                if (_TimeStamp != value)
                {
                    _TimeStamp = value;
                    NotifyPropertyChanged(PropertyNames.TimeStamp);
                }
            }
        }
        #endregion

        #region DataDeEmissao

        private DateTime dataDeEmissao;
        [Column]
        public DateTime DataDeEmissao
        {
            get
            {
                return this.dataDeEmissao;
            }
            set
            {
                // DateTime equality compares ticks and ignores Kind. Assigning the same instant
                // with a different Kind is therefore treated as no change, and the stored Kind
                // stays as it was.
                if (!object.Equals(this.dataDeEmissao, value))
                {
                    // SpecifyKind only sets Kind to Utc and does not shift the clock time, so a
                    // local 10:00 is stored as 10:00 UTC.
                    this.dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    NotifyPropertyChanged(PropertyNames.DataDeEmissao);
                }
            }
        }
        #endregion

        #region DataDeCancelamento

        private DateTime? dataDeCancelamento;
        [Column]
        public DateTime? DataDeCancelamento
        {
            get
            {
                return this.dataDeCancelamento;
            }
            set
            {
                if (!object.Equals(this.dataDeCancelamento, value))
                {
                    // A null cancellation date stays null. A value gets the same UTC relabelling
                    // as DataDeEmissao, with no time conversion.
                    this.dataDeCancelamento = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
                    NotifyPropertyChanged(PropertyNames.DataDeCancelamento);
                }
            }
        }
        #endregion

        #region IdGranja

        private int _IdGranja;
        [Column]
        public int IdGranja
        {
            get { return _IdGranja; }
            set
            {
                if (_IdGranja != value)
                {
                    _IdGranja = value;
                    NotifyPropertyChanged(PropertyNames.IdGranja);
                }
            }
        }
        #endregion

        #region Observacao

        private string _Observacao;
        [Column]
        public string Observacao
        {
            get { return _Observacao; }
            set
            {
                if (!(String.Equals(_Observacao, value, StringComparison.Ordinal)))
                {
                    _Observacao = value;
                    NotifyPropertyChanged(PropertyNames.Observacao);
                }
            }
        }
        #endregion

        #region NomeDaGranja

        private string _NomeDaGranja;
        /// <summary>
        /// With no [Column] here, NomeDaGranja is neither read from nor written to the table.
        /// </summary>
        public string NomeDaGranja
        {
            get { return _NomeDaGranja; }
            set
            {
                if (!(String.Equals(_NomeDaGranja, value, StringComparison.Ordinal)))
                {
                    _NomeDaGranja = value;
                    NotifyPropertyChanged(PropertyNames.NomeDaGranja);
                }
            }
        }
        #endregion

        #region Itens

        /// <summary>
        /// Itens is not mapped, and its setter compares list references. Adding, removing or
        /// editing items in the same BindingList therefore does not pass through this setter or
        /// notify for Itens.
        /// </summary>
        private BindingList<ItemDePedidoDeRacao> _Itens;
        public BindingList<ItemDePedidoDeRacao> Itens
        {
            get { return _Itens; }
            set
            {
                if (!object.Equals(_Itens, value))
                {
                    _Itens = value;
                    NotifyPropertyChanged(PropertyNames.Itens);
                }
            }
        }
        #endregion
    }
}
