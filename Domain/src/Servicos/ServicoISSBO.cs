/*
 * Holds five string values (Codigo, Descricao, CodigoCnae, CodigoMunicipal, CodigoNacional), each
 * as a property whose setter compares with the current value and returns early when equal.
 * Otherwise it stores the value and calls RaisePropertyChanged from BasicBO with the matching
 * PropertyNames entry. No value is validated, trimmed or formatted here, so any string, null or
 * empty included, is accepted.
 */
using System.Diagnostics;

namespace Domain.Servicos
{
    public class ServicoISSBO : BasicBO
    {
        #region Extern members
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoCnae;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoMunicipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoNacional;
        #endregion

        #region Properties
        public string Codigo
        {
            get { return _codigo; }
            set
            {
                // String == is ordinal and case-sensitive, so changing "abc" to "ABC" counts as a
                // change and raises the event, while null to null does not.
                if (_codigo == value) return;
                _codigo = value;
                RaisePropertyChanged(PropertyNames.Codigo);
            }
        }
        public string Descricao
        {
            get { return _descricao; }
            set
            {
                if (_descricao == value) return;
                _descricao = value;
                RaisePropertyChanged(PropertyNames.Descricao);
            }
        }
        public string CodigoCnae
        {
            get { return _codigoCnae; }
            set
            {
                if (_codigoCnae == value) return;
                _codigoCnae = value;
                RaisePropertyChanged(PropertyNames.CodigoCnae);
            }
        }
        public string CodigoMunicipal
        {
            get { return _codigoMunicipal; }
            set
            {
                // The check only guards against repeats; there is no link between this and
                // CodigoNacional, so setting one never updates the other.
                if (_codigoMunicipal == value) return;
                _codigoMunicipal = value;
                RaisePropertyChanged(PropertyNames.CodigoMunicipal);
            }
        }
        public string CodigoNacional
        {
            get { return _codigoNacional; }
            set
            {
                if (_codigoNacional == value) return;
                _codigoNacional = value;
                RaisePropertyChanged(PropertyNames.CodigoNacional);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// All five fields start as null, so a first assignment of the empty string still raises
        /// the event, since null and empty differ under ==.
        /// </summary>
        public ServicoISSBO()
        {
        }
        #endregion
    }
}
