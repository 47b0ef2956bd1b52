/*
 * Holds the fields of a received document summary (keys, issuer identifiers, dates, value and
 * status codes), each setter notifying only on an ordinal change. Two merge methods copy a
 * ResumoNFeDTO into the object: Atualiza keeps current values where the DTO field is null, zero or
 * DateTime.MinValue, while Atualiza1 overwrites by schema type and touches only manifestation,
 * status and operation fields for event schemas. RegistraManifestacao is the range-checked way to
 * set CodigoManifestacao, allowing 0 to 4.
 */
using System;

namespace Domain.Compras
{
	public class ResumoNFeBO : BasicBO
	{
		public string Nsu
		{
			get
			{
				return this.nsu;
			}
			set
			{
				// Ordinal comparison means a change of letter case alone counts as a change and
				// raises a notification.
				if (string.Equals(this.nsu, value, StringComparison.Ordinal))
				{
					return;
				}
				this.nsu = value;
				this.OnPropertyChanged("Nsu");
			}
		}

		public string ChaveDeAcesso
		{
			get
			{
				return this.chaveDeAcesso;
			}
			set
			{
				if (string.Equals(this.chaveDeAcesso, value, StringComparison.Ordinal))
				{
					return;
				}
				this.chaveDeAcesso = value;
				this.OnPropertyChanged("ChaveDeAcesso");
			}
		}

		public string Cnpj
		{
			get
			{
				return this.cnpj;
			}
			set
			{
				if (string.Equals(this.cnpj, value, StringComparison.Ordinal))
				{
					return;
				}
				this.cnpj = value;
				this.OnPropertyChanged("Cnpj");
			}
		}

		public string Cpf
		{
			get
			{
				return this.cpf;
			}
			set
			{
				if (string.Equals(this.cpf, value, StringComparison.Ordinal))
				{
					return;
				}
				this.cpf = value;
				this.OnPropertyChanged("Cpf");
			}
		}

		public string RazaoSocial
		{
			get
			{
				return this.razaoSocial;
			}
			set
			{
				if (string.Equals(this.razaoSocial, value, StringComparison.Ordinal))
				{
					return;
				}
				this.razaoSocial = value;
				this.OnPropertyChanged("RazaoSocial");
			}
		}

		public string InscricaoEstadual
		{
			get
			{
				return this.inscricaoEstadual;
			}
			set
			{
				if (string.Equals(this.inscricaoEstadual, value, StringComparison.Ordinal))
				{
					return;
				}
				this.inscricaoEstadual = value;
				this.OnPropertyChanged("InscricaoEstadual");
			}
		}

		public DateTime DataDeEmissao
		{
			get
			{
				return this.dataDeEmissao;
			}
			set
			{
				if (DateTime.Equals(this.dataDeEmissao, value))
				{
					return;
				}
				this.dataDeEmissao = value;
				this.OnPropertyChanged("DataDeEmissao");
			}
		}

		public int TipoDeOperacao
		{
			get
			{
				return this.tipoDeOperacao;
			}
			set
			{
				if (this.tipoDeOperacao == value)
				{
					return;
				}
				this.tipoDeOperacao = value;
				this.OnPropertyChanged("TipoDeOperacao");
			}
		}

		public decimal Valor
		{
			get
			{
				return this.valor;
			}
			set
			{
				if (decimal.Equals(this.valor, value))
				{
					return;
				}
				this.valor = value;
				this.OnPropertyChanged("Valor");
			}
		}

		public string DigestValue
		{
			get
			{
				return this.digestValue;
			}
			set
			{
				if (string.Equals(this.digestValue, value, StringComparison.Ordinal))
				{
					return;
				}
				this.digestValue = value;
				this.OnPropertyChanged("DigestValue");
			}
		}

		public DateTime DataDoRecebimento
		{
			get
			{
				return this.dataDoRecebimento;
			}
			set
			{
				if (DateTime.Equals(this.dataDoRecebimento, value))
				{
					return;
				}
				this.dataDoRecebimento = value;
				this.OnPropertyChanged("DataDoRecebimento");
			}
		}

		public string NumeroDoProtocolo
		{
			get
			{
				return this.numeroDoProtocolo;
			}
			set
			{
				if (string.Equals(this.numeroDoProtocolo, value, StringComparison.Ordinal))
				{
					return;
				}
				this.numeroDoProtocolo = value;
				this.OnPropertyChanged("NumeroDoProtocolo");
			}
		}

		public int SituacaoNFe
		{
			get
			{
				return this.situacaoNFe;
			}
			set
			{
				if (this.situacaoNFe == value)
				{
					return;
				}
				this.situacaoNFe = value;
				this.OnPropertyChanged("SituacaoNFe");
			}
		}

		public int CodigoManifestacao
		{
			get
			{
				return this.codigoManifestacao;
			}
			set
			{
				if (this.codigoManifestacao == value)
				{
					return;
				}
				this.codigoManifestacao = value;
				this.OnPropertyChanged("CodigoManifestacao");
			}
		}

		public string CnpjCpfDestinatario
		{
			get
			{
				return this.cnpjCpfDestinatario;
			}
			set
			{
				if (string.Equals(this.cnpjCpfDestinatario, value, StringComparison.Ordinal))
				{
					return;
				}
				this.cnpjCpfDestinatario = value;
				this.OnPropertyChanged("CnpjCpfDestinatario");
			}
		}

