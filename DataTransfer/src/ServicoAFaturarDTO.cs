/*
 * Holds one service to be invoiced: Origem and IdOrigem, company and client ids and names, issue
 * and due dates, NumeroDoDocumento and ValorAFaturar. Every setter compares against the stored
 * value and returns early when they are equal. Otherwise it stores the value and calls
 * NotificarModificacaoDaPropriedade with the matching PropertyNames entry. The two date setters
 * also relabel the value as UTC before storing it.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class ServicoAFaturarDTO : DTOBase
    {
        public string Origem { get { return origem; } set { if (Equals(origem, value)) return; origem = value; NotificarModificacaoDaPropriedade(PropertyNames.Origem); } }
        public int IdOrigem { get { return idOrigem; } set { if (idOrigem == value) return; idOrigem = value; NotificarModificacaoDaPropriedade(PropertyNames.IdOrigem); } }
        public int IdEmpresa { get { return idEmpresa; } set { if (idEmpresa == value) return; idEmpresa = value; NotificarModificacaoDaPropriedade(PropertyNames.IdEmpresa); } }
        public int IdCliente { get { return idCliente; } set { if (idCliente == value) return; idCliente = value; NotificarModificacaoDaPropriedade(PropertyNames.IdCliente); } }
        /// <summary>
        /// DateTime.Equals compares ticks only and ignores Kind, and SpecifyKind changes the label
        /// without shifting the clock, so a local 10:00 is stored as 10:00 UTC. Assigning the same
        /// ticks with another Kind returns early. Assigning default(DateTime) to a fresh instance
        /// also returns early, leaving the Kind Unspecified; the same holds for DataDeVencimento.
        /// </summary>
        public DateTime DataDeEmissao { get { return dataDeEmissao; } set { if (DateTime.Equals(dataDeEmissao, value)) return; dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc); NotificarModificacaoDaPropriedade(PropertyNames.DataDeEmissao); } }
        public DateTime DataDeVencimento { get { return dataDeVencimento; } set { if (DateTime.Equals(dataDeVencimento, value)) return; dataDeVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc); NotificarModificacaoDaPropriedade(PropertyNames.DataDeVencimento); } }
        public int NumeroDoDocumento { get { return numeroDoDocumento; } set { if (numeroDoDocumento == value) return; numeroDoDocumento = value; NotificarModificacaoDaPropriedade(PropertyNames.NumeroDoDocumento); } }
        public string NomeDaEmpresa { get { return nomeDaEmpresa; } set { if (Equals(nomeDaEmpresa, value)) return; nomeDaEmpresa = value; NotificarModificacaoDaPropriedade(PropertyNames.NomeDaEmpresa); } }
        public string NomeDoCliente { get { return nomeDoCliente; } set { if (Equals(nomeDoCliente, value)) return; nomeDoCliente = value; NotificarModificacaoDaPropriedade(PropertyNames.NomeDoCliente); } }
        /// <summary>
        /// Decimal equality ignores scale, so after 1.0m is stored, setting 1.00m returns early and
        /// the stored value keeps its single decimal place.
        /// </summary>
        public decimal ValorAFaturar { get { return valorAFaturar; } set { if (decimal.Equals(valorAFaturar, value)) return; valorAFaturar = value; NotificarModificacaoDaPropriedade(PropertyNames.ValorAFaturar); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idOrigem;
        /// <summary>
        /// These two fields lack the DebuggerBrowsable attribute the others carry, so they stay
        /// visible in the debugger beside their properties.
        /// </summary>
        private DateTime dataDeEmissao;
        private DateTime dataDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int numeroDoDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDaEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal valorAFaturar;
    }
}
