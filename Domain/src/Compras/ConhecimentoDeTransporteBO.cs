/*
 * Represents a freight bill that is filled from a DTO and can post its accounting entry, link or
 * unlink a payment authorization and produce a purchase delivery. The carrier record is loaded
 * lazily through the repository from IdTransportadora and cached until that id changes.
 * Contabiliza and GeraEntrega read the values copied in by Atualiza, and Contabiliza also goes
 * through the carrier record to find its supplier account.
 */
using Domain.Financeiro;
using Constants.VO;
using System;
using System.Linq;
using DataTransfer.DTO;
using Constants.Constants;
using Domain.ContabilidadeGerencial;

namespace Domain.Compras {
	public class ConhecimentoDeTransporteBO: BasicBO {
		private int? idTransportadora;
		private ClienteFornecedorBO transportadora;
		public int IdEmpresa { get; set; }
		public int IdAnoAgricola { get; set; }
		public DateTime DataDeEmissao { get; set; }
		public DateTime DataDeEntrada { get; set; }
		public int? Numero { get; set; }
		public string Serie { get; set; }
		public int? IdTransportadora {
			get {
				return this.idTransportadora;
			}
			set {
				// The cached carrier is cleared only when the id really changes, so the next
				// Transportadora read reloads it; setting the same id keeps the cache.
				if (Nullable.Equals(this.idTransportadora, value)) return;
				this.idTransportadora = value;
				this.transportadora = null;
			}
		}
		public string NomeDoMotorista { get; set; }
		public string PlacaDoVeiculo1 { get; set; }
		public string PlacaDoVeiculo2 { get; set; }
		public int PesoBruto { get; set; }
		public int Tara { get; set; }
		public int PesoLiquido { get; set; }
		public decimal ValorPorTonelada { get; set; }
		public decimal ValorTotalBruto { get; set; }
		public decimal PesoBaseDesconto { get; set; }
		public decimal PrecoDesconto { get; set; }
		public decimal ValorDesconto { get; set; }
		public decimal ValorTotalLiquido { get; set; }
		public string Observacoes { get; set; }
		public DateTime? DataDeFechamento { get; set; }
		public int? IdAutorizacaoDePagamento { get; set; }
		public string Origem { get; set; }
		public int? IdOrigem { get; set; }
		public int? TipoDeSincronizacaoDePesos { get; set; }
		public int? IdItemDeOrdemDeCompra { get; set; }

		public ClienteFornecedorBO Transportadora {
			get {
				if (this.transportadora != null) return this.transportadora;
				if (!this.idTransportadora.HasValue) return null;
				// An id with no matching record throws instead of returning null. The loaded
				// carrier gets this object's repository if it has none.
				this.transportadora = this.repositorio.ClientesFornecedores.Consulta(this.idTransportadora.Value); if (this.transportadora == null) throw new Exception("Transportadora não encontrada!");
				this.transportadora.Repositorio = this.transportadora.Repositorio ?? this.repositorio;
				return this.transportadora;
			}
		}

		public void Atualiza(ConhecimentoDeTransporteDTO conhecimentoDTO) {
			this.DataDeEmissao = conhecimentoDTO.DataDeEmissao;
			this.DataDeEntrada = conhecimentoDTO.DataDeEntrada;
			this.DataDeFechamento = conhecimentoDTO.DataDeFechamento;
			this. IdAnoAgricola = conhecimentoDTO.IdAnoAgricola;
			this.IdAutorizacaoDePagamento = conhecimentoDTO.IdAutorizacaoDePagamento;
			this.IdEmpresa = conhecimentoDTO.IdEmpresa;
			// A null OrdemDeCompra leaves IdItemDeOrdemDeCompra null, and then GeraEntrega returns
			// null.
			this.IdItemDeOrdemDeCompra = conhecimentoDTO.OrdemDeCompra?.IdItemDeOrdem;
			this.IdOrigem = conhecimentoDTO.IdOrigem;
			this.IdTransportadora = conhecimentoDTO.IdTransportadora;
			this.NomeDoMotorista = conhecimentoDTO.NomeDoMotorista;
			this.Numero = conhecimentoDTO.Numero;
			this.Observacoes = conhecimentoDTO.Observacoes;
			this.Origem = conhecimentoDTO.Origem;
			this.PesoBaseDesconto = conhecimentoDTO.PesoBaseDesconto;
			this.PesoBruto = conhecimentoDTO.PesoBruto;
			this.PesoLiquido = conhecimentoDTO.PesoLiquido;
			this.PlacaDoVeiculo1 = conhecimentoDTO.PlacaDoVeiculo1;
			this.PlacaDoVeiculo2 = conhecimentoDTO.PlacaDoVeiculo2;
			this.PrecoDesconto = conhecimentoDTO.PrecoDesconto;
			this.Serie = conhecimentoDTO.Serie;
			this.Tara = conhecimentoDTO.Tara;
			this.TimeStamp = conhecimentoDTO.TimeStamp;
			this.TipoDeSincronizacaoDePesos = conhecimentoDTO.TipoDeSincronizacaoDePesos;
			this.ValorDesconto = conhecimentoDTO.ValorDesconto;
			this.ValorPorTonelada = conhecimentoDTO.ValorPorTonelada;
			this.ValorTotalBruto = conhecimentoDTO.ValorTotalBruto;
			this.ValorTotalLiquido = conhecimentoDTO.ValorTotalLiquido;
		}

