/*
 * The XML of outgoing invoices, each with its access key and invoice id.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ArquivosXmlDeNotasFiscaisDeSaidaDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Arquivo
        {
            public string ArquivoXml { get; set; }
            public string ChaveDeAcesso { get; set; }
            public int IdNota { get; set; }
        }

        /// <summary>
        /// Starts as an empty list.
        /// </summary>
        public List<Arquivo> Arquivos { get; set; } = new List<Arquivo>();
    }
}
