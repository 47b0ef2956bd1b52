/*
 * Fills a debit-note template, written in RTF, for an invoice of reimbursable expenses. CriaTexto
 * computes the amount due and loads the company, the client and an optional debit note through the
 * repository. It then replaces each bracketed placeholder in the template. The expense table is
 * built by appending a row template and filling its placeholders at once, row by row.
 */
using System;
using System.Linq;
using DataTransfer.DTO;
using Infra.Service;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;

namespace Domain.Servicos
{
    public class TextoDeNotaDeDebitoBuilder
    {
		/// <summary>
		/// Each read returns a fresh RTF table row with three bordered cells ending at 1100, 7770
		/// and 8950 twips, holding the [Data], [Descricao] and [Valor] placeholders.
		/// </summary>
		private string LinhaDoQuadroDeDespesas
		{
			get
			{
				var linha = string.Empty;

				linha += @"{\trowd \fs16\trbrdrt\brdrs\brdrw10 \trbrdrl\brdrs\brdrw10 \trbrdrb\brdrs\brdrw10 \trbrdrr\brdrs\brdrw10 ";
				linha += @"\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs\qc\cellx1100 ";
				linha += @"\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs\sl1\ql\cellx7770 ";
				linha += @"\clbrdrt\brdrw15\brdrs\clbrdrl\brdrw15\brdrs\clbrdrb\brdrw15\brdrs\clbrdrr\brdrw15\brdrs\cellx8950\intbl";
				linha += "{[Data]\\qc\\li100\\ri100\\sb100\\sa30\\intbl\\cell}";
				linha += "{[Descricao]\\li100\\ri100\\sb100\\sa30\\intbl\\cell}";
				linha += "{[Valor]\\qr\\li100\\ri100\\sb100\\sa30\\intbl\\cell}";
				linha += @"\row}";

				return linha;
			}
		}

		public string CriaTexto(interfaces.IRepositorio repositorio, int idEmpresa, int idCliente, DataTransfer.DTO.DespesasAReembolsarPorFaturaDTO.Fatura fatura, string modelo)
		{
			// With expenses of 500, a first-entry balance of 200 and advances of 100, the invoice
			// balance is 300 and 200 is due; a balance above 500 gives 0. First() throws if the
			// invoice has no entries.
			var valorDasDespesas = fatura.Lancamentos.Where(l => l.IsDespesa).Sum(l => l.ValorDebito);
			var valorDeSaldoDeFatura = fatura.Lancamentos.First().ValorSaldo + fatura.ValorDosAdiantamentos;
			var saldoAPagar = valorDeSaldoDeFatura > valorDasDespesas ? 0 : (valorDasDespesas - valorDeSaldoDeFatura);

			var periodoDeReferencia = new BasicPeriodoDTO(fatura.MenorData, fatura.MaiorData);

			var empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);
			if (empresa == null)
				throw new Exception("Empresa não encontrada!");

			empresa.Repositorio = empresa.Repositorio ?? repositorio;

			var cliente = repositorio.ClientesFornecedores.Consulta(idCliente);
			if (cliente == null)
				throw new Exception("Cliente não encontrado!");

			// The debit-note id comes from the first entry that has one; if no entry has one, no
			// note is loaded.
			var idNotaDeDebito = fatura.Lancamentos.Where(l => l.IdNotaDeDebito.HasValue).Select(l => l.IdNotaDeDebito).FirstOrDefault();
			var notaDeDebito = !idNotaDeDebito.HasValue ? null : repositorio.NotasDeDebito.ConsultaNota(idNotaDeDebito.Value);

			cliente.Repositorio = cliente.Repositorio ?? repositorio;

			var texto = modelo;

