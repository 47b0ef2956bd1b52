/*
 * Splits each origin amount over a fixed list of destination cost centers by capacity, by
 * production or by explicit percentages, as named in comando.Metodo. Destinations are loaded once
 * and must all exist, and both totals are computed once before any entry is built. Each origin
 * yields one validated journal entry crediting the origin's cost center and debiting each
 * destination that gets a nonzero share. When no agricultural year is given, one is found or
 * created from the reference date and written back to the command, so later origins reuse it.
 */
using DataTransfer.DTO;
using Domain.interfaces;
using Domain.service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.ContabilidadeGerencial
{
	public class RateioPorCentroDeCustoService : BasicService
	{
		public RateioPorCentroDeCustoService(IRepositorio repositorio)
		{
			this.repositorio = repositorio;
		}

		public List<LancamentoContabilBO> Executa(RateioPorCentroDeCustoDTO comando)
		{
			var lancamentos = new List<LancamentoContabilBO>();
			//
			repositorio.CentrosDeCustos.CriaPool();
			//
			var destinos = repositorio.CentrosDeCustos.Lista(comando.IdsCentrosDeCustosDeDestino);
			//
			if (destinos.Count != comando.IdsCentrosDeCustosDeDestino.Count)
				throw new Exception("Um ou mais centros de custos de destino não foram encontrados!");
			//
			var capacidadeTotal = calculaCapacidadeTotal(destinos);
			//
			if (comando.Metodo == "Capacidade")
				if (capacidadeTotal == Decimal.Zero)
					throw new Exception("Não foi possível calcular a capacidade total!");
			//
			var producaoTotal = calculaProducaoTotal(destinos);
			//
			if (comando.Metodo == "Produção")
				if (producaoTotal == Decimal.Zero)
					throw new Exception("Não foi possível calcular a produção total!");
			//
			foreach (var origem in comando.Origens)
			{
				var lancamento = contabiliza(comando, origem, destinos, capacidadeTotal, producaoTotal);
				lancamento.Repositorio = repositorio;
				lancamento.Valida();
				lancamentos.Add(lancamento);
			}
			//
			return lancamentos;
		}

		private decimal calculaCapacidadeTotal(IEnumerable<CentroDeCustoBO> destinos)
		{
			decimal r;
			try
			{
				// Centers without a capacity are left out of the sum; a failure yields zero, which
				// the Capacidade check then rejects.
				r = destinos.Where(d => d.Capacidade.HasValue).Sum(d => d.Capacidade.Value);
			}
			catch (Exception)
			{
				r = Decimal.Zero;
			}
			//
			return r;
		}

		private decimal calculaProducaoTotal(IEnumerable<CentroDeCustoBO> destinos)
		{
			decimal r;
			try
			{
				r = destinos.Where(d => d.QuantidadeProduzida.HasValue).Sum(d => d.QuantidadeProduzida.Value);
			}
			catch (Exception)
			{
				r = Decimal.Zero;
			}
			//
			return r;
		}

		private LancamentoContabilBO contabiliza(RateioPorCentroDeCustoDTO comando, RateioPorCentroDeCustoDTO.Origem origem, IEnumerable<CentroDeCustoBO> destinos, decimal capacidadeTotal, decimal producaoTotal)
		{
			// Zero means no agricultural year was given.
			if (comando.IdAnoAgricola == 0)
			{
				var ano = repositorio.AnosAgricolas.ConsultaOuCriaAno(comando.DataReferencia);
				//
				if (ano.Id == 0)
				{
					// A new year is saved and submitted before its Id is copied into the command,
					// and the year cache is cleared afterwards.
					repositorio.AnosAgricolas.SalvaAno(ano);
					repositorio.SubmitChanges();
					repositorio.AnosAgricolas.LimpaCache();
				}
				//
				comando.IdAnoAgricola = ano.Id;
			}
			//
			var lancamento = new LancamentoContabilBO
			{
				DataReferencia = comando.DataReferencia,
				Historico = "Rateio",
				IdAnoAgricola = comando.IdAnoAgricola,
				IdEmpresa = origem.IdEmpresa,
				Origem = "Rateio",
				Valor = origem.ValorARatear
			};
			//
			var centroOrigem = repositorio.CentrosDeCustos.Consulta(origem.IdCentroDeCusto);
			//
			if (centroOrigem == null)
				throw new Exception(string.Format("Centro de custos {0} não encontrado!", origem.IdCentroDeCusto));
			//
			var partidaCredito = new LancamentoContabilBO.Partida
			{
				IdCentroDeCustos = origem.IdCentroDeCusto,
				IdContaContabil = origem.IdConta,
				IdUnidadeDeNegocios = centroOrigem.IdUnidade,
				ValorCredito = origem.ValorARatear,
			};

			lancamento.AdicionaPartida(partidaCredito);
			//
			foreach (var destino in destinos)
			{
				var partidaDebito = new LancamentoContabilBO.Partida
				{
					IdCentroDeCustos = destino.Id,
					IdContaContabil = origem.IdConta,
					IdUnidadeDeNegocios = destino.IdUnidade,
				};
				//
				switch (comando.Metodo)
				{
					case "Capacidade":
						{
							// Centers with no or zero capacity get no debit line. Example: 900 to
							// split, total capacity 300, a center of capacity 100 gets 900 / 300 ×
							// 100 = 300.00.
							if ((!destino.Capacidade.HasValue) || (destino.Capacidade.Value == Decimal.Zero))
								continue;
							//
							var valorUnitario = origem.ValorARatear / capacidadeTotal;
							//
							partidaDebito.ValorDebito = Decimal.Round(valorUnitario * destino.Capacidade.Value, 2);
							break;
						}
					case "Produção":
						{
							// Same rule on production: 600 to split, total production 1200, a
							// center producing 400 gets 200.00.
							if ((!destino.QuantidadeProduzida.HasValue) || (destino.QuantidadeProduzida.Value == Decimal.Zero))
								continue;
							//
							var valorUnitario = origem.ValorARatear / producaoTotal;
							//
							partidaDebito.ValorDebito = Decimal.Round(valorUnitario * destino.QuantidadeProduzida.Value, 2);
							break;
						}
					case "Percentagem":
						{
							// Percentages are on a 0–100 scale and a center missing from the map
							// counts as zero and is skipped: 1000 at 12.5 gives 125.00, rounded
							// half-to-even to cents.
							var percentagem = comando.Percentagens.ContainsKey(destino.Id) ? comando.Percentagens[destino.Id] : Decimal.Zero;
							//
							if (percentagem == Decimal.Zero)
								continue;
							//
							partidaDebito.ValorDebito = Math.Round((origem.ValorARatear * percentagem) / 100, 2);
							//
							break;
						}
				}
				//
				lancamento.AdicionaPartida(partidaDebito);
			}
			//
			lancamento.AjustaDebitos(lancamento.Valor.Value);
			//
			return lancamento;
		}
	}
}
