namespace DataTransfer.DTO
{
    using PropertyChanged;
    using System;
    using System.Collections.Generic;
    using System.Data.Linq.Mapping;
    using Infra.TypeExtension;

    /// <summary>
    /// Representa os detalhes do mapeamento de uma exportação de lançamentos de um período para um sistema de contabilidade específico.
    /// </summary>
    /// <remarks>
    /// As propriedades <see cref="NomeDaEmpresa"/> e <see cref="SistemaDeContabilidade"/> foram implementas por conveniência dos
    /// apps clientes, de forma a otimizar o uso da comunicação via rede.
    /// </remarks>
    [Table]
    [AddINotifyPropertyChangedInterface]
    public class ExportacaoContabilDTO
    {
        /// <summary>
        /// The three dates are stored only through ToUtc, so every value set through a property
        /// passes that conversion.
        /// </summary>
        private DateTime dataDeRealizacao;
        private DateTime dataInicial;
        private DateTime dataFinal;

        public int Id { get; set; }

        public int IdEmpresa { get; set; }

        public DateTime DataDeRealizacao
        {
            get { return this.dataDeRealizacao; }
            set { this.dataDeRealizacao = value.ToUtc(); }
        }

        public DateTime DataInicial
        {
            get { return this.dataInicial; }
            set { this.dataInicial = value.ToUtc(); }
        }

        public DateTime DataFinal
        {
            get { return this.dataFinal; }
            set { this.dataFinal = value.ToUtc(); }
        }

        public string SistemaDeContabilidade { get; set; }

        public int NumeroDeLancamentos { get; set; }

        public decimal ValorTotal { get; set; }

        /// <summary>
        /// Informação de conveniência, que facilita a implementação de apps clientes.
        /// </summary>
        public string NomeDaEmpresa { get; set; }

        public List<string> Lancamentos { get; set; }

        public string TipoDeLote { get; set; }

        public List<int> IdsContasContabeis { get; set; }

        /// <summary>
        /// Copies every field from origem into destino. Both must be non-null. The lists are cloned
        /// so that later changes to one instance's lists don't show in the other. A null list stays
        /// null.
        /// </summary>
        public static void Copia(ExportacaoContabilDTO origem, ExportacaoContabilDTO destino)
        {
            destino.Id = origem.Id;
            destino.IdEmpresa = origem.IdEmpresa;
            // This reads the backing field rather than the property. The destination setter still
            // applies ToUtc to it.
            destino.DataDeRealizacao = origem.dataDeRealizacao;
            destino.DataFinal = origem.DataFinal;
            destino.DataInicial = origem.DataInicial;
            destino.SistemaDeContabilidade = origem.SistemaDeContabilidade;
            destino.NumeroDeLancamentos = origem.NumeroDeLancamentos;
            destino.ValorTotal = origem.ValorTotal;
            destino.NomeDaEmpresa = origem.NomeDaEmpresa;
            // A shallow copy of the list is enough, since strings are immutable.
            destino.Lancamentos = origem.Lancamentos == null ? null : new List<string>(origem.Lancamentos);
            destino.TipoDeLote = origem.TipoDeLote;
            destino.IdsContasContabeis = origem.IdsContasContabeis == null ? null : new List<int>(origem.IdsContasContabeis);
        }
    }
}
