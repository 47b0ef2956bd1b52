/*
 * Builds receipt texts by filling bracketed tags in a document template. The template comes from a
 * financial movement, a payable or a receivable. Each CriaRecibo overload first checks that the
 * data its tags need is present, throwing a plain Exception with a Portuguese message if not. It
 * then copies date, origin, id and value into the receipt and runs a chain of string Replace calls
 * over the template text. Private helpers format the CPF/CNPJ label and the address. They also
 * build an RTF table of paid titles, one row per payment, for the movement overloads that take
 * origins.
 */
namespace Domain.Financeiro {
    using DataTransfer.DTO;
    using Domain.Administracao;
    using Infra.Service;
    using Infra.TypeExtension;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Stateless: it holds no fields, so one instance can serve any number of calls, and each call
    /// starts a fresh receipt from the template.
    /// </summary>
    public class ReciboFactory
    {
        /// <summary>
        /// Receipt for a movement. When IsEntrada, the company is the emitter and the counterpart
        /// (NomeFavorecido/clifor) is the payer. When IsSaida, the roles swap. clifor may be null
        /// only if the template has no CNPJ/CPF or address tag for the counterpart's side.
        /// </summary>
        public DataTransfer.DTO.ReciboDTO CriaRecibo(MovimentacaoFinanceiraBO movimentacao, DataTransfer.DTO.ModeloDeDocumentoDTO modelo, ClienteFornecedorBO clifor)
        {
            DataTransfer.DTO.ReciboDTO recibo = new DataTransfer.DTO.ReciboDTO();

            // All checks run before any text is built, so bad input fails without a partly filled
            // receipt. Each check pairs a movement direction with the tag that would read company
            // or counterpart data for that side.
            if (movimentacao.IsEntrada && modelo.Texto.Contains("[Endereco do Emitente]") && movimentacao.ContaCorrente.Empresa.EnderecoDaSede == null)
                throw new Exception("Endereço da sede da empresa emitente não consta no cadastro!");

            if (movimentacao.IsSaida && modelo.Texto.Contains("[Endereco do Pagador]") && movimentacao.ContaCorrente.Empresa.EnderecoDaSede == null)
                throw new Exception("Endereço da sede da empresa pagadora não consta no cadastro!");

            // The counterpart's name comes from NomeFavorecido, so it works without clifor. Its
            // CNPJ/CPF and address need clifor, because the helpers dereference it.
            if (movimentacao.IsSaida && modelo.Texto.Contains("[CNPJ/CPF do Emitente]") && clifor == null)
                throw new Exception("O modelo selecionado contém CNPJ/CPF. Deve ser utilizado apenas com clientes/fornecedores cadastrados!");

            if (movimentacao.IsSaida && modelo.Texto.Contains("[Endereco do Emitente]") && clifor == null)
                throw new Exception("O modelo selecionado contém endereço. Deve ser utilizado apenas com clientes/fornecedores cadastrados!");


            if (movimentacao.IsEntrada && modelo.Texto.Contains("[CNPJ/CPF do Pagador]") && clifor == null)
                throw new Exception("O modelo selecionado contém CNPJ/CPF. Deve ser utilizado apenas com clientes/fornecedores cadastrados!");

            if (movimentacao.IsEntrada && modelo.Texto.Contains("[Endereco do Pagador]") && clifor == null)
                throw new Exception("O modelo selecionado contém endereço. Deve ser utilizado apenas com clientes/fornecedores cadastrados!");



            recibo.DataDeEmissao = movimentacao.Data;
            recibo.IdOrigem = movimentacao.Id;
            recibo.Origem = "Movimentação Financeira";
            recibo.Valor = movimentacao.Valor;

            // Replace swaps every occurrence, so a tag repeated in the template is filled
            // everywhere. A tag with no handler below is left as literal text.
            recibo.Texto = modelo.Texto;

            // The '/' in a .NET custom date format is the culture's date separator. It prints as
            // '/' only under cultures that use it.
            recibo.Texto = recibo.Texto.Replace("[Data]", recibo.DataDeEmissao.ToString("dd/MM/yyyy"));
            // String.Replace with a null new value removes the tag, so a null Descricao leaves an
            // empty gap rather than throwing.
            recibo.Texto = recibo.Texto.Replace("[Descricao]", movimentacao.Descricao);

            recibo.Texto = recibo.Texto.Replace("[Nome do Emitente]", movimentacao.IsEntrada ? movimentacao.ContaCorrente.Empresa.RazaoSocial : movimentacao.NomeFavorecido);
            // The Contains guard matters because Replace's argument is evaluated before the call.
            // Without it, a null clifor or null EnderecoDaSede would throw even for templates that
            // lack the tag.
            if (recibo.Texto.Contains("[CNPJ/CPF do Emitente]")) recibo.Texto = recibo.Texto.Replace("[CNPJ/CPF do Emitente]", movimentacao.IsEntrada ? movimentacao.ContaCorrente.Empresa.CnpjCpfComRotulo : montaCnpjCpfComRotulo(clifor));
            // The emitter address uses EnderecoComMunicipioEstadoECep, while the payer address at
            // 55 uses EnderecoComMunicipioEEstado.
            if(recibo.Texto.Contains("[Endereco do Emitente]")) recibo.Texto = recibo.Texto.Replace("[Endereco do Emitente]", movimentacao.IsEntrada ? movimentacao.ContaCorrente.Empresa.EnderecoDaSede.EnderecoComMunicipioEstadoECep : montaEndereco(clifor));


            recibo.Texto = recibo.Texto.Replace("[Nome do Pagador]", movimentacao.IsSaida ? movimentacao.ContaCorrente.Empresa.RazaoSocial : movimentacao.NomeFavorecido);
            if (recibo.Texto.Contains("[CNPJ/CPF do Pagador]")) recibo.Texto = recibo.Texto.Replace("[CNPJ/CPF do Pagador]", movimentacao.IsSaida ? movimentacao.ContaCorrente.Empresa.CnpjCpfComRotulo : montaCnpjCpfComRotulo(clifor));
            if (recibo.Texto.Contains("[Endereco do Pagador]")) recibo.Texto = recibo.Texto.Replace("[Endereco do Pagador]", movimentacao.IsSaida ? movimentacao.ContaCorrente.Empresa.EnderecoDaSede.EnderecoComMunicipioEEstado : montaEndereco(clifor));

            // "#,##0.00" uses the current culture's separators. For example, 1234.5 prints as
            // "1,234.50" under the invariant culture and "1.234,50" under pt-BR.
            recibo.Texto = recibo.Texto.Replace("[Valor]", movimentacao.Valor.ToString("#,##0.00"));
            // The spelled-out value comes from ConversorParaExtenso.Converte applied to the same
            // movement value used at 57.
            recibo.Texto = recibo.Texto.Replace("[Valor por Extenso]", new ConversorParaExtenso().Converte(movimentacao.Valor));

            recibo.Texto = recibo.Texto.Replace("[Numero do Documento]", movimentacao.NumeroDoDocumento);

            return recibo;
        }

