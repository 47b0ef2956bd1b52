/*
 * Shapes payables-by-supplier rows for display as one bindable list in which summary and group
 * summary rows sit alongside detail rows, marked by flags, and the overall summary is looked up
 * from that same list.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class ContasAPagarPorFornecedorDTO
    {
        public BindingList<ContasAPagarPorFornecedorDetailDTO> Details { get; set; }

        public ContasAPagarPorFornecedorDetailDTO Summary
        {
            // Returns the first row flagged IsSummary, or null when none is; Details must be set
            // first, since FirstOrDefault throws on a null source.
            get { return this.Details.FirstOrDefault(c => c.IsSummary); }
        }
    }

    public class ContasAPagarPorFornecedorDetailDTO
    {
        public bool IsSummary { get; set; }

        public bool IsGroupSummary { get; set; }

        public bool IsCollapsed { get; set; }

        public string Caption { get; set; }

        public int? Id { get; set; }
        public int? IdFornecedor { get; set; }
        public string NomeDoFornecedor { get; set; }
        public int? IdEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public string Tipo { get; set; }
        public DateTime? DataEmissao { get; set; }
        public DateTime? DataVencimento { get; set; }
        public string NumeroDocumento { get; set; }

        public decimal Valor { get; set; }

    }
}
