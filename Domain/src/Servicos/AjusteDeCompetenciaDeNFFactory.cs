/*
 * Builds a competence-adjustment DTO from a revenue entry that came from a service invoice. The
 * reference month is kept as both the original and the adjusted date. The revenue postings that
 * have no client or supplier are copied into the adjusted entry. Tax postings are then added: they
 * come from the tax entry when one is given; otherwise they are computed from the tax list as
 * percentages of the revenue base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Financeiro;
using Domain.entity;

namespace Domain.Servicos
{
    public class AjusteDeCompetenciaDeNFFactory
    {
        public AjusteDeCompetenciaDeNFDTO Cria(DataTransfer.DTO.LancamentoContabilDTO lancamentoDaReceita, DataTransfer.DTO.LancamentoContabilDTO lancamentoDosImpostos, IEnumerable<Imposto> impostos)
        {
            // Entries of any other origin are rejected before anything is built.
            if (lancamentoDaReceita.Origem != "NotaFiscalDeServicosReceita")
                throw new Exception("Operação disponível apenas para lançamentos de receitas originados em notas fiscais de serviços!");

            var dto = new AjusteDeCompetenciaDeNFDTO();

            // The date is moved to the first day of its month, so 17 March becomes 1 March; a null
            // DataReferencia throws on .Value.
            dto.DataDeReferenciaOriginal = new DateTime(lancamentoDaReceita.DataReferencia.Value.Year, lancamentoDaReceita.DataReferencia.Value.Month, 1);
            dto.DataDeReferenciaAjustada = dto.DataDeReferenciaOriginal;
            dto.IdEmpresa = lancamentoDaReceita.IdEmpresa;
            dto.NomeDaEmpresa = lancamentoDaReceita.NomeDaEmpresa;
            dto.IdLancamento = lancamentoDaReceita.Id;
            dto.NumeroDocumento = lancamentoDaReceita.NumeroDocumento;
            dto.Observacoes = lancamentoDaReceita.Historico;

            dto.LancamentoAjustado = new LancamentoContabilDTO();

			// Only postings whose IdClienteFornecedor is null or 0 pass this filter, so the
			// client's receivable line is left out.
			var partidasDaReceita = lancamentoDaReceita.Partidas.Where(p => !p.IdClienteFornecedor.HasValue || p.IdClienteFornecedor == 0).ToList();

            dto.LancamentoAjustado.AdicionaPartidas(partidasDaReceita);

            if (lancamentoDosImpostos != null)
            {
                // Only tax postings tied to a business unit are carried over.
                var partidasDosImpostos = lancamentoDosImpostos.Partidas.Where(p => p.IdUnidadeDeNegocios.HasValue).ToList();

                dto.LancamentoAjustado.AdicionaPartidas(partidasDosImpostos);
            }
            else
            {
                // The first revenue posting that has a unit lends that unit to every generated tax
                // posting; if none has one, the unit stays null and its name is empty.
                var unidadeDaReceita = partidasDaReceita.Where(p => p.IdUnidadeDeNegocios.HasValue).FirstOrDefault();
                var valorTotalDosCreditos = partidasDaReceita.Where(p => p.ValorCredito.HasValue).Sum(p => p.ValorCredito.Value);
                var valorTotalDosDebitos = partidasDaReceita.Where(p => p.ValorDebito.HasValue && (!p.IdClienteFornecedor.HasValue || p.IdClienteFornecedor == 0)).Sum(p => p.ValorDebito.Value);
                // The base adds credits and debits of the filtered postings; for example, credits
                // of 1000 and no debits give a base of 1000.
                var valorBase = valorTotalDosCreditos + valorTotalDosDebitos;

				foreach (var imposto in impostos)
				{
					// Taxes with a zero rate or no debit account produce no posting.
					if (imposto.Aliquota == 0 || imposto.CodigoReduzidoContaContabilDebito == 0)
						continue;

					var partida = new LancamentoContabilDTO.Partida();

					partida.CodigoReduzidoDaContaContabil = imposto.CodigoReduzidoContaContabilDebito;
					partida.ExigeCentroDeCustos           = false;
					partida.ExigeUnidadeDeNegocios        = true;
					partida.IdContaContabil               = (int)imposto.IdContaContabilDebito;
					partida.IdUnidadeDeNegocios           = unidadeDaReceita?.IdUnidadeDeNegocios;
					partida.NomeDaContaContabil           = string.Format("{0} - {1}", imposto.CodigoReduzidoContaContabilDebito, imposto.NomeContaContabilDebito);
					partida.NomeDaUnidadeOuCentro         = unidadeDaReceita == null ? string.Empty : unidadeDaReceita.NomeDaUnidadeOuCentro;
					// Aliquota is a percentage: a base of 1000 at 3.65 gives 36.50, rounded to two
					// places with decimal.Round's default to-even rule.
					partida.ValorDebito                   = decimal.Round(valorBase * imposto.Aliquota / 100, 2);

					dto.LancamentoAjustado.Partidas.Add(partida);
				}
			}

			return dto;
        }        
    }
}
