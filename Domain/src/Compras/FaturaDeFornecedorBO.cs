/*
 * Supplier invoice record with supplier id, entry date and value, each setter notifying only on a
 * real change. As an IEqualityComparer it matches invoices by Uid alone, and RecalculaValor
 * replaces Valor with a total queried from the repository by Uid.
 */
using System;
using System.Collections.Generic;

namespace Domain.Compras
{
	public class FaturaDeFornecedorBO : BasicBO, IEqualityComparer<FaturaDeFornecedorBO>
	{
		public bool Equals(FaturaDeFornecedorBO fatura1, FaturaDeFornecedorBO fatura2)
		{
			// Both arguments must be non-null; other fields are ignored, so two invoices with the
			// same Uid are equal even with different values.
			return fatura1.Uid == fatura2.Uid;
		}

		public int GetHashCode(FaturaDeFornecedorBO fatura)
		{
			return fatura.Uid.GetHashCode();
		}

		public int IdFornecedor
		{
			get
			{
				return this.idFornecedor;
			}
			set
			{
				if (this.idFornecedor == value)
				{
					return;
				}
				this.idFornecedor = value;
				this.OnPropertyChanged("IdFornecedor");
			}
		}

		public DateTime DataDeEntrada
		{
			get
			{
				return this.dataDeEntrada;
			}
			set
			{
				if (DateTime.Equals(this.dataDeEntrada, value))
				{
					return;
				}
				this.dataDeEntrada = value;
				this.OnPropertyChanged("DataDeEntrada");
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

		public void RecalculaValor()
		{
			this.Valor = this.repositorio.FaturasDeFornecedores.ConsultaValorTotalDasIntegracoesDaFatura(this.Uid);
		}

		private int idFornecedor;

		private DateTime dataDeEntrada;

		private decimal valor;
	}
}