		/// <summary>
		/// Builds one debit per classification item plus one credit of ValorTotalLiquido to the
		/// carrier's supplier account. For example, items of 600 and 400 with ValorTotalLiquido
		/// 1000 give debits 600 and 400 and a credit of 1000. NumeroDocumento is "CTRC n" only when
		/// Numero is above zero; a null Numero makes the comparison false and leaves it null.
		/// </summary>
		public LancamentoContabilBO Contabiliza(ClassificacaoContabilDTO classificacao) {
			LancamentoContabilBO lancamento = new LancamentoContabilBO {
				DataReferencia = this.DataDeEntrada,
				Historico = "FRETE A PAGAR A " + this.Transportadora.Nome,
				IdAnoAgricola = this.IdAnoAgricola,
				IdEmpresa = this.IdEmpresa,
				IdOrigem = this.Id,
				NumeroDocumento = this.Numero > 0 ? string.Format("CTRC {0}", this.Numero) : null,
				Origem = OrigensDeFretes.OrigemDeLancamentoContabil(this.Origem),
				Valor = this.ValorTotalLiquido,
				Repositorio = this.repositorio
			};

			foreach (var item in classificacao.Itens) {
				LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida {
					IdContaContabil = item.IdContaContabil.Value,
					IdCentroDeCustos = item.IdCentroDeCustos,
					IdUnidadeDeNegocios = item.IdUnidadeDeNegocio,
					IdClienteFornecedor = item.IdClienteFornecedor,
					IdImovelRural = item.IdImovelRural,
					ValorDebito = item.Valor
				};
				lancamento.AdicionaPartida(partida);
			}

			// Needs a carrier whose IdContaFornecedor is set, or .Value throws.
			LancamentoContabilBO.Partida credito = new LancamentoContabilBO.Partida {
				IdContaContabil = this.Transportadora.IdContaFornecedor.Value,
				IdClienteFornecedor = this.IdTransportadora,
				ValorCredito = this.ValorTotalLiquido
			};
			lancamento.AdicionaPartida(credito);
			return lancamento;
		}

		public void VinculaAutorizacaoDePagamentoDeServicos(AutorizacaoDePagamentoDeServicosDTO autorizacao) {
			// Either field already set counts as authorized. A different authorization can be
			// linked only after DesvinculaAutorizacaoDePagamentoDeServicos clears both fields.
			if (DataDeFechamento != null || IdAutorizacaoDePagamento != null) throw new Exception(string.Format("O conhecimento {0} já está com o pagamento autorizado!", Id));
			DataDeFechamento = autorizacao.Data;
			IdAutorizacaoDePagamento = autorizacao.Id;
		}

		public void DesvinculaAutorizacaoDePagamentoDeServicos() {
			// Clears both fields with no check, so it also runs on a bill that was never linked.
			DataDeFechamento = null;
			IdAutorizacaoDePagamento = null;
		}

		public EntregaDeCompraBO GeraEntrega() {
			// Without a linked order item there is nothing to deliver, so the result is null.
			if (!IdItemDeOrdemDeCompra.HasValue) return null;
			var ordem = repositorio.OrdensDeCompras.ConsultaOrdemPeloIdDoItem(IdItemDeOrdemDeCompra.Value);
			if (ordem == null) throw new Exception("Ordem de compra relacionada ao conhecimento de transporte não encontrada!");
			// The order gets this repository before its Itens are read.
			ordem.Repositorio = repositorio;
			var item = ordem.Itens.FirstOrDefault(i => i.Id == IdItemDeOrdemDeCompra.Value);

			// A missing unit of measure or a Multiplo of zero yields no delivery.
			if (item.UnidadeDeMedida == null || item.UnidadeDeMedida.Multiplo == 0) return null;

			// Net weight divided by 1000 gives the delivered quantity. For example, 27500 gives
			// 27.5, and a ValorTotalLiquido of 2750 gives a unit price of 100.0000, rounded to
			// four decimals. A zero quantity takes the whole total as the price instead of
			// dividing by zero.
			var quantidade = (decimal)PesoLiquido / 1000;
			var entrega = new EntregaDeCompraBO {
				IdOrigem = Id,
				IdItemDeOrdemDeCompra = IdItemDeOrdemDeCompra.Value,
				Origem = OrigemDeEntregaDeCompraVO.ConhecimentoDeTransporte.Codigo,
				PrecoUnitario = quantidade == 0 ? ValorTotalLiquido : decimal.Round(ValorTotalLiquido / quantidade, 4),
				Quantidade = quantidade,
				Repositorio = this.repositorio
			};
			return entrega;
		}
	}
}
