/*
 * Splits each origin amount over the chosen fields (lavouras) in proportion to their area,
 * producing one validated journal entry per origin. Total area is computed once and turned into a
 * value per area unit for each origin. Each entry credits the origin's cost center with the full
 * amount and debits each field's cost center with its area times that unit value, all on the
 * origin's account.
 */
using DataTransfer.DTO;
using Domain.interfaces;
using Domain.service;
using System;
using System.Collections.Generic;

namespace Domain.ContabilidadeGerencial
{
	public class RateioAgricolaService : BasicService
	{
		public RateioAgricolaService(IRepositorio repositorio)
		{
			this.repositorio = repositorio;
		}

		public List<LancamentoContabilBO> Executa(RateioAgricolaDTO comando)
		{
			var lancamentos = new List<LancamentoContabilBO>();
			//
			repositorio.CentrosDeCustos.CriaPool();
			repositorio.Lavouras.CriaPool();
			//
			var areaTotal = calculaAreaTotal(comando.IdsLavouras);
			//
			foreach (var origem in comando.Origens)
			{
				// Example: 1000 to split over a total area of 250 gives 4 per area unit.
				var valorUnitario = calculaValorUnitario(origem.ValorARatear, areaTotal);
				//
				var lancamento = contabiliza(comando, origem, valorUnitario);
				lancamento.Repositorio = repositorio;
				lancamento.Valida();
				lancamentos.Add(lancamento);
			}
			//
			return lancamentos;
		}

		private decimal calculaAreaTotal(IEnumerable<int> idsLavouras)
		{
			var r = new decimal();
			//
			foreach (var id in idsLavouras)
			{
				// A missing field aborts the whole run; a repeated id adds its area twice,
				// matching the two debits it later gets.
				var lavoura = repositorio.Lavouras.Consulta(id);
				//
				if (lavoura == null)
					throw new Exception(string.Format("Lavoura {0} não encontrada!", id));
				//
				r += lavoura.Area;
			}
			//
			return r;
		}

		private double calculaValorUnitario(decimal valorTotal, decimal areaTotal)
		{
			// Zero total area gives a unit value of 0, so every debit rounds to zero and is
			// skipped.
			return (double)(areaTotal == Decimal.Zero ? Decimal.Zero : valorTotal / areaTotal);
		}

		private LancamentoContabilBO contabiliza(RateioAgricolaDTO comando, RateioAgricolaDTO.Origem origem, double valorUnitario)
		{
			var lancamento = new LancamentoContabilBO
			{
				DataReferencia = comando.DataReferencia,
				Historico = "Rateio",
				IdAnoAgricola = comando.IdAnoAgricola,
				IdEmpresa = origem.IdEmpresa,
				Origem = "RateioPorCapacidade",
				Valor = origem.ValorARatear
			};
			//
			var centroOrigem = repositorio.CentrosDeCustos.Consulta(origem.IdCentroDeCusto);
			//
			if (centroOrigem == null)
				throw new Exception(string.Format("Centro de custos {0} não encontrado!", origem.IdCentroDeCusto));
			//
			var partidaCredito = new LancamentoContabilBO.Partida();
			//
			partidaCredito.Id = 0;
			partidaCredito.IdCentroDeCustos = origem.IdCentroDeCusto;
			partidaCredito.IdUnidadeDeNegocios = centroOrigem.IdUnidade;
			partidaCredito.IdClienteFornecedor = 0;
			partidaCredito.IdContaContabil = origem.IdConta;
			partidaCredito.ValorCredito = origem.ValorARatear;
			//
			lancamento.PropertyChanged += partidaCredito.LancamentoChanged;
			lancamento.Partidas.Add(partidaCredito);
			//
			foreach (var idLavoura in comando.IdsLavouras)
			{
				var lavoura = repositorio.Lavouras.Consulta(idLavoura);
				//
				if (lavoura == null)
					throw new Exception(string.Format("Lavoura {0} não encontrada!", idLavoura));
				//
				lavoura.Repositorio = repositorio;
				//
				var partidaDebito = new LancamentoContabilBO.Partida();
				//
				partidaDebito.Id = 0;
				partidaDebito.IdCentroDeCustos = lavoura.IdCentroDeCusto;
				// The field needs the repository for its CentroDeCusto lookup, which supplies the
				// debit's business unit.
				partidaDebito.IdUnidadeDeNegocios = lavoura.CentroDeCusto.IdUnidade;
				partidaDebito.IdClienteFornecedor = 0;
				partidaDebito.IdContaContabil = origem.IdConta;
				// Computed in double and rounded to cents with round-half-to-even: unit value 4
				// and area 30.5 give 122.00.
				partidaDebito.ValorDebito = (decimal)Math.Round(valorUnitario * (double)lavoura.Area, 2);
				//
				if (partidaDebito.ValorDebito == 0)
					continue;
				//
				lancamento.PropertyChanged += partidaDebito.LancamentoChanged;
				lancamento.Partidas.Add(partidaDebito);
			}
			//
			lancamento.AjustaDebitos(lancamento.Valor.Value);
			//
			return lancamento;
		}
	}
}
