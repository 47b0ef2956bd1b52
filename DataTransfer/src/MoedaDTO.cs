using PropertyChanged;
using System;
using System.Text;

namespace DataTransfer.DTO
{
	/// <summary>Classe de transferência de dados sobre as moedas do mercado que são acompanhadas pelo usuário. </summary>
	[AddINotifyPropertyChangedInterface]
	public class MoedaDTO
	{
		/// <summary>Identificador. </summary>
		public int Id { get; set; }
		/// <summary>Controle de repetição. </summary>
		public byte[] TimeStamp { get; set; }
		/// <summary>Nome da moeda. </summary>
		public string Nome { get; set; }
		/// <summary>Sufixo da moeda. </summary>
		public string Simbolo { get; set; }
		/// <summary>Data em que esta moeda foi cotada pela primeira vez. </summary>
		public DateTime? DataDaPrimeiraCotacao { get; set; }
		/// <summary>Data em que esta moeda foi cotada pela última vez. Null se não houver dados disponíveis. </summary>
		public DateTime? DataDaUltimaCotacao { get; set; }
		/// <summary>Última cotação de compra da moeda. Null se não houver dados disponíveis. </summary>
		public decimal? ValorDaUltimaCotacaoCompra { get; set; }
		/// <summary>Última cotação de venda da moeda. Null se não houver dados disponíveis. </summary>
		public decimal? ValorDaUltimaCotacaoVenda { get; set; }


		/// <summary>
		/// Throws a single Exception whose message lists every missing field, one per line, so the
		/// caller sees all problems at once instead of only the first.
		/// </summary>
		public void Valida()
		{
			var msg = new StringBuilder();

			// A name made only of whitespace counts as missing, the same as null or empty.
			if (Nome == null || Nome.Trim().Length == 0)
				msg.AppendLine("Nome não informado!");

			if (Simbolo == null || Simbolo.Trim().Length == 0)
				msg.AppendLine("Símbolo não informado!");

			if (msg.Length > 0)
				throw new Exception(msg.ToString());
		}


		/// <summary>
		/// Returns a new instance filled by Copy, so it carries the same gaps as Copy.
		/// </summary>
		public MoedaDTO Clone()
		{
			var destino = new MoedaDTO();
			MoedaDTO.Copy(this, destino);
			return destino;
		}

		/// <summary>
		/// TimeStamp is not copied, so a clone always has a null TimeStamp. Both arguments must be
		/// non-null, or a NullReferenceException is thrown.
		/// </summary>
		public static void Copy(MoedaDTO origem, MoedaDTO destino)
		{
			destino.DataDaPrimeiraCotacao = origem.DataDaPrimeiraCotacao;
			destino.DataDaUltimaCotacao = origem.DataDaUltimaCotacao;
			destino.Id = origem.Id;
			destino.Nome = origem.Nome;
			destino.Simbolo = origem.Simbolo;
			destino.ValorDaUltimaCotacaoCompra = origem.ValorDaUltimaCotacaoCompra;
			destino.ValorDaUltimaCotacaoVenda = origem.ValorDaUltimaCotacaoVenda;
		}
	}
}
