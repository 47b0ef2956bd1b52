/*
 * Carries the options for issuing service invoices: the company, revenue account, due date,
 * optional tax and location ids, how services are described, the billable entries and two
 * preferences. Many ids are nullable, so a request may leave them unset.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ParametrosParaNotasFiscaisDeServicosDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Faturavel
        {
            public int Id { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class PreferenciasDTO
        {
            public bool IsConsolidarNotasDoMesmoSacado { get; set; }
            public bool IsEditarNotas { get; set; }
        }

        public DateTime? DataDeVencimento { get; set; }
        /// <summary>
        /// Billable entries as objects holding only an id, next to the plain IdsFaturaveis list;
        /// both start empty, and nothing here keeps them in step.
        /// </summary>
        public List<Faturavel> Faturaveis { get; set; } = new List<Faturavel>();
        public int? IdCfop { get; set; }
        public int IdContaDeReceita { get; set; }
        public int IdEmpresa { get; set; }
        public int? IdModeloDeDocumento { get; set; }
        public int? IdMunicipioDePrestacao { get; set; }
        public int? IdServicoISS { get; set; }
        public int? IdUnidadeDeNegocio { get; set; }
        public List<int> IdsFaturaveis { get; set; } = new List<int>();
        public string ModoDeDescricaoDosServicos { get; set; }
        public int? NaturezaTributacaoMunicipal { get; set; }
        /// <summary>
        /// Not initialized, so it stays null until a caller sets it.
        /// </summary>
        public PreferenciasDTO Preferencias { get; set; }
    }
}
