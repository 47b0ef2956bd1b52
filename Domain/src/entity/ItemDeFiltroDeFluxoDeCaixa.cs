/*
 * Maps one row of a cash-flow filter item table through LINQ to SQL attributes, with an identity
 * key, a row version and three data columns. Each setter writes its backing field and calls
 * NotifyPropertyChanged only when the new value differs, so assigning an equal value causes no
 * notification.
 */
using System;
using System.Data.Linq.Mapping;

namespace Domain.entity
{
    [Table]
    public class ItemDeFiltroDeFluxoDeCaixa : BasicEntity
    {
        /// <summary>
        /// Classe is an unrestricted string, and its setter does not check it against these three
        /// constants. Its ordinal comparison is case-sensitive, so "empresa" counts as a change
        /// from "EMPRESA".
        /// </summary>
        public const string CLASSE_EMPRESA = "EMPRESA";
        public const string CLASSE_UNIDADE_DE_NEGOCIO = "UNIDADE_DE_NEGOCIO";
        public const string CLASSE_CONTA_CORRENTE = "CONTA_CORRENTE";

        #region Id

        private int _Id;
        /// <summary>
        /// IsDbGenerated means LINQ to SQL reads this key back from the database after an insert
        /// instead of sending the assigned value.
        /// </summary>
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
                // The != on byte[] compares references, so a new array with identical bytes still
                // writes the field and notifies.
                if (_TimeStamp != value)
                {
                    _TimeStamp = value;
                    NotifyPropertyChanged(PropertyNames.TimeStamp);
                }
            }
        }
        #endregion

        #region IdFiltro

        private int _IdFiltro;
        [Column]
        public int IdFiltro
        {
            get { return _IdFiltro; }
            set
            {
                if (_IdFiltro != value)
                {
                    _IdFiltro = value;
                    NotifyPropertyChanged(PropertyNames.IdFiltro);
                }
            }
        }
        #endregion

        #region Classe

        private string _Classe;
        [Column]
        public string Classe
        {
            get { return _Classe; }
            set
            {
                if (!(String.Equals(_Classe, value, StringComparison.Ordinal)))
                {
                    _Classe = value;
                    NotifyPropertyChanged(PropertyNames.Classe);
                }
            }
        }
        #endregion

        #region IdObjeto

        private int _IdObjeto;
        [Column]
        public int IdObjeto
        {
            get { return _IdObjeto; }
            set
            {
                if (_IdObjeto != value)
                {
                    _IdObjeto = value;
                    NotifyPropertyChanged(PropertyNames.IdObjeto);
                }
            }
        }
        #endregion
    }
}