			// When there is no note, passing null to Replace removes the placeholder, and the same
			// holds for [Nome do Contato].
			texto = texto.Replace("[Numero da Nota]", notaDeDebito != null ? notaDeDebito.Id.ToString() : null);
			texto = texto.Replace("[Data]", fatura.MaiorData.ToString("dd/MM/yyyy"));
			texto = texto.Replace("[Periodo de Referencia]", periodoDeReferencia.Descricao.ToLower());
			texto = texto.Replace("[Nome do Emitente]", empresa.RazaoSocial);
			texto = texto.Replace("[Nome do Cliente]", cliente.Nome);
			texto = texto.Replace("[Municipio do Cliente]", cliente.Municipio.Nome);
			texto = texto.Replace("[Estado do Cliente]", cliente.Municipio.Estado.Sigla);
			texto = texto.Replace("[Nome do Contato]", notaDeDebito?.NomeDoContato);
			texto = texto.Replace("[Valor]", saldoAPagar.ToString("#,##0.00"));
			texto = texto.Replace("[Valor por Extenso]", new ConversorParaExtenso().Converte(saldoAPagar));
			// The invoice balance goes into the table's saldoDosAdiantamentos parameter.
			texto = texto.Replace("[Quadro de Despesas]", montaQuadroDeDespesas(fatura, valorDeSaldoDeFatura, saldoAPagar));
			
			return texto;
		}

		/// <summary>
		/// Starts with a header row, adds one row per expense, then a bold TOTAL row. Each Replace
		/// runs over the whole accumulated string; this works because the rows above have already
		/// lost their placeholders, so only the row just appended is filled.
		/// </summary>
		private string montaQuadroDeDespesas(DataTransfer.DTO.DespesasAReembolsarPorFaturaDTO.Fatura fatura, decimal saldoDosAdiantamentos, decimal saldoAPagar)
		{
			var linhas = LinhaDoQuadroDeDespesas;

			linhas = linhas.Replace("[Data]", "Data");
			linhas = linhas.Replace("[Descricao]", "Descrição");
			linhas = linhas.Replace("[Valor]", "Valor");

			var lancamentosDespesas = fatura.Lancamentos.Where(l => l.IsDespesa);
			var listaDeLancamentosDespesas = lancamentosDespesas.ToList();

			foreach (var lancamentoDespesa in listaDeLancamentosDespesas)
			{
				linhas += LinhaDoQuadroDeDespesas;

				linhas = linhas.Replace("[Data]"     , lancamentoDespesa.DataDoDocumento.ToString("dd/MM/yyyy"));
				linhas = linhas.Replace("[Descricao]", lancamentoDespesa.Descricao);
				// Two trailing spaces keep the right-aligned amount clear of the cell border.
				linhas = linhas.Replace("[Valor]"    , lancamentoDespesa.ValorDebito.ToString("#,##0.00") + new string(' ', 2));
			}

			linhas += LinhaDoQuadroDeDespesas;

			linhas = linhas.Replace("[Data]"     , string.Empty);
			linhas = linhas.Replace("[Descricao]", string.Format(@"\b TOTAL\b0"));
			// \b and \b0 switch RTF bold on and off around the sum of all expense debits.
			linhas = linhas.Replace("[Valor]"    , string.Format(@"\b {0:#,##0.00}\b0", listaDeLancamentosDespesas.Sum(d => d.ValorDebito)));

			// The advances and balance-due rows are added only for a positive balance; in the
			// 300/500 example they show 300 and 200.
			if (saldoDosAdiantamentos > 0)
			{
				linhas += LinhaDoQuadroDeDespesas;

				linhas = linhas.Replace("[Data]", string.Empty);
				linhas = linhas.Replace("[Descricao]", string.Format(@"\b ADIANTAMENTOS RECEBIDOS\b0"));
				linhas = linhas.Replace("[Valor]",string.Format(@"\b {0:#,##0.00}\b0", saldoDosAdiantamentos));

				linhas += LinhaDoQuadroDeDespesas;

				linhas = linhas.Replace("[Data]", string.Empty);
				linhas = linhas.Replace("[Descricao]", string.Format(@"\b SALDO A PAGAR\b0"));
				linhas = linhas.Replace("[Valor]", string.Format(@"\b {0:#,##0.00}\b0", saldoAPagar));
			}

			return linhas;
		}
    }
}
