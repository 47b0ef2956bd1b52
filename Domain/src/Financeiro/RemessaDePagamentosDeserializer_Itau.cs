/*
 * Maps the file header and trailer and the deposit and bill batches of a fixed-width payment
 * remittance into the same DTO types used elsewhere in the class, through mappers whose names end
 * in 2. loteDeDepositos2 and lotesDeTitulos2 select batches by payment form code, then run the
 * header, detail and trailer mappers in that order. cabecalhoDeArquivo2 and rodapeDeArquivo2 each
 * read the single file header or trailer line. Each mapper slices by zero-based fixed offsets,
 * converts numbers with ToInt and ToDecimal, traces each field with Debug.WriteLine, and rethrows
 * any failure as a plain Exception that carries only the original message. The bill detail mapper
 * also drops segment Z lines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using Infra.TypeExtension;
using static System.DateTime;
using static System.Diagnostics.Debug;

namespace Domain.Financeiro
{
    public partial class RemessaDePagamentosDeserializer
    {
        /// <summary>
        /// This is a field-for-field copy of cabecalhoDeArquivo. A layout change must be made in
        /// both.
        /// </summary>
        private static
            RemessaDePagamentosDTO.CabecalhoDeArquivo cabecalhoDeArquivo2(ref Arquivo a)
        {
            // Desserialização do header de arquivo
            try
            {
                // The header must reach column 157, because the generation timestamp spans
                // 143-156. Columns 13 and 132-141, and everything past 156, are not read.
                // VersaoDoLayout comes from 14-16 here, but from 13-15 in a batch header.
                var cabecalho = new RemessaDePagamentosDTO.CabecalhoDeArquivo
                {
                    CodigoDoBanco = a.Cabecalho.Substring(0, 3).ToInt(),
                    CodigoDoLote = a.Cabecalho.Substring(3, 4).ToInt(),
                    TipoDeRegistro = a.Cabecalho.Substring(7, 1).ToInt(),
                    VersaoDoLayout = a.Cabecalho.Substring(14, 3).ToInt(),
                    TipoDeInscricaoDaEmpresa = a.Cabecalho.Substring(17, 1).ToInt(),
                    InscricaoDaEmpresa = a.Cabecalho.Substring(18, 14),
                    CodigoDaAgencia = a.Cabecalho.Substring(52, 5).ToInt(),
                    NumeroDaContaCorrente = a.Cabecalho.Substring(58, 12).ToInt(),
                    DigitoVerificadorDaConta = a.Cabecalho.Substring(71, 1),
                    NomeDaEmpresa = a.Cabecalho.Substring(72, 30),
                    NomeDoBanco = a.Cabecalho.Substring(102, 30),
                    CodigoRemessaRetorno = a.Cabecalho.Substring(142, 1).ToInt(),
                    DataEHoraDaGeracao = a.Cabecalho.Substring(143, 14).ToDateTime("ddMMyyyyHHmmss") ?? Today
                };

                // These trace lines, like the others in this class, are removed from builds
                // without the DEBUG symbol, so nothing after them may depend on their running.
                WriteLine($"Código do banco: {cabecalho.CodigoDoBanco}");

                WriteLine($"Código do lote: {cabecalho.CodigoDoLote}");

                WriteLine($"Tipo de registro: {cabecalho.TipoDeRegistro}");

                WriteLine($"Versão do layout: {cabecalho.VersaoDoLayout}");

                WriteLine($"Tipo de inscrição da empresa: {cabecalho.TipoDeInscricaoDaEmpresa}");
                WriteLine($"Inscrição da empresa: {cabecalho.InscricaoDaEmpresa}");
                WriteLine($"Código da agência: {cabecalho.CodigoDaAgencia}");
                WriteLine($"Número da conta corrente: {cabecalho.NumeroDaContaCorrente}");
                WriteLine($"Dígito verificador: {cabecalho.DigitoVerificadorDaConta}");
                WriteLine($"Nome da empresa: {cabecalho.NomeDaEmpresa}");

                WriteLine($"Nome do banco: {cabecalho.NomeDoBanco}");
                WriteLine($"Código remessa/retorno: {cabecalho.CodigoRemessaRetorno}");
                // A fallback from Today prints as 00:00:00 on the current day. That is how a
                // missing or unparsable generation stamp shows up in this trace, instead of as an
                // exception.
                WriteLine($"Data e hora da geração: {cabecalho.DataEHoraDaGeracao:dd/MM/yyyy HH:mm:ss}");

                return cabecalho;
            }
            catch (Exception ex)
            {
                // This catches every exception type, including a null header line, and replaces it
                // with a new Exception whose message embeds the original. Callers therefore cannot
                // catch ArgumentOutOfRangeException or NullReferenceException specifically.
                throw new Exception($"Falha ao carregar o header do arquivo: {ex.Message}!");
            }
        }

        /// <summary>
        /// Has the same first-match rule as loteDeDepositos, and feeds the "2" mappers used for
        /// Banco do Brasil.
        /// </summary>
        private static
            RemessaDePagamentosDTO.LoteDeDepositos loteDeDepositos2(int
                formaDePagamento, ref Arquivo a)
        {
            // Desserialização do depósito

            // Verifica se o lote do tipo do cabeçalho existe
            var lote = a.Lotes.FirstOrDefault(l => l.FormaDePagamento == formaDePagamento);

            // Returning null here means no deposit batch of this form exists. It is not an error,
            // and callers have to test for it.
            if (lote == null)
                return null;

            // The header mapper runs first, then the detail mapper, then the trailer mapper. The
            // first one that throws ends the call, so a bad header hides any problem in the
            // details or trailer.
            var loteDeTransferencias = new RemessaDePagamentosDTO.LoteDeDepositos
            {
                Cabecalho = loteDeDepositosCabecalhoDeLote2(lote),
                Depositos = loteDeDepositosDepositos2(lote),
                Rodape = loteDeDepositosRodapeDeLote2(lote)
            };

            return loteDeTransferencias;
        }

        /// <summary>
        /// Maps a deposit batch header with the same offsets as loteDeDepositosCabecalhoDeLote. A
        /// line under 240 characters fails at the Ocorrencias slice and surfaces as the wrapped
        /// exception below.
        /// </summary>
        private static
            RemessaDePagamentosDTO.LoteDeDepositos.CabecalhoDeLote loteDeDepositosCabecalhoDeLote2(Lote lote)
        {
            // Desserialização do header de lote
            try
            {
                // TipoDeOperacao, InscricaoDaEmpresa, DigitoVerificadorDaConta and the name,
                // purpose, history and Ocorrencias fields stay as raw strings with their padding.
                // Any trimming falls to the consumer.
                var cabecalho = new RemessaDePagamentosDTO.LoteDeDepositos.CabecalhoDeLote
                {
                    CodigoDoBanco = lote.Cabecalho.Substring(0, 3).ToInt(),
                    CodigoDoLote = lote.Cabecalho.Substring(3, 4).ToInt(),
                    TipoDeRegistro = lote.Cabecalho.Substring(7, 1).ToInt(),
                    TipoDeOperacao = lote.Cabecalho.Substring(8, 1),
                    TipoDePagamento = lote.Cabecalho.Substring(9, 2).ToInt(),
                    FormaDePagamento = lote.Cabecalho.Substring(11, 2).ToInt(),
                    VersaoDoLayout = lote.Cabecalho.Substring(13, 3).ToInt(),
                    TipoDeInscricaoDaEmpresa = lote.Cabecalho.Substring(17, 1).ToInt(),
                    InscricaoDaEmpresa = lote.Cabecalho.Substring(18, 14),
                    CodigoDaAgencia = lote.Cabecalho.Substring(52, 5).ToInt(),
                    NumeroDaContaCorrente = lote.Cabecalho.Substring(58, 12).ToInt(),
                    DigitoVerificadorDaConta = lote.Cabecalho.Substring(71, 1),
                    NomeDaEmpresa = lote.Cabecalho.Substring(72, 30),
                    FinalidadeDoLote = lote.Cabecalho.Substring(102, 30),
                    Historico = lote.Cabecalho.Substring(132, 10),
                    Ocorrencias = lote.Cabecalho.Substring(230, 10)
                };

                WriteLine($"Código do banco: {cabecalho.CodigoDoBanco}");

                WriteLine($"Código do lote: {cabecalho.CodigoDoLote}");

                WriteLine($"Tipo de registro: {cabecalho.TipoDeRegistro}");

                // The operation type prints as its raw one-character string. The payment type and
                // form print as converted values, so 03 would show as 3 if ToInt parses it as a
                // number.
                WriteLine($"Tipo de operação: {cabecalho.TipoDeOperacao}");
                WriteLine($"Tipo de pagamento: {cabecalho.TipoDePagamento}");
                WriteLine($"Forma de pagamento: {cabecalho.FormaDePagamento}");
                WriteLine($"Versão do layout: {cabecalho.VersaoDoLayout}");

                WriteLine($"Tipo de inscrição da empresa: {cabecalho.TipoDeInscricaoDaEmpresa}");
                WriteLine($"Inscrição da empresa: {cabecalho.InscricaoDaEmpresa}");
                WriteLine($"Código da agência: {cabecalho.CodigoDaAgencia}");
                WriteLine($"Número da conta corrente: {cabecalho.NumeroDaContaCorrente}");
                WriteLine($"Dígito verificador: {cabecalho.DigitoVerificadorDaConta}");
                WriteLine($"Nome da empresa: {cabecalho.NomeDaEmpresa}");

                WriteLine($"Finalidade do lote: {cabecalho.FinalidadeDoLote}");
                WriteLine($"Histórico: {cabecalho.Historico}");
                WriteLine($"Ocorrências: {cabecalho.Ocorrencias}");

                return cabecalho;
            }
            catch (Exception ex)
            {
                // Any slicing or conversion error in the batch header ends up here, and the whole
                // deposit batch fails with it.
                throw new Exception($"Falha ao carregar o header do arquivo: {ex.Message}!");
            }
        }

        /// <summary>
        /// Segment A offsets identical to loteDeDepositosDepositos, and again only detail lines of
        /// segment A are read.
        /// </summary>
        private static
            List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito>
            loteDeDepositosDepositos2(Lote lote)
        {
            // Desserialização dos depósitos
            try
            {
                // The list is filled in file order, one Deposito per segment A line, each holding
                // only SegmentoA.
                var depositos = new List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito>();

                // The segment test is applied during enumeration inside the try, so a detail too
                // short for column 13 fails as a deposit error. Both amounts are divided by 100:
                // if ToDecimal reads 000000000000990 as 990, ValorEfetivo is 9.90. Unparsable
                // payment or effective dates become today's date at midnight.
                foreach (var detalhe in lote.Detalhes.Where(d => d.Substring(13, 1) == "A"))
                    // Segmento A
                    depositos.Add(new RemessaDePagamentosDTO.LoteDeDepositos.Deposito
                    {
                        SegmentoA = new RemessaDePagamentosDTO.LoteDeDepositos.DepositoSegmentoA
                        {
                            CodigoDoBanco = detalhe.Substring(0, 3).ToInt(),
                            CodigoDoLote = detalhe.Substring(3, 4).ToInt(),
                            TipoDeRegistro = detalhe.Substring(7, 1).ToInt(),
                            NumeroDoRegistro = detalhe.Substring(8, 5).ToInt(),
                            Segmento = detalhe.Substring(13, 1),
                            TipoDeMovimento = detalhe.Substring(14, 3).ToInt(),
                            CodigoDaCamaraCentralizadora = detalhe.Substring(17, 3).ToInt(),
                            CodigoDoBancoFavorecido = detalhe.Substring(20, 3).ToInt(),
                            NomeDoFavorecido = detalhe.Substring(43, 30),
                            NumeroDoDocumentoDoPagador = detalhe.Substring(73, 20),
                            DataDePagamento = detalhe.Substring(93, 8).ToDateTime("ddMMyyyy") ?? Today,
                            TipoDeMoeda = detalhe.Substring(101, 3),
                            ValorDoPagamento = detalhe.Substring(119, 15).ToDecimal() / 100,
                            NossoNumero = detalhe.Substring(134, 15),
                            DataEfetiva = detalhe.Substring(154, 8).ToDateTime("ddMMyyyy") ?? Today,
                            ValorEfetivo = detalhe.Substring(162, 15).ToDecimal() / 100,
                            NumeroDoDocumentoNoRetorno = detalhe.Substring(197, 6).ToInt(),
                            InscricaoDoFavorecido = detalhe.Substring(203, 14),
                            Ocorrencias = detalhe.Substring(230, 10)
                        }
                    });

                return depositos;
            }
            catch (Exception ex)
            {
                // One bad segment A line discards every deposit already collected, because the
                // exception leaves the method before the list is returned.
                throw new Exception($"Falha ao carregar depósito: {ex.Message}!");
            }
        }

        /// <summary>
        /// Maps a deposit batch trailer. It reads the record count at 17-22 and the 18-digit total
        /// at 23-40, and the line must reach 240 for Ocorrencias. A null Rodape throws
        /// NullReferenceException inside the try and surfaces as the trailer failure.
        /// </summary>
        private static
            RemessaDePagamentosDTO.LoteDeDepositos.RodapeDeLote loteDeDepositosRodapeDeLote2(Lote lote)
        {
            // Trailler do lote
            try
            {
                // If ToDecimal reads the total 000000000001234567 as 1234567, ValorDosPagamentos
                // becomes 12345.67. The count at 17-22 is taken as it stands, with no comparison
                // against the number of details parsed.
                var rodape = new RemessaDePagamentosDTO.LoteDeDepositos.RodapeDeLote
                {
                    CodigoDoBanco = lote.Rodape.Substring(0, 3).ToInt(),
                    CodigoDoLote = lote.Rodape.Substring(3, 4).ToInt(),
                    TipoDeRegistro = lote.Rodape.Substring(7, 1).ToInt(),
                    QuantidadeDeRegistros = lote.Rodape.Substring(17, 6).ToInt(),
                    ValorDosPagamentos = lote.Rodape.Substring(23, 18).ToDecimal() / 100,
                    Ocorrencias = lote.Rodape.Substring(230, 10)
                };

                WriteLine($"Código do banco: {rodape.CodigoDoBanco}");

                WriteLine($"Código do lote: {rodape.CodigoDoLote}");

                WriteLine($"Tipo de registro: {rodape.TipoDeRegistro}");

                WriteLine($"Quantidade de registros: {rodape.QuantidadeDeRegistros}");
                // The total prints with thousands grouping and exactly two decimals under the
                // current culture.
                WriteLine($"Valor dos pagamentos: {rodape.ValorDosPagamentos:#,##0.00}");
                WriteLine($"Ocorrências: {rodape.Ocorrencias}");

                return rodape;
            }
            catch (Exception ex)
            {
                throw new Exception($"Falha ao carregar o trailer do lote: {ex.Message}!");
            }
        }

        /// <summary>
        /// Uses the same bill form codes as lotesDeTitulos. Only the detail mapper differs.
        /// </summary>
        private static
            System.Collections.Generic.List<RemessaDePagamentosDTO.LoteDeTitulos> lotesDeTitulos2(
                ref Arquivo a)
        {
            // Desserialização dos lotes de títulos

            var loteDeTitulos = new System.Collections.Generic.List<RemessaDePagamentosDTO.LoteDeTitulos>();

            // Both codes are matched in one pass, and ToList fixes the selection before any
            // mapping starts. The output keeps file order, and a file with neither form gives an
            // empty list, never null.
            var lotes = a.Lotes.Where(l => l.FormaDePagamento == FormaDePagamentoItauVO.TitulosProprioBanco.Codigo ||
                                           l.FormaDePagamento == FormaDePagamentoItauVO.TitulosOutrosBancos.Codigo).ToList();

            // A failure in any batch propagates out of this loop, so either every selected batch
            // is mapped or no list is returned.
            foreach (var lote in lotes)
            {
                // As in the deposit path, the header is mapped before the details and the trailer,
                // and the first exception stops the rest.
                var lt = new RemessaDePagamentosDTO.LoteDeTitulos
                {
                    Cabecalho = lotesDeTitulosCabecalhoDeLote2(lote),
                    TitulosEmCobranca = lotesDeTitulosTitulosEmCobranca2(lote),
                    Rodape = lotesDeTitulosRodapeDeLote2(lote)
                };

                loteDeTitulos.Add(lt);
            }

            return loteDeTitulos;
        }

        /// <summary>
        /// Maps a bill batch header with the same offsets as the deposit batch header, into the
        /// LoteDeTitulos header type. The line must reach column 240.
        /// </summary>
        private static
            RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote lotesDeTitulosCabecalhoDeLote2(Lote lote)
        {
            // Desserialização do header de lote
            try
            {
                // Columns 16, 32-51, 57, 70 and 142-229 are skipped. NumeroDaContaCorrente is
                // converted from 12 characters at 58-69, with column 70 left unread before the
                // one-character check digit at 71.
                var cabecalho = new RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote
                {
                    CodigoDoBanco = lote.Cabecalho.Substring(0, 3).ToInt(),
                    CodigoDoLote = lote.Cabecalho.Substring(3, 4).ToInt(),
                    TipoDeRegistro = lote.Cabecalho.Substring(7, 1).ToInt(),
                    TipoDeOperacao = lote.Cabecalho.Substring(8, 1),
                    TipoDePagamento = lote.Cabecalho.Substring(9, 2).ToInt(),
                    FormaDePagamento = lote.Cabecalho.Substring(11, 2).ToInt(),
                    VersaoDoLayout = lote.Cabecalho.Substring(13, 3).ToInt(),
                    TipoDeInscricaoDaEmpresa = lote.Cabecalho.Substring(17, 1).ToInt(),
                    InscricaoDaEmpresa = lote.Cabecalho.Substring(18, 14),
                    CodigoDaAgencia = lote.Cabecalho.Substring(52, 5).ToInt(),
                    NumeroDaContaCorrente = lote.Cabecalho.Substring(58, 12).ToInt(),
                    DigitoVerificadorDaConta = lote.Cabecalho.Substring(71, 1),
                    NomeDaEmpresa = lote.Cabecalho.Substring(72, 30),
                    FinalidadeDoLote = lote.Cabecalho.Substring(102, 30),
                    Historico = lote.Cabecalho.Substring(132, 10),
                    Ocorrencias = lote.Cabecalho.Substring(230, 10)
                };

                WriteLine($"Código do banco: {cabecalho.CodigoDoBanco}");

                WriteLine($"Código do lote: {cabecalho.CodigoDoLote}");

                WriteLine($"Tipo de registro: {cabecalho.TipoDeRegistro}");

                WriteLine($"Tipo de operação: {cabecalho.TipoDeOperacao}");
                WriteLine($"Tipo de pagamento: {cabecalho.TipoDePagamento}");
                WriteLine($"Forma de pagamento: {cabecalho.FormaDePagamento}");
                WriteLine($"Versão do layout: {cabecalho.VersaoDoLayout}");

                WriteLine($"Tipo de inscrição da empresa: {cabecalho.TipoDeInscricaoDaEmpresa}");
                WriteLine($"Inscrição da empresa: {cabecalho.InscricaoDaEmpresa}");
                WriteLine($"Código da agência: {cabecalho.CodigoDaAgencia}");
                WriteLine($"Número da conta corrente: {cabecalho.NumeroDaContaCorrente}");
                WriteLine($"Dígito verificador: {cabecalho.DigitoVerificadorDaConta}");
                WriteLine($"Nome da empresa: {cabecalho.NomeDaEmpresa}");

                WriteLine($"Finalidade do lote: {cabecalho.FinalidadeDoLote}");
                WriteLine($"Histórico: {cabecalho.Historico}");
                WriteLine($"Ocorrências: {cabecalho.Ocorrencias}");

                return cabecalho;
            }
            catch (Exception ex)
            {
                // The wrapped exception stops lotesDeTitulos2 as well, because that method has no
                // try of its own.
                throw new Exception($"Falha ao carregar o header do arquivo: {ex.Message}!");
            }
        }

        /// <summary>
        /// Like lotesDeTitulosTitulosEmCobranca, this skips J-52 details, and it also skips
        /// segment Z, so only the primary bill lines become entries.
        /// </summary>
        private static
            System.Collections.Generic.List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca>
            lotesDeTitulosTitulosEmCobranca2(Lote lote)
        {
            // Desserialização dos títulos
            try
            {
                // On success the list is never null. It may be empty when every detail is skipped.
                var titulosEmCobranca =
                    new System.Collections.Generic.List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca>();

                // The skip tests read only up to column 18, so a skipped line needs just 19
                // characters. Each kept line is sliced up to column 239 and must reach 240.
                foreach (var detalhe in lote.Detalhes)
                {
                    // Column 13 is the segment letter, despite the variable name.
                    var somenteSegmentoJ52 = detalhe.Substring(13, 1);
                    var haDescricao = detalhe.Substring(14, 1);
                    var tipoDeServico = detalhe.Substring(17, 2);

                    // Skips a detail with "52" in columns 17-18, whatever column 14 holds.
                    if (tipoDeServico == "52")
                        continue;

                    // Skips any segment Z detail.
                    if (somenteSegmentoJ52 == "Z")
                        continue;

                    // Amounts carry two implied decimals: if ToDecimal reads 000000000010000 as
                    // 10000, ValorNominalDoTitulo is 100.00. Discounts and additions are stored
                    // apart and are not netted into ValorDoPagamento here. Each date that
                    // ToDateTime cannot parse falls back to today at midnight. The 44-character
                    // CodigoDeBarras begins at the same column 17 tested for "52" above.
                    titulosEmCobranca.Add(new RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca
                    {
                        CodigoDoBanco = detalhe.Substring(0, 3).ToInt(),
                        CodigoDoLote = detalhe.Substring(3, 4).ToInt(),
                        TipoDeRegistro = detalhe.Substring(7, 1).ToInt(),
                        NumeroDoRegistro = detalhe.Substring(8, 5).ToInt(),
                        Segmento = detalhe.Substring(13, 1),
                        TipoDeMovimento = detalhe.Substring(14, 3).ToInt(),
                        CodigoDeBarras = detalhe.Substring(17, 44),
                        NomeDoFavorecido = detalhe.Substring(61, 30),
                        DataDeVencimento = detalhe.Substring(91, 8).ToDateTime("ddMMyyyy") ?? Today,
                        ValorNominalDoTitulo = detalhe.Substring(99, 15).ToDecimal() / 100,
                        ValorDosDescontos = detalhe.Substring(114, 15).ToDecimal() / 100,
                        ValorDosAcrescimos = detalhe.Substring(129, 15).ToDecimal() / 100,
                        DataDePagamento = detalhe.Substring(144, 8).ToDateTime("ddMMyyyy") ?? Today,
                        ValorDoPagamento = detalhe.Substring(152, 15).ToDecimal() / 100,
                        SeuNumero = detalhe.Substring(182, 20),
                        NossoNumero = detalhe.Substring(215, 15),
                        Ocorrencias = detalhe.Substring(230, 10)
                    });
                }

                return titulosEmCobranca;
            }
            catch (Exception ex)
            {
                // Any malformed detail aborts the whole batch, and through lotesDeTitulos2 the
                // whole bill list, with this message.
                throw new Exception($"Falha ao carregar título: {ex.Message}!");
            }
        }

        /// <summary>
        /// Maps a bill batch trailer with the same offsets as the deposit trailer. A missing
        /// trailer line leaves Rodape null and throws inside the try.
        /// </summary>
        private static
            RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote lotesDeTitulosRodapeDeLote2(Lote lote)
        {
            // Trailler do lote
            try
            {
                // QuantidadeDeRegistros comes from 17-22 and ValorDosPagamentos from the 18 digits
                // at 23-40, divided by 100. Neither is compared against the bills mapped above.
                var rodape = new RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote
                {
                    CodigoDoBanco = lote.Rodape.Substring(0, 3).ToInt(),
                    CodigoDoLote = lote.Rodape.Substring(3, 4).ToInt(),
                    TipoDeRegistro = lote.Rodape.Substring(7, 1).ToInt(),
                    QuantidadeDeRegistros = lote.Rodape.Substring(17, 6).ToInt(),
                    ValorDosPagamentos = lote.Rodape.Substring(23, 18).ToDecimal() / 100,
                    Ocorrencias = lote.Rodape.Substring(230, 10)
                };

                WriteLine($"Código do banco: {rodape.CodigoDoBanco}");

                WriteLine($"Código do lote: {rodape.CodigoDoLote}");

                WriteLine($"Tipo de registro: {rodape.TipoDeRegistro}");

                WriteLine($"Quantidade de registros: {rodape.QuantidadeDeRegistros}");
                WriteLine($"Valor dos pagamentos: {rodape.ValorDosPagamentos:#,##0.00}");
                WriteLine($"Ocorrências: {rodape.Ocorrencias}");

                return rodape;
            }
            catch (Exception ex)
            {
                throw new Exception($"Falha ao carregar o trailer do lote: {ex.Message}!");
            }
        }

        /// <summary>
        /// Reads only up to column 28, so a 29-character file trailer is enough. Unlike the batch
        /// trailers, it has no amount and no Ocorrencias.
        /// </summary>
        private static
            RemessaDePagamentosDTO.RodapeDeArquivo rodapeDeArquivo2(ref Arquivo a)
        {
            // Trailler do arquivo
            try
            {
                // QuantidadeDeLotes comes from 17-22 and QuantidadeDeRegistros from 23-28. Neither
                // is compared with the batches or lines this class actually parsed.
                var rodape = new RemessaDePagamentosDTO.RodapeDeArquivo
                {
                    CodigoDoBanco = a.Rodape.Substring(0, 3).ToInt(),
                    CodigoDoLote = a.Rodape.Substring(3, 4).ToInt(),
                    TipoDeRegistro = a.Rodape.Substring(7, 1).ToInt(),
                    QuantidadeDeLotes = a.Rodape.Substring(17, 6).ToInt(),
                    QuantidadeDeRegistros = a.Rodape.Substring(23, 6).ToInt()
                };

                // This calls Debug.WriteLine by its full name. It is the same method the other
                // mappers reach through the static using, so it is likewise compiled only with
                // DEBUG.
                Debug.WriteLine($"Código do banco: {rodape.CodigoDoBanco}");

                Debug.WriteLine($"Código do lote: {rodape.CodigoDoLote}");

                Debug.WriteLine($"Tipo de registro: {rodape.TipoDeRegistro}");

                Debug.WriteLine($"Quantidade de lotes: {rodape.QuantidadeDeLotes}");
                Debug.WriteLine($"Quantidade de registros: {rodape.QuantidadeDeRegistros}");

                return rodape;
            }
            catch (Exception ex)
            {
                throw new Exception($"Falha ao carregar o trailer do arquivo: {ex.Message}!");
            }
        }
    }
}
