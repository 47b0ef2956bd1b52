/*
 * Budget appropriation filter with flags that switch company, bank account, account and date
 * filtering on, their id lists, and a period. Copia and Clona produce a detached copy. The class
 * has no change notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace DataTransfer.DTO {
    public class FiltroDeApropriacoesDoBudgetDTO {
        public bool IsConsiderarTransferencias { get; set; }
        public bool IsFiltrarEmpresas { get; set; }
        public bool IsFiltrarContasCorrentes { get; set; }
        public bool IsFiltrarContas { get; set; }
        public bool IsFiltrarData { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsContasCorrentes { get; set; }
        public List<int> IdsContas { get; set; }
        public BasicPeriodoDTO Periodo { get; set; }

        /// <summary>
        /// Copies the flags by value and each id list into a new List, so later edits to one
        /// filter's lists leave the other's alone. A null list stays null. Periodo gets no null
        /// check before its Clone call.
        /// </summary>
        public static void Copia(FiltroDeApropriacoesDoBudgetDTO origem, FiltroDeApropriacoesDoBudgetDTO destino) {
            destino.IsConsiderarTransferencias = origem.IsConsiderarTransferencias;
            destino.IsFiltrarEmpresas = origem.IsFiltrarEmpresas;
            destino.IsFiltrarContasCorrentes = origem.IsFiltrarContasCorrentes;
            destino.IsFiltrarContas = origem.IsFiltrarContas;
            destino.IsFiltrarData = origem.IsFiltrarData;
            destino.IdsEmpresas =          origem.IdsEmpresas == null ? null : origem.IdsEmpresas.ToList()          ;
            destino.IdsContasCorrentes =   origem.IdsContasCorrentes == null ? null : origem.IdsContasCorrentes.ToList();
            destino.IdsContas =            origem.IdsContas == null ? null : origem.IdsContas.ToList()            ;
            destino.Periodo = origem.Periodo.Clone();
        }

        /// <summary>
        /// Returns a fresh instance filled by Copia and leaves this filter untouched.
        /// </summary>
        public FiltroDeApropriacoesDoBudgetDTO Clona() {
            FiltroDeApropriacoesDoBudgetDTO copia = new FiltroDeApropriacoesDoBudgetDTO();
            Copia(this, copia);
            return copia;
        }
    }
}
