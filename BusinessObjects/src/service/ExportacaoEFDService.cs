/*
 * Builds every line of the file in memory and returns them in the given DTO, together with the
 * registration's company and the time of the run; nothing is written to disk here. Exporta first
 * reads the registration, company, address, municipality, accountant and the period's documents.
 * It then writes the records block by block, and the closing counts are taken from the lines
 * already in the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DataAccess.Reader;
using DataAccess.Context;
using DataTransfer.DTO;
using Infra.TypeExtension;

namespace BusinessObjects.service
{
    /// <summary>
    /// Writes the digital tax bookkeeping (EFD ICMS/IPI) file of a state registration for a period:
    /// block 0 (opening, the registration's data, its accountant and the participants), block C
    /// (one C100 per invoice issued or received in the period), the other blocks opened without
    /// data, and block 9 (the count of each record type and of the file's lines). Fields are
    /// separated by pipes, dates as ddMMyyyy, values with a decimal comma. The tax assessment
    /// (block E) and the invoices' items are not written.
    /// </summary>
    public class ExportacaoEFDService
    {
        /// <summary>
        /// Exporta appends here, and the block and file totals count the list's whole content, so
        /// one instance serves one export.
        /// </summary>
        private readonly Repositorio repositorio = new Repositorio();
        private readonly List<string> linhas = new List<string>();

        public ExportacaoEFDDTO Exporta(ExportacaoEFDDTO exportacao)
        {
            var inscricao = repositorio.InscricoesEstaduais.Consulta(exportacao.IdInscricaoEstadual);
            // A missing registration stops the export. A missing address leaves the address and
            // municipality fields empty.
            if (inscricao == null) throw new Exception("Inscrição estadual não encontrada!");
            var empresa = repositorio.Empresas.ConsultaEmpresa(inscricao.IdEmpresa);
            var endereco = inscricao.IdEndereco.HasValue ? repositorio.EnderecosDeEmpresas.ConsultaEndereco(inscricao.IdEndereco.Value) : null;
            var municipio = endereco == null ? null : repositorio.Municipios.ConsultaMunicipio(endereco.IdMunicipio);
            var documentos = new ExportacaoEFDReader().ListaDocumentos(inscricao.Id, exportacao.DataInicial, exportacao.DataFinal);
            // Only digits are kept. Fourteen digits fill the CNPJ field of 0000 and eleven fill
            // the CPF field; any other length leaves both empty.
            var cnpjCpf = empresa.CnpjCpf.RemoveNonNumericChars() ?? "";

            // A null purpose code becomes "0" and a null activity indicator becomes 1.
            escreve("0000", "017", exportacao.CodigoFinalidade ?? "0", data(exportacao.DataInicial), data(exportacao.DataFinal), empresa.RazaoSocial,
                cnpjCpf.Length == 14 ? cnpjCpf : "", cnpjCpf.Length == 11 ? cnpjCpf : "", municipio?.Estado?.Sigla, inscricao.Numero.RemoveNonNumericChars(),
                municipio?.CodigoIBGE, "", "", inscricao.PerfilEFD, (inscricao.IndicadorAtividadeSped ?? 1).ToString());
            escreve("0001", "0");
            escreve("0005", empresa.Nome, endereco?.Cep.RemoveNonNumericChars(), endereco?.Logradouro, endereco?.Numero, endereco?.Complemento, endereco?.Bairro,
                empresa.Telefone.RemoveNonNumericChars(), "", empresa.Email);
            if (inscricao.IdContabilista.HasValue)
            {
                var contabilista = repositorio.Contabilistas.ConsultaContabilista(inscricao.IdContabilista.Value);
                var municipioDoContabilista = repositorio.Municipios.ConsultaMunicipio(contabilista.IdMunicipio);
                escreve("0100", contabilista.Nome, contabilista.Cpf.RemoveNonNumericChars(), contabilista.Crc, contabilista.Cnpj.RemoveNonNumericChars(), contabilista.Cep.RemoveNonNumericChars(),
                    contabilista.Logradouro, contabilista.NumeroDoImovel, contabilista.ComplementoDoEndereco, contabilista.Bairro, contabilista.Telefone.RemoveNonNumericChars(),
                    contabilista.Fax.RemoveNonNumericChars(), contabilista.Email, municipioDoContabilista?.CodigoIBGE);
            }
            // One 0150 per distinct participant id, taken from its first document, in id order.
            // The same id is the participant code written in C100.
            foreach (var participante in documentos.GroupBy(d => d.IdParticipante).Select(g => g.First()).OrderBy(d => d.IdParticipante))
                escreve("0150", participante.IdParticipante.ToString(), participante.NomeDoParticipante, "01058", participante.CnpjDoParticipante.RemoveNonNumericChars(),
                    participante.CpfDoParticipante.RemoveNonNumericChars(), participante.InscricaoEstadualDoParticipante.RemoveNonNumericChars(), participante.CodigoIbgeDoParticipante, "", "", "", "", "");
            // Every line so far belongs to block 0, so the count plus one for this line is the
            // block's total.
            escreve("0990", (linhas.Count + 1).ToString());

            // "0" opens block C with data, "1" without.
            escreve("C001", documentos.Any() ? "0" : "1");
            foreach (var documento in documentos)
                escreve("C100", documento.IndicadorDeOperacao.ToString(), documento.IndicadorDeEmitente.ToString(), documento.IdParticipante.ToString(), documento.Modelo, "00",
                    documento.Serie, documento.Numero, documento.ChaveDeAcesso, data(documento.DataDeEmissao), data(documento.DataDeEntradaSaida), valor(documento.ValorDoDocumento),
                    "0", valor(documento.ValorDoDesconto), "", valor(documento.ValorDasMercadorias), "9", "", "", "", "", "", "", "", "", "", "", "", "");
            // Counts the C lines plus this one: with 3 invoices, C001 + 3 C100 + C990 give 5.
            escreve("C990", (linhas.Count(l => l.StartsWith("|C")) + 1).ToString());

            foreach (var bloco in new[] { "D", "E", "G", "H", "K", "1" })
            {
                // Each empty block gets its opening with 1 and its closing with a count of 2
                // lines.
                escreve(bloco + "001", "1");
                escreve(bloco + "990", "2");
            }

            escreve("9001", "0");
            // Record types are read from characters 1 to 4 of each line. This includes 9001 but
            // not the 9900 lines written after it.
            var registros = linhas.Select(l => l.Substring(1, 4)).GroupBy(r => r).Select(g => new { Registro = g.Key, Quantidade = g.Count() }).ToList();
            foreach (var registro in registros)
                escreve("9900", registro.Registro, registro.Quantidade.ToString());
            // 9900 also counts itself, 9990 and 9999.
            escreve("9900", "9900", (registros.Count + 3).ToString());
            escreve("9900", "9990", "1");
            escreve("9900", "9999", "1");
            // Counts 9001 and all 9900 lines, plus 2 for 9990 and 9999.
            escreve("9990", (linhas.Count(l => l.StartsWith("|9")) + 2).ToString());
            // All lines so far plus this one.
            escreve("9999", (linhas.Count + 1).ToString());

            exportacao.Linhas = linhas.ToList();
            exportacao.IdEmpresa = inscricao.IdEmpresa;
            exportacao.DataDeRealizacao = DateTime.Now;
            return exportacao;
        }

        private void escreve(string registro, params string[] campos)
        {
            // A null becomes an empty field and a pipe inside a value becomes a space, so no value
            // can split the line.
            linhas.Add("|" + registro + "|" + string.Join("|", campos.Select(c => (c ?? "").Replace("|", " ").Trim())) + "|");
        }

        private static string data(DateTime data)
        {
            return data.ToString("ddMMyyyy", CultureInfo.InvariantCulture);
        }

        private static string valor(decimal valor)
        {
            // Two decimals with a comma and no thousands separator: 1234.5 gives 1234,50.
            return valor.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", ",");
        }
    }
}