		public void Atualiza(DataTransfer.DTO.ResumoNFeDTO resumoDTO)
		{
			// ChaveDeAcesso, CnpjCpfDestinatario, Nsu and DataDoRecebimento are copied
			// unconditionally, so a null or default in the DTO overwrites the current value.
			this.ChaveDeAcesso = resumoDTO.ChaveDeAcesso;
			this.CnpjCpfDestinatario = resumoDTO.CnpjCpfDestinatario;
			// A null in the DTO keeps the current string; an empty string is still copied because
			// ?? only tests for null.
			this.Cnpj = (resumoDTO.Cnpj ?? this.Cnpj);
			this.Cpf = (resumoDTO.Cpf ?? this.Cpf);
			// Integer codes treat values above 0 as supplied: with current 2 and DTO 0 the code
			// stays 2, so Atualiza can never reset a code to 0.
			this.CodigoManifestacao = ((resumoDTO.CodigoManifestacao > 0) ? resumoDTO.CodigoManifestacao : this.CodigoManifestacao);
			// DateTime.MinValue, the default of an unset DateTime, counts as no date supplied.
			this.DataDeEmissao = ((resumoDTO.DataDeEmissao > DateTime.MinValue) ? resumoDTO.DataDeEmissao : this.DataDeEmissao);
			this.DataDoRecebimento = resumoDTO.DataDoRecebimento;
			this.DigestValue = (resumoDTO.DigestValue ?? this.DigestValue);
			this.InscricaoEstadual = (resumoDTO.InscricaoEstadual ?? this.InscricaoEstadual);
			this.Nsu = resumoDTO.Nsu;
			this.NumeroDoProtocolo = (resumoDTO.NumeroDoProtocolo ?? this.NumeroDoProtocolo);
			// Operands are reversed here: an existing RazaoSocial wins, and the DTO only fills it
			// while the current one is null.
			this.RazaoSocial = (this.RazaoSocial ?? resumoDTO.RazaoSocial);
			this.SituacaoNFe = ((resumoDTO.SituacaoNFe > 0) ? resumoDTO.SituacaoNFe : this.SituacaoNFe);
			// TimeStamp is always taken from the DTO, with no check.
			this.TimeStamp = resumoDTO.TimeStamp;
			this.TipoDeOperacao = ((resumoDTO.TipoDeOperacao > 0) ? resumoDTO.TipoDeOperacao : this.TipoDeOperacao);
			// A DTO Valor of zero or below keeps the current value.
			this.Valor = ((resumoDTO.Valor > decimal.Zero) ? resumoDTO.Valor : this.Valor);
		}

		public void Atualiza1(DataTransfer.DTO.ResumoNFeDTO resumoDTO)
		{
			// TipoDeSchema matching is case-sensitive; any other value, including null, matches no
			// case and leaves the object unchanged.
			switch (resumoDTO.TipoDeSchema)
			{
			case "resNFe":
			case "procNFe":
				// Document schemas copy every field directly, so nulls and zeros overwrite; only
				// DigestValue keeps the current value when the DTO has null, and
				// CodigoManifestacao is not touched.
				this.ChaveDeAcesso = resumoDTO.ChaveDeAcesso;
				this.CnpjCpfDestinatario = resumoDTO.CnpjCpfDestinatario;
				this.Cnpj = resumoDTO.Cnpj;
				this.Cpf = resumoDTO.Cpf;
				this.DataDeEmissao = resumoDTO.DataDeEmissao;
				this.DataDoRecebimento = resumoDTO.DataDoRecebimento;
				this.DigestValue = (resumoDTO.DigestValue ?? this.DigestValue);
				this.InscricaoEstadual = resumoDTO.InscricaoEstadual;
				this.Nsu = resumoDTO.Nsu;
				this.NumeroDoProtocolo = resumoDTO.NumeroDoProtocolo;
				this.RazaoSocial = resumoDTO.RazaoSocial;
				this.SituacaoNFe = resumoDTO.SituacaoNFe;
				this.TipoDeOperacao = resumoDTO.TipoDeOperacao;
				this.Valor = resumoDTO.Valor;
				break;
			case "procEventoNFe":
			case "resEvento":
				this.CodigoManifestacao = resumoDTO.CodigoManifestacao;
				// Event schemas change SituacaoNFe only to the cancelled code; any other status in
				// the DTO leaves the current one.
				this.SituacaoNFe = ((resumoDTO.SituacaoNFe == Constants.VO.SituacaoNFeVO.Cancelada.Codigo) ? resumoDTO.SituacaoNFe : this.SituacaoNFe);
				// For events TipoDeOperacao is overwritten even by 0.
				this.TipoDeOperacao = resumoDTO.TipoDeOperacao;
				break;
			}
		}

		public void RegistraManifestacao(int codigoManifestacao)
		{
			// The accepted range is 0 to 4 inclusive; for example 5 or -1 throws before anything
			// is set, and an unchanged code raises no notification through the setter.
			if (codigoManifestacao < 0 || codigoManifestacao > 4)
			{
				throw new Exception(string.Format("Código de manifestação {0} inexistente!", codigoManifestacao));
			}
			this.CodigoManifestacao = codigoManifestacao;
		}

		private string nsu;

		private string chaveDeAcesso;

		private string cnpj;

		private string cpf;

		private string razaoSocial;

		private string inscricaoEstadual;

		private DateTime dataDeEmissao;

		private int tipoDeOperacao;

		private decimal valor;

		private string digestValue;

		private DateTime dataDoRecebimento;

		private string numeroDoProtocolo;

		private int situacaoNFe;

		private int codigoManifestacao;

		private string cnpjCpfDestinatario;
	}
}
