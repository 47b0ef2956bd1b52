/*
 * Holds one Parametro per withheld tax (IR, PIS, COFINS, CSLL, ISS, INSS) and looks them up by two
 * kinds of label: a tax name or the origin name of a payable. Valida gathers every Parametro's
 * messages and throws them together, and IdsFornecedores collects the distinct suppliers
 * referenced. Both methods read all six properties directly, so all six must be assigned before
 * either is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using PropertyChanged;

namespace DataTransfer.DTO
{
	public class ParametrosDasRetencoesDeImpostosDTO : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public Parametro ParametroIR { get; set; }
		public Parametro ParametroPIS { get; set; }
		public Parametro ParametroCOFINS { get; set; }
		public Parametro ParametroCSLL { get; set; }
		public Parametro ParametroISS { get; set; }
		public Parametro ParametroINSS { get; set; }

		/// <summary>
		/// Exact, case-sensitive match, and the IR parameter is reached with "IRPJ" rather than
		/// "IR"; any other name, null included, returns null.
		/// </summary>
		public Parametro ParametroDoImposto(string nomeDoImposto)
		{
			switch (nomeDoImposto)
			{
				case "IRPJ":
					return ParametroIR;
				case "PIS":
					return ParametroPIS;
				case "COFINS":
					return ParametroCOFINS;
				case "CSLL":
					return ParametroCSLL;
				case "ISS":
					return ParametroISS;
				case "INSS":
					return ParametroINSS;
				default:
					return null;
			}
		}

		/// <summary>
		/// Same mapping keyed by the "Retenção X" origin labels, again exact text including the
		/// accent; unmatched labels return null.
		/// </summary>
		public Parametro ParametroDaContaAPagar(string nomeDaOrigem)
		{
			switch (nomeDaOrigem)
			{
				case "Retenção IR":
					return ParametroIR;
				case "Retenção PIS":
					return ParametroPIS;
				case "Retenção COFINS":
					return ParametroCOFINS;
				case "Retenção CSLL":
					return ParametroCSLL;
				case "Retenção ISS":
					return ParametroISS;
				case "Retenção INSS":
					return ParametroINSS;
				default:
					return null;
			}
		}

		public void Valida()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(ParametroIR.Valida());
			sb.Append(ParametroPIS.Valida());
			sb.Append(ParametroCOFINS.Valida());
			sb.Append(ParametroCSLL.Valida());
			sb.Append(ParametroISS.Valida());
			sb.Append(ParametroINSS.Valida());
			// Each Parametro.Valida returns an empty string when valid, so a non-empty builder
			// means at least one failure, and all messages go into one exception.
			if (sb.Length > 0) throw new Exception(sb.ToString());
		}

		/// <summary>
		/// Returns supplier ids above zero without duplicates, in the order IR, PIS, COFINS, CSLL,
		/// ISS, INSS; e.g. IR=5, PIS=5, ISS=8 and the rest 0 gives [5, 8].
		/// </summary>
		public List<int> IdsFornecedores()
		{
			var idsFornecedores = new List<int>();
			
			if (ParametroIR.IdFornecedor > 0 && !idsFornecedores.Contains(ParametroIR.IdFornecedor)) idsFornecedores.Add(ParametroIR.IdFornecedor);
			if (ParametroPIS.IdFornecedor > 0 && !idsFornecedores.Contains(ParametroPIS.IdFornecedor)) idsFornecedores.Add(ParametroPIS.IdFornecedor);
			if (ParametroCOFINS.IdFornecedor > 0 && !idsFornecedores.Contains(ParametroCOFINS.IdFornecedor)) idsFornecedores.Add(ParametroCOFINS.IdFornecedor);
			if (ParametroCSLL.IdFornecedor > 0 && !idsFornecedores.Contains(ParametroCSLL.IdFornecedor)) idsFornecedores.Add(ParametroCSLL.IdFornecedor);
			if (ParametroISS.IdFornecedor > 0 && !idsFornecedores.Contains(ParametroISS.IdFornecedor)) idsFornecedores.Add(ParametroISS.IdFornecedor);
			if (ParametroINSS.IdFornecedor > 0 && !idsFornecedores.Contains(ParametroINSS.IdFornecedor)) idsFornecedores.Add(ParametroINSS.IdFornecedor);
			
			return idsFornecedores;
		}

		public class Parametro : INotifyPropertyChanged
		{
			public event PropertyChangedEventHandler PropertyChanged;

			public string NomeDoTributo { get; set; }
			public int IdConta { get; set; }
			public int CodigoReduzidoDaConta { get; set; }
			public string DescricaoDaConta { get; set; }
			public bool ExigeUnidadeDeNegocios { get; set; }
			public bool ExigeCentroDeCustos { get; set; }
			public int IdFornecedor { get; set; }
			public string NomeDoFornecedor { get; set; }

			public int DiaDeVencimento { get; set; }

			public string Valida()
			{
				var sb = new StringBuilder();
				// Days 0 to 31 pass this range check; 32 or -1 yields the invalid-day message.
				if (DiaDeVencimento < 0 || DiaDeVencimento > 31) sb.AppendLine("Dia de vencimento de " + NomeDoTributo + " inválido!");
				// A tax with a supplier must have a due day: IdFornecedor 3 with day 0 yields the
				// not-informed message, while IdFornecedor 0 with day 0 yields nothing.
				if (IdFornecedor > 0 && DiaDeVencimento == 0) sb.AppendLine("Vencimento de " + NomeDoTributo + " não informado!");
				return sb.ToString();
			}
		}
	}
}
