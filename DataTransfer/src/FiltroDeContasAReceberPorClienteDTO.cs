/*
 * Receivables-by-client filter with on/off flags, lists of company, client and business unit ids,
 * and a reference date. Copia and Clona copy it, and the class has no change notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace DataTransfer.DTO {
    public class FiltroDeContasAReceberPorClienteDTO {
        private DateTime dataDeReferencia;

        public bool IsFiltrarTipos { get; set; }
        public bool IsFiltrarEmpresas { get; set; }
        public bool IsFiltrarClientesDORNEVO { get; set; }
        public bool IsFiltrarUnidadesDeNegocio { get; set; }
        public bool IsConsiderarPrevisoes { get; set; }
        public bool IsConsiderarTitulos { get; set; }
        public bool IsFiltrarDataDeReferencia { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsClientesDORNEVO { get; set; }
        public List<int> IdsUnidadesDeNegocio { get; set; }

        public DateTime DataDeReferencia {
            get => dataDeReferencia;
            // SpecifyKind relabels the value as Utc without shifting the clock, so 10:00 Local is
            // stored as 10:00 Utc. Before the first set, the field's default value has kind
            // Unspecified.
            set => dataDeReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }

        /// <summary>
        /// All three id lists must be non-null, because ToList on null throws
        /// ArgumentNullException. Each list is copied into a new one so the two filters stay
        /// independent. The date passes through the setter again, which keeps it marked Utc.
        /// </summary>
        public static void Copia(FiltroDeContasAReceberPorClienteDTO origem, FiltroDeContasAReceberPorClienteDTO destino) {
            destino.IsFiltrarTipos = origem.IsFiltrarTipos;
            destino.IsFiltrarEmpresas = origem.IsFiltrarEmpresas;
            destino.IsFiltrarClientesDORNEVO = origem.IsFiltrarClientesDORNEVO;
            destino.IsFiltrarUnidadesDeNegocio = origem.IsFiltrarUnidadesDeNegocio;
            destino.IsConsiderarPrevisoes = origem.IsConsiderarPrevisoes;
            destino.IsConsiderarTitulos = origem.IsConsiderarTitulos;
            destino.IsFiltrarDataDeReferencia = origem.IsFiltrarDataDeReferencia;
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IdsClientesDORNEVO = origem.IdsClientesDORNEVO.ToList();
            destino.IdsUnidadesDeNegocio = origem.IdsUnidadesDeNegocio.ToList();
            destino.DataDeReferencia = origem.DataDeReferencia;
        }

        /// <summary>
        /// Builds a fresh instance filled by Copia, so it carries the same non-null list
        /// requirement.
        /// </summary>
        public FiltroDeContasAReceberPorClienteDTO Clona() {
            FiltroDeContasAReceberPorClienteDTO copia = new FiltroDeContasAReceberPorClienteDTO();
            Copia(this, copia);
            return copia;
        }
    }
}
