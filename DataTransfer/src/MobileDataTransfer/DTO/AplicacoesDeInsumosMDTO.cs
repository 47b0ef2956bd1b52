/*
 * Each Aplicacao is keyed by a Guid UidAplicacao and tied to a sheet, field, stock item and
 * storage place. Its fields match the AplicacaoDeInsumo events, which add no IdFicha.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.DTO
{
    /// <summary>
    /// The input applications sent to the mobile app, one per application of a sheet.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class AplicacoesDeInsumosMDTO
    {
        /// <summary>
        /// Not initialized, so it is null until assigned.
        /// </summary>
        public List<Aplicacao> Aplicacoes { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Aplicacao
        {
            public Guid UidAplicacao { get; set; }
            public int IdFicha { get; set; }
            public DateTime Data { get; set; }
            public int IdLavoura { get; set; }
            public int IdItemDeEstoque { get; set; }
            public int IdLocalDeArmazenagem { get; set; }
            public decimal Dose { get; set; }
            public decimal Area { get; set; }
            public decimal QuantidadeTotal { get; set; }
        }
    }
}
