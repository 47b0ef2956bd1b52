/*
 * Filter for the fleet service-order balance that has no change-notification weaving and instead
 * offers copying. Copia writes all twelve properties of one instance onto another. It duplicates
 * the two id lists, so later edits on either side stay apart, and it passes PeriodoDeEntrada
 * through that object's own Clone. Clona builds a fresh instance and fills it through Copia, so
 * both paths share one copying rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace DataTransfer.DTO {
    public class FiltroDoBalancoDeOrdensDeServicosFrotasDTO {
        public bool IsFiltrarClientes { get; set; }
        public bool IsFiltrarFornecedores { get; set; }
        public bool IsFiltrarDataDeEntrada { get; set; }
        public bool IsFiltrarSituacaoDePagamento { get; set; }
        public bool IsFiltrarSituacaoDeRecebimento { get; set; }
        public List<int> IdsClientes { get; set; }
        public List<int> IdsFornecedores { get; set; }
        public BasicPeriodoDTO PeriodoDeEntrada { get; set; }
        public bool IsIncluirOrdensComSaldoAPagar { get; set; }
        public bool IsIncluirOrdensSemSaldoAPagar { get; set; }
        public bool IsIncluirOrdensComSaldoAReceber { get; set; }
        public bool IsIncluirOrdensSemSaldoAReceber { get; set; }

        /// <summary>
        /// Overwrites destino in place, so code already holding destino sees the new values.
        /// Neither argument is null-checked, and origem.PeriodoDeEntrada must be set because Clone
        /// is called on it directly.
        /// </summary>
        public static void Copia(FiltroDoBalancoDeOrdensDeServicosFrotasDTO origem, FiltroDoBalancoDeOrdensDeServicosFrotasDTO destino) {
            destino.IsFiltrarClientes = origem.IsFiltrarClientes;
            destino.IsFiltrarFornecedores = origem.IsFiltrarFornecedores;
            destino.IsFiltrarDataDeEntrada = origem.IsFiltrarDataDeEntrada;
            destino.IsFiltrarSituacaoDePagamento = origem.IsFiltrarSituacaoDePagamento;
            destino.IsFiltrarSituacaoDeRecebimento = origem.IsFiltrarSituacaoDeRecebimento;
            // ToList makes a new list, so adding or removing ids on the copy leaves origem's list
            // unchanged; a null list stays null instead of becoming empty.
            destino.IdsClientes = origem.IdsClientes == null ? null : origem.IdsClientes.ToList();
            destino.IdsFornecedores = origem.IdsFornecedores == null ? null : origem.IdsFornecedores.ToList();
            destino.PeriodoDeEntrada = origem.PeriodoDeEntrada.Clone();
            destino.IsIncluirOrdensComSaldoAPagar = origem.IsIncluirOrdensComSaldoAPagar;
            destino.IsIncluirOrdensSemSaldoAPagar = origem.IsIncluirOrdensSemSaldoAPagar;
            destino.IsIncluirOrdensComSaldoAReceber = origem.IsIncluirOrdensComSaldoAReceber;
            destino.IsIncluirOrdensSemSaldoAReceber = origem.IsIncluirOrdensSemSaldoAReceber;
        }

        /// <summary>
        /// Returns a separate instance: cloning and then adding id 7 to the clone's IdsClientes
        /// leaves this filter's IdsClientes as it was.
        /// </summary>
        public FiltroDoBalancoDeOrdensDeServicosFrotasDTO Clona() {
            FiltroDoBalancoDeOrdensDeServicosFrotasDTO copia = new FiltroDoBalancoDeOrdensDeServicosFrotasDTO();
            Copia(this, copia);
            return copia;
        }
    }
}