        /// <summary>
        /// Receipt for a movement that pays supplier titles; the emitter is that supplier and the
        /// payer is the company. origens is keyed by IdContaAPagar, so each payment row lists only
        /// its own origin documents.
        /// </summary>
        public ReciboBO CriaRecibo(MovimentacaoFinanceiraBO movimentacao, Domain.Administracao.ModeloDeDocumentoBO modelo, ILookup<int, DataTransfer.DTO.OrigemDeContaAPagarDTO> origens)
        {
            // Only the company's address is checked here. The supplier's address goes through
            // montaEndereco, which needs a non-null Municipio and Estado.
            if (modelo.Texto.Contains("[Endereco do Pagador]") && movimentacao.ContaCorrente.Empresa.EnderecoDaSede == null)
                throw new Exception("Endereço da sede da empresa " + movimentacao.ContaCorrente.Empresa.Nome + " não consta no cadastro!");

            // For example, payments to suppliers 5, 5 and 7 give 2 distinct ids and throw, while 5
            // and 5 give 1. An empty payment list passes this check, but First() below then throws
            // InvalidOperationException.
            int qtdeDeFornecedoresDistintos = movimentacao.PagamentosDeTitulos.Select(p => p.IdFornecedor).Distinct().Count();
            if (qtdeDeFornecedoresDistintos > 1) throw new Exception("Não é possível gerar um recibo para múltiplos fornecedores!");

            ReciboBO recibo = new ReciboBO
            {
                DataDeEmissao = movimentacao.Data,
                IdFornecedor = movimentacao.PagamentosDeTitulos.First().IdFornecedor,
                IdOrigem = movimentacao.Id,
                Origem = "Movimentação Financeira",
                Valor = movimentacao.Valor,

                Texto = modelo.Texto
            };

            recibo.Texto = recibo.Texto.Replace("[Data]", recibo.DataDeEmissao.ToString("dd/MM/yyyy"));
            recibo.Texto = recibo.Texto.Replace("[Descricao]", "títulos abaixo descritos");

            // Because the check above allows only one supplier, the first payment's Fornecedor
            // stands for all of them.
            recibo.Texto = recibo.Texto.Replace("[Nome do Emitente]", movimentacao.PagamentosDeTitulos.First().Fornecedor.Nome);
            // Unlike 49, there is no Contains guard. The supplier CNPJ/CPF and address are
            // computed even when the template lacks these tags, so Fornecedor must be non-null.
            recibo.Texto = recibo.Texto.Replace("[CNPJ/CPF do Emitente]", montaCnpjCpfComRotulo(movimentacao.PagamentosDeTitulos.First().Fornecedor));
            recibo.Texto = recibo.Texto.Replace("[Endereco do Emitente]", montaEndereco(movimentacao.PagamentosDeTitulos.First().Fornecedor));

            recibo.Texto = recibo.Texto.Replace("[Nome do Pagador]", movimentacao.ContaCorrente.Empresa.RazaoSocial);
            recibo.Texto = recibo.Texto.Replace("[CNPJ/CPF do Pagador]", movimentacao.ContaCorrente.Empresa.CnpjCpfComRotulo);
            // As at 53 and 58, a Contains guard skips the address when the tag is absent. The null
            // address is rejected at 70 whenever the tag is present.
            if (recibo.Texto.Contains("[Endereco do Pagador]")) recibo.Texto = recibo.Texto.Replace("[Endereco do Pagador]", movimentacao.ContaCorrente.Empresa.EnderecoDaSede.EnderecoComMunicipioEstadoECep);

            recibo.Texto = recibo.Texto.Replace("[Valor]", recibo.Valor.ToString("#,##0.00"));
            recibo.Texto = recibo.Texto.Replace("[Valor por Extenso]", new ConversorParaExtenso().Converte(recibo.Valor));

            // The guard skips building the RTF table when the template has no place for it.
            if (recibo.Texto.Contains("[Detalhes dos Titulos Pagos]"))
                recibo.Texto = recibo.Texto.Replace("[Detalhes dos Titulos Pagos]", montaDetalhesDosTitulosPagos(movimentacao.PagamentosDeTitulos, origens));

            // RTF \fs sets font size in half-points, so this turns every 8.5 pt run into 10 pt. It
            // runs over the whole text, including the template's own formatting and the inserted
            // table.
            recibo.Texto = recibo.Texto.Replace(@"\fs17", @"\fs20");

            return recibo;
        }

