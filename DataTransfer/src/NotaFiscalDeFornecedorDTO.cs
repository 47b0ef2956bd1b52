using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// A supplier invoice's heading, with the freight document that came with it (null when it
    /// had none).
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class NotaFiscalDeFornecedorDTO
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public int? IdEmpresa { get; set; }

        public int IdFornecedor { get; set; }

        public DateTime DataDeEmissao { get; set; }

        public DateTime DataDeEntrada { get; set; }

        public int NumeroNotaFiscal { get; set; }

        public string SerieNotaFiscal { get; set; }

        public decimal ValorLiquido { get; set; }

        public string ChaveDeAcesso { get; set; }

        public ConhecimentoDeTransporteDTO ConhecimentoDeTransporte { get; set; }
    }
}
