/*
 * Wraps a list of purchase requisitions, each with its id, date, title, company id and name,
 * requester and status as plain values.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// A short line per purchase requisition, for lists to pick from.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class RequisicoesDeComprasProxyDTO
    {
        /// <summary>
        /// Not initialized, so it is null until set.
        /// </summary>
        public List<Requisicao> Requisicoes { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Requisicao
        {
            public int Id { get; set; }
            public DateTime Data { get; set; }
            public string Titulo { get; set; }
            public int IdEmpresa { get; set; }
            public string NomeDaEmpresa { get; set; }
            public string NomeDoSolicitante { get; set; }
            public string SituacaoDaRequisicao { get; set; }
        }
    }
}