        /// <summary>
        /// Same flow as the lookup overload, but the table helper receives the full origins list.
        /// Each payment row then shows every origin in that list, not only those of its own title.
        /// </summary>
        public ReciboBO CriaRecibo(MovimentacaoFinanceiraBO movimentacao, Domain.Administracao.ModeloDeDocumentoBO modelo, List<DataTransfer.DTO.OrigemDeContaAPagarDTO> origens)
        {
            if (modelo.Texto.Contains("[Endereco do Pagador]") && movimentacao.ContaCorrente.Empresa.EnderecoDaSede == null)
                throw new Exception("Endereço da sede da empresa " + movimentacao.ContaCorrente.Empresa.Nome + " não consta no cadastro!");

            int qtdeDeFornecedoresDistintos = movimentacao.PagamentosDeTitulos.Select(p => p.IdFornecedor).Distinct().Count();
            if (qtdeDeFornecedoresDistintos > 1) throw new Exception("Não é possível gerar um recibo para múltiplos fornecedores!");

            ReciboBO recibo = new ReciboBO
            {
                DataDeEmissao = movimentacao.Data,
                IdFornecedor = movimentacao.PagamentosDeTitulos.First().IdFornecedor,
                IdOrigem = movimentacao.Id,
                Origem = "Movimentação Financeira",
                Valor = movimentacao.Valor,

                Texto = modelo.Texto
            };

            recibo.Texto = recibo.Texto.Replace("[Data]", recibo.DataDeEmissao.ToString("dd/MM/yyyy"));
            recibo.Texto = recibo.Texto.Replace("[Descricao]", "títulos abaixo descritos");

            recibo.Texto = recibo.Texto.Replace("[Nome do Emitente]", movimentacao.PagamentosDeTitulos.First().Fornecedor.Nome);
            recibo.Texto = recibo.Texto.Replace("[CNPJ/CPF do Emitente]", montaCnpjCpfComRotulo(movimentacao.PagamentosDeTitulos.First().Fornecedor));
            recibo.Texto = recibo.Texto.Replace("[Endereco do Emitente]", montaEndereco(movimentacao.PagamentosDeTitulos.First().Fornecedor));

            recibo.Texto = recibo.Texto.Replace("[Nome do Pagador]", movimentacao.ContaCorrente.Empresa.RazaoSocial);
            recibo.Texto = recibo.Texto.Replace("[CNPJ/CPF do Pagador]", movimentacao.ContaCorrente.Empresa.CnpjCpfComRotulo);
            if (recibo.Texto.Contains("[Endereco do Pagador]")) recibo.Texto = recibo.Texto.Replace("[Endereco do Pagador]", movimentacao.ContaCorrente.Empresa.EnderecoDaSede.EnderecoComMunicipioEstadoECep);

            recibo.Texto = recibo.Texto.Replace("[Valor]", recibo.Valor.ToString("#,##0.00"));
            recibo.Texto = recibo.Texto.Replace("[Valor por Extenso]", new ConversorParaExtenso().Converte(recibo.Valor));

            if (recibo.Texto.Contains("[Detalhes dos Titulos Pagos]"))
                recibo.Texto = recibo.Texto.Replace("[Detalhes dos Titulos Pagos]", montaDetalhesDosTitulosPagos(movimentacao.PagamentosDeTitulos, origens));

            recibo.Texto = recibo.Texto.Replace(@"\fs17", @"\fs20");

            return recibo;
        }

