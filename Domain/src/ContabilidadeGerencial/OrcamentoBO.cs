/*
 * Holds a budget and its amounts. Atualiza replaces the whole state from a DTO, including the list
 * of account amounts. Valida checks the title, the period length and duplicate accounts, and
 * reports all failures in one exception. Each Verba keeps twelve monthly amounts, counted from the
 * start month.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataTransfer.DTO;

namespace Domain.ContabilidadeGerencial
{
    /// <summary>
    /// A budget: number and version, a period of at most twelve months, its scope (companies,
    /// business units, cost centres) and one amount per budget account and month.
    /// </summary>
    public class OrcamentoBO : BasicBO
    {
        public int Numero { get; set; }
        public int Versao { get; set; }
        public string Titulo { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public string Abrangencia { get; set; }
        public List<int> IdsEmpresas { get; set; } = new List<int>();
        public List<int> IdsUnidadesDeNegocio { get; set; } = new List<int>();
        public List<int> IdsCentrosDeCustos { get; set; } = new List<int>();
        /// <summary>
        /// Get-only, so Atualiza clears and refills this same list instance rather than replacing
        /// it.
        /// </summary>
        public List<Verba> Verbas { get; } = new List<Verba>();

        public void Atualiza(OrcamentoDTO dto)
        {
            // Id is set before the loop below because each Verba copies it into IdOrcamento; a
            // budget not yet inserted gives its verbas IdOrcamento 0.
            Id = dto.Id;
            TimeStamp = dto.TimeStamp;
            Numero = dto.Numero;
            Versao = dto.Versao;
            Titulo = dto.Titulo;
            DataInicial = dto.DataInicial;
            DataFinal = dto.DataFinal;
            Abrangencia = dto.Abrangencia;
            // Null lists in the DTO become empty lists, so callers can enumerate them without null
            // checks.
            IdsEmpresas = dto.IdsEmpresas ?? new List<int>();
            IdsUnidadesDeNegocio = dto.IdsUnidadesDeNegocio ?? new List<int>();
            IdsCentrosDeCustos = dto.IdsCentrosDeCustos ?? new List<int>();
            Verbas.Clear();
            foreach (var v in dto.Verbas ?? new List<OrcamentoDTO.Verba>())
            {
                Verbas.Add(new Verba
                {
                    Id = v.Id,
                    TimeStamp = v.TimeStamp,
                    IdOrcamento = Id,
                    Grupo = v.Grupo,
                    IdConta = v.IdConta,
                    Valores = new[] { v.Valor01, v.Valor02, v.Valor03, v.Valor04, v.Valor05, v.Valor06, v.Valor07, v.Valor08, v.Valor09, v.Valor10, v.Valor11, v.Valor12 }
                });
            }
        }

        /// <summary> Collects every failing rule into one message and throws once. </summary>
        public void Valida()
        {
            var exc = new StringBuilder();
            if (string.IsNullOrWhiteSpace(Titulo))
                exc.AppendLine("Título do orçamento não informado!");
            // The month count below runs only when the dates are in order. Days are ignored:
            // starting in March and ending in February of the next year gives 1*12 + 2 - 3 + 1 =
            // 12 months.
            if (DataFinal < DataInicial)
                exc.AppendLine("A data final do orçamento é anterior à data inicial!");
            else if ((DataFinal.Year - DataInicial.Year) * 12 + DataFinal.Month - DataInicial.Month + 1 > OrcamentoDTO.NumeroMaximoDeMeses)
                exc.AppendLine(string.Format("O orçamento não pode ter mais de {0} meses!", OrcamentoDTO.NumeroMaximoDeMeses));
            // Duplicates are found by IdConta alone, whatever their Grupo.
            if (Verbas.GroupBy(v => v.IdConta).Any(g => g.Count() > 1))
                exc.AppendLine("Há contas repetidas nas verbas do orçamento!");
            if (exc.Length > 0)
                throw new Exception(exc.ToString());
        }

        /// <summary> The amounts of one budget account, month by month from DataInicial. </summary>
        public class Verba : BasicBO
        {
            public int IdOrcamento { get; set; }
            public string Grupo { get; set; }
            public int IdConta { get; set; }
            /// <summary>
            /// Defaults to twelve zeros. Atualiza always supplies twelve entries.
            /// </summary>
            public decimal[] Valores { get; set; } = new decimal[12];
            /// <summary>
            /// Sums every entry in the array, including months after DataFinal when the period is
            /// shorter than twelve months.
            /// </summary>
            public decimal ValorTotal => Valores.Sum();
        }
    }
}
