/*
 * Lists, for one client, which documents billing requires: a service authorization, the invoice as
 * PDF, as XML, and an external service requisition, each as a flag.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RequisitosParaFaturamentoDTO
    {
        public bool AutorizacaoDeServico { get; set; }
        public int IdCliente { get; set; }
        public string NomeDoCliente { get; set; }
        public bool NotaFiscalEmPdf { get; set; }
        public bool NotaFiscalEmXml { get; set; }
        public bool RequisicaoDeServicoExterno { get; set; }
    }
}