        /// <summary>
        /// Receipt for a payable: the supplier is the emitter and the company is the payer. The
        /// issue date is the due date, DataVencimento, not a payment date.
        /// </summary>
        public ReciboDTO CriaRecibo(ContaAPagarBO contaAPagar, ModeloDeDocumentoDTO modelo)
        {
            ReciboDTO recibo = new ReciboDTO();

            if (modelo.Texto.Contains("[Endereco do Pagador]") && contaAPagar.Empresa.EnderecoDaSede == null)
                throw new Exception("Endereço da sede da empresa pagadora não consta no cadastro!");

            // When the template shows a description, empty or null Observacoes is rejected instead
            // of leaving the tag blank.
            if (modelo.Texto.Contains("[Descricao]") && string.IsNullOrEmpty(contaAPagar.Observacoes))
                throw new Exception("A conta a pagar não contém o texto de observações!");

            recibo.DataDeEmissao = contaAPagar.DataVencimento;
            recibo.IdOrigem = contaAPagar.Id;
            recibo.Origem = "Conta a Pagar";
            recibo.Valor = contaAPagar.Valor;

            recibo.Texto = modelo.Texto;

            recibo.Texto = recibo.Texto.Replace("[Data]", recibo.DataDeEmissao.ToString("dd/MM/yyyy"));
            recibo.Texto = recibo.Texto.Replace("[Descricao]", contaAPagar.Observacoes);

            recibo.Texto = recibo.Texto.Replace("[Nome do Emitente]", contaAPagar.Fornecedor.Nome);
            // No guard here, so Fornecedor must be non-null even when the template has no CNPJ/CPF
            // tag.
            recibo.Texto = recibo.Texto.Replace("[CNPJ/CPF do Emitente]", montaCnpjCpfComRotulo(contaAPagar.Fornecedor));
            if (recibo.Texto.Contains("[Endereco do Emitente]")) recibo.Texto = recibo.Texto.Replace("[Endereco do Emitente]", montaEndereco(contaAPagar.Fornecedor));

            recibo.Texto = recibo.Texto.Replace("[Nome do Pagador]", contaAPagar.Empresa.RazaoSocial);
            recibo.Texto = recibo.Texto.Replace("[CNPJ/CPF do Pagador]", contaAPagar.Empresa.CnpjCpfComRotulo);
            // EnderecoDaSede is non-null whenever this runs, since the check at 153 throws first
            // if the tag is present and the address is missing.
            if (recibo.Texto.Contains("[Endereco do Pagador]")) recibo.Texto = recibo.Texto.Replace("[Endereco do Pagador]", contaAPagar.Empresa.EnderecoDaSede.EnderecoComMunicipioEEstado);

            recibo.Texto = recibo.Texto.Replace("[Valor]", contaAPagar.Valor.ToString("#,##0.00"));
            recibo.Texto = recibo.Texto.Replace("[Valor por Extenso]", new ConversorParaExtenso().Converte(contaAPagar.Valor));

            recibo.Texto = recibo.Texto.Replace("[Numero do Documento]", contaAPagar.NumeroDocumento);

            return recibo;
        }

