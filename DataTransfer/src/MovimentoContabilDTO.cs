namespace DataTransfer.DTO
{
	/// <summary>Classe de transferência da movimentação contábil total para uma determinada conta, independente do mês. </summary>
	public class MovimentoContabilDTO
	{
		/// <summary>Chave primária da conta onde ocorreu o movimento contábil. </summary>
		public int IdConta { get; set; }
		/// <summary>Código reduzido da conta onde ocorreu o movimento contábil. </summary>
		public int CodigoReduzidoDaConta { get; set; }
		/// <summary>Nome da conta onde ocorreu o movimento contábil. </summary>
		public string NomeDaConta { get; set; }
		/// <summary>Valor de débito a ser apresentado na view. </summary>
		public decimal ValorDebito { get; set; }
		/// <summary>Valor de crédito a ser apresentado na view. </summary>
		public decimal ValorCredito { get; set; }
		/// <summary>Ano em que ocorreu o movimento. </summary>
		public int AnoDeBalanco { get; set; }
	}
}
