/*
 * Holds a driver's supplier link, active flag, CPF and name as a change-notifying object. Each
 * setter returns early when the value is unchanged, so notifications fire only on real changes,
 * and strings are compared ordinally (case-sensitive).
 */
using Constants.Enums;
using DataTransfer.DTO;
using System;

namespace Domain.Vendas
{
	public class CondutorBO : BasicBO
	{
		private int? idFornecedor;
		private bool isAtivo;
		private string cpf;
		private string nome;

		public int? IdFornecedor { get => idFornecedor; set { if ( idFornecedor == value ) return; idFornecedor = value; OnPropertyChanged( JsonLabels.IdFornecedor ); } }
		public bool IsAtivo { get => isAtivo; set { if ( isAtivo == value ) return; isAtivo = value; OnPropertyChanged( JsonLabels.IsAtivo ); } }
		public string Cpf { get => cpf; set { if ( string.Equals( cpf, value, StringComparison.Ordinal ) ) return; cpf = value; OnPropertyChanged( JsonLabels.Cpf ); } }
		public string Nome { get => nome; set { if ( string.Equals( nome, value, StringComparison.Ordinal ) ) return; nome = value; OnPropertyChanged( JsonLabels.Nome ); } }

		/// <summary>
		/// Copies every DTO field through the setters, so only differing values raise
		/// notifications; a null DTO throws.
		/// </summary>
		public void Atualiza( CondutorDTO condutorDTO )
		{
			IdFornecedor = condutorDTO.IdFornecedor;
			IsAtivo = condutorDTO.IsAtivo;
			Cpf = condutorDTO.Cpf;
			Nome = condutorDTO.Nome;
			TimeStamp = condutorDTO.TimeStamp;
		}
	}
}