        /// <summary>
        /// Receipt for a receivable: the company is the emitter and the client is the payer. Both
        /// Valor and the printed value use SaldoAReceber, the outstanding balance.
        /// </summary>
        public ReciboDTO CriaRecibo(ContaAReceberBO contaAReceber, ModeloDeDocumentoDTO modelo)
        {
            ReciboDTO recibo = new ReciboDTO();

            if (modelo.Texto.Contains("[Endereco do Emitente]") && contaAReceber.Empresa.EnderecoDaSede == null)
                throw new Exception("Endereço da sede da empresa emitente não consta no cadastro!");

            if (modelo.Texto.Contains("[Descricao]") && string.IsNullOrEmpty(contaAReceber.Observacoes))
                throw new Exception("A conta a receber não contém o texto de observações!");

            recibo.DataDeEmissao = contaAReceber.DataVencimento;
            recibo.IdOrigem = contaAReceber.Id;
            recibo.Origem = "Conta a Receber";
            recibo.Valor = contaAReceber.SaldoAReceber;

            recibo.Texto = modelo.Texto;

            recibo.Texto = recibo.Texto.Replace("[Data]", recibo.DataDeEmissao.ToString("dd/MM/yyyy"));
            recibo.Texto = recibo.Texto.Replace("[Descricao]", contaAReceber.Observacoes);

            recibo.Texto = recibo.Texto.Replace("[Nome do Emitente]", contaAReceber.Empresa.RazaoSocial);
            recibo.Texto = recibo.Texto.Replace("[CNPJ/CPF do Emitente]", contaAReceber.Empresa.CnpjCpfComRotulo);
            if (recibo.Texto.Contains("[Endereco do Emitente]")) recibo.Texto = recibo.Texto.Replace("[Endereco do Emitente]", contaAReceber.Empresa.EnderecoDaSede.EnderecoComMunicipioEstadoECep);

            recibo.Texto = recibo.Texto.Replace("[Nome do Pagador]", contaAReceber.Cliente.Nome);
            // montaCnpjCpfComRotulo dereferences Cliente even without the tag, so a receivable
            // needs a client.
            recibo.Texto = recibo.Texto.Replace("[CNPJ/CPF do Pagador]", montaCnpjCpfComRotulo(contaAReceber.Cliente));
            if (recibo.Texto.Contains("[Endereco do Pagador]")) recibo.Texto = recibo.Texto.Replace("[Endereco do Pagador]", montaEndereco(contaAReceber.Cliente));

            recibo.Texto = recibo.Texto.Replace("[Valor]", contaAReceber.SaldoAReceber.ToString("#,##0.00"));
            recibo.Texto = recibo.Texto.Replace("[Valor por Extenso]", new ConversorParaExtenso().Converte(contaAReceber.SaldoAReceber));

            recibo.Texto = recibo.Texto.Replace("[Numero do Documento]", contaAReceber.NumeroDocumento);

            return recibo;
        }





