/*
 * Carries one expense entry as a flat set of auto-properties with no logic of its own: company,
 * reference date, supplier, document, group and account classifications, quantity and value.
 */
using System;
using System.Runtime.CompilerServices;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [Serializable]
    [AddINotifyPropertyChangedInterface]
    public class BIDespesaDTO
    {
        public int IdLancamento { get; set; }
        public int IdEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public DateTime DataDeReferencia { get; set; }
        /// <summary>
        /// Nullable, so an entry can carry no supplier id at all, unlike the non-nullable company
        /// id.
        /// </summary>
        public int? IdFornecedor { get; set; }
        public string CnpjCpfDoFornecedor { get; set; }
        public string NomeDoFornecedor { get; set; }
        public string AnoAgricola { get; set; }
        public string NumeroDocumento { get; set; }
        public string Origem { get; set; }
        public string ClassificacaoDoGrupo { get; set; }
        public string NomeDoGrupo { get; set; }
        public string ClassificacaoDaConta { get; set; }
        public string NomeDaConta { get; set; }
        public decimal Quantidade { get; set; }
        public decimal Valor { get; set; }
        public string InfoAdicional { get; set; }
    }
}
