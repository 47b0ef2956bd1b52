/*
 * Turns an allocation request into accounting entries. It resolves the agricultural year
 * containing the reference date, creates one entry per origin through LancamentoContabilFactory,
 * and saves them all with a single SubmitChanges.
 */
using DataAccess.Context;
using System;
using Domain.ContabilidadeGerencial;
using DataTransfer.DTO;

namespace BusinessObjects.service {
    public class RateioService {
        public void ExecutaRateio(RateioDTO rateio) {
            var repositorio = new Repositorio();
            AnoAgricolaBO anoAgricola = repositorio.AnosAgricolas.ConsultaAno(rateio.DataDeReferencia);

            // When no year covers the reference date, the method throws before any entry is
            // created.
            if (anoAgricola == null)
                throw new Exception("Ano não cadastrado!");

            anoAgricola.Repositorio = repositorio;

            // Set on the request before the loop, so each Cria call receives the request with the
            // year id already filled in.
            rateio.IdAnoAgricola = anoAgricola.Id;

            var lancamentoContabilFactory = new LancamentoContabilFactory();

            foreach (RateioDTO.Origem origem in rateio.Origens) {
                var lancamentoContabil = lancamentoContabilFactory.Cria(rateio, origem);

                repositorio.LancamentosContabeis.Salva(lancamentoContabil);
            }

            // Called once, after all the entries from the loop have been passed to Salva.
            repositorio.SubmitChanges();
        }
    }
}