        #region[métodos privados]  

        /// <summary>
        /// Returns an empty string when there is no formatted document. Otherwise it picks the
        /// label from Juridica, so a legal entity with formatted value F gives "CNPJ F" and a
        /// person gives "CPF F".
        /// </summary>
        private string montaCnpjCpfComRotulo(ClienteFornecedorBO clifor)
        {
            if (string.IsNullOrEmpty(clifor.CpfCnpjFormatado))
                return string.Empty;
            else
            {
                string rotulo = clifor.Juridica ? "CNPJ" : "CPF";
                return rotulo + " " + clifor.CpfCnpjFormatado;
            }
        }

        /// <summary>
        /// Each non-empty part is followed by one space; Municipio and its Estado are always
        /// appended and must be non-null. For example, Logradouro "Rua A", Numero "10", no
        /// Complemento, Bairro "Centro", Campinas/SP gives "Rua A 10 Centro Campinas - SP".
        /// </summary>
        private string montaEndereco(ClienteFornecedorBO clifor)
        {
            string endereco = string.Empty;

            endereco += string.IsNullOrEmpty(clifor.Logradouro) ? string.Empty : clifor.Logradouro + " ";
            endereco += string.IsNullOrEmpty(clifor.Numero) ? string.Empty : clifor.Numero + " ";
            endereco += string.IsNullOrEmpty(clifor.Complemento) ? string.Empty : clifor.Complemento + " ";
            endereco += string.IsNullOrEmpty(clifor.Bairro) ? string.Empty : clifor.Bairro + " ";
            endereco += clifor.Municipio.Nome + " - " + clifor.Municipio.Estado.Sigla;

            return endereco;
        }

        /// <summary>
        /// Appends one row per payment after the header. An ILookup returns an empty sequence for a
        /// missing key, so a payment without origins gets an empty Documento cell. Origins are
        /// sorted by NumeroDocumento and their descriptions are joined by the RTF \line break.
        /// </summary>
        private string montaDetalhesDosTitulosPagos(IEnumerable<PagamentoDeTituloBO> pagamentosDoFavorecido, ILookup<int, DataTransfer.DTO.OrigemDeContaAPagarDTO> origens)
        {
            string textoCompleto = CabecalhoDaTabelaDePagamentos;

            foreach (PagamentoDeTituloBO pagamento in pagamentosDoFavorecido)
            {
                List<string> documentos = origens[pagamento.IdContaAPagar].OrderBy(o => o.NumeroDocumento).Select(o => o.DescricaoDoDocumento).ToList();
                string docsConcatenados = documentos.FromList(@"\line" + Environment.NewLine);

                // Tags are filled right after each row is appended. Earlier rows are already
                // filled, so only the new row's tags match. The header uses unbracketed labels, so
                // "[Valor]" never hits it.
                textoCompleto += LinhaDaTabelaDePagamentos;

                textoCompleto = textoCompleto.Replace("[Documento]", docsConcatenados);
                textoCompleto = textoCompleto.Replace("[Vencimento]", pagamento.DataVencimento.ToString("dd/MM/yyyy"));
                // The two trailing spaces pad the paid value inside its centered cell.
                textoCompleto = textoCompleto.Replace("[Valor]", pagamento.ValorPago.ToString("#,##0.00") + new string(' ', 2));
            }

            return textoCompleto;
        }

