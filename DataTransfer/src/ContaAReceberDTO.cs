using Infra.TypeExtension;
using PropertyChanged;
using System;

namespace DataTransfer.DTO
{
	[AddINotifyPropertyChangedInterface]
	public class ContaAReceberDTO
	{
		#region PROPRIEDADES

		/// <summary>
		/// PK da titulos (IdTituloEncabec) no Datasul.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Código do título. Ex. GR, DP, NP.
		/// </summary>
		public string Tipo { get; set; }

		/// <summary>
		/// Data de emissão do título. Corresponde ao campo no Datasul : titulo (datepick) [data_emissao]
		/// </summary>
		public DateTime dataEmissao;
		public DateTime DataEmissao
		{
			get => dataEmissao;
			set
			{
				if (DateTime.Equals(dataEmissao, value))
					return;
				// Stored in UTC; the early return compares the incoming value with the stored one
				// before any conversion.
				dataEmissao = value.ToUtc();
			}
		}

		/// <summary>
		/// Data de vencimento do título. Corresponde ao campo no Datasul : titulo (datepick) [data_vencim]
		/// </summary>
		public DateTime dataVencimento;
		public DateTime DataVencimento
		{
			get => dataVencimento;
			set
			{
				if (DateTime.Equals(dataVencimento, value))
					return;
				// Stored in UTC, like DataEmissao.
				this.dataVencimento = value.ToUtc();
			}
		}

		/// <summary>
		/// Número do documento. Corresponde ao campo no Datasul : titulo (CHARACTER) [cod-titulo].
		/// </summary>
		public string NumeroDocumento { get; set; }

		/// <summary>
		/// Número da parcela. Corresponde ao campo no Datasul : titulo (CHARACTER) [cod-esp].
		/// </summary>
		public string NumeroParcela { get; set; }

		/// <summary>
		/// Valor principal do título.
		/// </summary>
		public decimal ValorPrincipal { get; set; }

		/// <summary>
		/// Valor dos juros a serem recebidos.
		/// Mesmo que aparece como: (0.38) vlrJurosAReceber
		/// </summary>
		public decimal ValorDosJurosAReceber { get; set; }

		/// <summary>
		/// Valor da multa que deve ser aplicada na cobrança.
		/// </summary>
		public decimal ValorDaMultaAReceber { get; set; }

		/// <summary>
		/// Valor de outros acréscimos a receber.
		/// </summary>
		public decimal ValorDeOutrosAcrescimosAReceber { get; set; }

		/// <summary>
		/// Valor dos descontos a serem aplicados.
		/// </summary>
		public decimal ValorDosDescontosAAplicar { get; set; }

		/// <summary>
		/// Valor da variação cambial.
		/// </summary>
		public decimal ValorDaVariacaoCambial { get; set; }

		/// <summary>
		/// Valor principal já recebido.
		/// </summary>
		public decimal ValorPrincipalRecebido { get; set; }

		/// <summary>
		/// Valor dos juros já recebidos.
		/// </summary>
		public decimal ValorDosJurosRecebidos { get; set; }

		/// <summary>
		/// Valor da multa já recebida.
		/// </summary>
		public decimal ValorDaMultaRecebida { get; set; }

		/// <summary>
		/// Valor dos outros acréscimos já recebidos.
		/// </summary>
		public decimal ValorDeOutrosAcrescimosRecebidos { get; set; }

		/// <summary>
		/// Valor dos desconto aplicados.
		/// </summary>
		public decimal ValorDosDescontosAplicados { get; set; }

		/// <summary>
		/// Informações de Empresa do Título.
		/// </summary>
		public EmpresaDTO Empresa { get; set; }

		/// <summary>
		/// Informações do Cliente do Título.
		/// </summary>
		public ClienteDTO Cliente { get; set; }

		/// <summary>
		/// Informações da moeda de faturamento.
		/// </summary>
		public MoedaDTO Moeda { get; set; }

		/// <summary>
		/// Soma dos valores que o sistema irá cobrar do cliente.
		/// O campo valorPrincipal pode estar salvo negativamente, dependendo da 
		/// operação que ocorreu (valor zerado ou ajuste de lançamento errado), por esse motivo
		/// faço o cálculo desse jeito para ficar certo.
		/// </summary>
		public decimal Valor
		{
			// Worked example: principal 100, discounts to apply 10, interest receivable 2 and fine
			// receivable 5, everything else 0, gives 100 - 10 + 2 + 5 = 97. Interest receivable and
			// interest received are both added, exactly as written below.
			get
			{
				// The result is computed on every read and never stored, so it always follows the
				// current field values.
				return
					// menos
					this.ValorPrincipal
						- this.ValorDosDescontosAAplicar
						- this.ValorDosDescontosAplicados
						+ this.ValorDosJurosAReceber

					// mais
					+ this.ValorDosJurosRecebidos
						+ this.ValorDaMultaAReceber
						+ this.ValorDaMultaRecebida
						+ this.ValorDeOutrosAcrescimosAReceber
						+ this.ValorDeOutrosAcrescimosRecebidos
						+ this.ValorDaVariacaoCambial;
			}
		}
		
		#endregion

		#region OBJETOS AUXILIARES

		/// <summary>
		/// Objeto usado para compor o objeto ContaAReceber, exibindo informações relevantes da Empresa.
		/// </summary>
		public class EmpresaDTO
		{
			/// <summary>
			/// This nested EmpresaDTO is separate from AprovacoesDTO.EmpresaDTO and carries
			/// RazaoSocial instead of Nome.
			/// </summary>
			public int Id { get; set; }
			public string RazaoSocial { get; set; }
		}

		/// <summary>
		/// Objeto usado para compor o objeto ContaAReceber, exibindo informações relevantes do Cliente.
		/// </summary>
		public class ClienteDTO
		{
			public int Id { get; set; }
			public string Nome { get; set; }
		}

		/// <summary>
		/// Objeto usado para compor o objeto ContaAReceber, exibindo informações relevantes da Moeda.
		/// </summary>
		public class MoedaDTO
		{
			public int Id { get; set; }
			public string Nome { get; set; }
		}

		#endregion
	}
}
