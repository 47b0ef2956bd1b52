namespace DataTransfer.DTO
{
	/// <summary>Classe de transferência da movimentação contábil que ocorreu em uma determinada conta em um determinado mês. </summary>
	public class MovimentoContabilPorContaEMesDTO
	{
		/// <summary>Chave primária da conta onde ocorreu o movimento contábil. </summary>
		public int IdConta { get; set; }
		/// <summary>Número do mês em que ocorreu o movimento. 1 = jan, 2 = fev, etc...</summary>
		public int Mes { get; set; }
		/// <summary>Valor a ser exibido na view. O valor negativo é um débito e o valor positivo é um crédito de contabilidade. </summary>
		public decimal Valor { get; set; }

		/// <summary>Propriedade usada para agrupar, calcular e exibir os totais. Assim é possível juntar no mesmo agrupamento linhas da view com valores de débito e crédito de várias origens distintas. </summary>
		public string Hash
		{
			get
			{
				// The account id is padded to six digits and the month to two. For example,
				// IdConta 42 and Mes 3 give "00004203". Ids above 999999 or negative values change
				// the length, and the key can then collide with another account and month.
				var temp = this.IdConta.ToString("000000");
				var temp2 = this.Mes.ToString("00");
				var resultado = temp + temp2;
				return resultado;
			}
		}
	}
}
