using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// One digital tax bookkeeping (EFD) file of a company's state registration for a period; the
    /// export fills Linhas.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ExportacaoEFDDTO
    {
        public int Id { get; set; }
        public int IdEmpresa { get; set; }
        public int IdInscricaoEstadual { get; set; }
        public DateTime DataDeRealizacao { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public string CodigoFinalidade { get; set; }
        public List<string> Linhas { get; set; }

        /// <summary>
        /// An invoice of the period: issued by the registration (IndicadorDeOperacao 1, exit) or
        /// received by it (0, entry), with its counterpart's data.
        /// </summary>
        public class Documento
        {
            public int IndicadorDeOperacao { get; set; }
            public int IndicadorDeEmitente { get; set; }
            public int IdParticipante { get; set; }
            public string NomeDoParticipante { get; set; }
            public string CnpjDoParticipante { get; set; }
            public string CpfDoParticipante { get; set; }
            public string InscricaoEstadualDoParticipante { get; set; }
            public string CodigoIbgeDoParticipante { get; set; }
            public string Modelo { get; set; }
            public string Serie { get; set; }
            public string Numero { get; set; }
            public string ChaveDeAcesso { get; set; }
            public DateTime DataDeEmissao { get; set; }
            public DateTime DataDeEntradaSaida { get; set; }
            public decimal ValorDoDocumento { get; set; }
            public decimal ValorDoDesconto { get; set; }
            public decimal ValorDasMercadorias { get; set; }
        }
    }
}