        /// <summary>
        /// Same loop as the lookup version. Here the document list is rebuilt from the whole
        /// origins list on every pass, so it is identical for each payment.
        /// </summary>
        private string montaDetalhesDosTitulosPagos(IEnumerable<PagamentoDeTituloBO> pagamentosDoFavorecido, List<DataTransfer.DTO.OrigemDeContaAPagarDTO> origens)
        {
            string textoCompleto = CabecalhoDaTabelaDePagamentos;

            foreach (PagamentoDeTituloBO pagamento in pagamentosDoFavorecido)
            {
                List<string> documentos = origens.OrderBy(o => o.NumeroDocumento).Select(o => o.DescricaoDoDocumento).ToList();
                // ToSeparatedString is used here with the same \line separator, where the lookup
                // version uses FromList.
                string docsConcatenados = documentos.ToSeparatedString(@"\line" + Environment.NewLine);

                textoCompleto += LinhaDaTabelaDePagamentos;

                textoCompleto = textoCompleto.Replace("[Documento]", docsConcatenados);
                textoCompleto = textoCompleto.Replace("[Vencimento]", pagamento.DataVencimento.ToString("dd/MM/yyyy"));
                textoCompleto = textoCompleto.Replace("[Valor]", pagamento.ValorPago.ToString("#,##0.00") + new string(' ', 2));
            }

            return textoCompleto;
        }


        /// <summary>
        /// RTF table row: \trowd starts the row and each \cellx sets a cell's right edge in twips.
        /// The cells end at 5000, 6500 and 8000, giving widths of 5000, 1500 and 1500. Each cell
        /// has single borders on all four sides, and \qc centers its text.
        /// </summary>
        private string CabecalhoDaTabelaDePagamentos
        {
            get
            {
                string cabecalho = string.Empty;
                cabecalho += @"{\trowd";
                cabecalho += @"\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs";
                cabecalho += @"\cellx5000";
                cabecalho += @"\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs";
                cabecalho += @"\cellx6500";
                cabecalho += @"\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs";
                cabecalho += @"\cellx8000";
                cabecalho += @"{Documento\qc\intbl\cell}";
                cabecalho += @"{Vencimento\qc\intbl\cell}";
                cabecalho += @"{Valor\qc\intbl\cell}";
                cabecalho += @"\row}";

                return cabecalho;
            }
        }

        /// <summary>
        /// Has the same cell geometry as the header, so the columns line up. If either property's
        /// \cellx values change, the other must change too. The bracketed tags are filled per
        /// payment by montaDetalhesDosTitulosPagos.
        /// </summary>
        private string LinhaDaTabelaDePagamentos
        {
            get
            {
                string cabecalho = string.Empty;
                cabecalho += @"{\trowd";
                cabecalho += @"\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs";
                cabecalho += @"\cellx5000";
                cabecalho += @"\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs";
                cabecalho += @"\cellx6500";
                cabecalho += @"\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs";
                cabecalho += @"\cellx8000";
                cabecalho += @"{[Documento]\qc\intbl\cell}";
                cabecalho += @"{[Vencimento]\qc\intbl\cell}";
                cabecalho += @"{[Valor]\qc\intbl\cell}";
                cabecalho += @"\row}";

                return cabecalho;
            }
        }

        #endregion

    }
}
