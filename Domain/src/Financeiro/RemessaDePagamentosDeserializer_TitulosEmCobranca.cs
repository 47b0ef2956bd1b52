/*
 * Maps every bill-payment batch of a fixed-width remittance into LoteDeTitulos DTOs.
 * lotesDeTitulos filters the file's batches by the two bill form codes and, for each one, calls
 * the header, detail and trailer mappers in that order. Each mapper cuts its line at fixed
 * zero-based offsets and converts numbers with ToInt and ToDecimal, dividing amounts by 100 for
 * two implied decimals. Each mapper traces the fields through Debug.WriteLine and rethrows
 * failures as a plain Exception that embeds the original message.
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
        #region Títulos em cobrança

        /// <summary>
        /// Selects every batch whose form is one of the two bill forms, keeping file order.
        /// </summary>
        private static
            List<RemessaDePagamentosDTO.LoteDeTitulos> lotesDeTitulos(ref Arquivo a)
        {
            // Desserialização dos lotes de títulos

            var loteDeTitulos = new List<RemessaDePagamentosDTO.LoteDeTitulos>();

            // When no batch has either code, the result is an empty list, never null, unlike the
            // deposit path, which returns null for a missing form.
            var lotes = a.Lotes.Where(l => l.FormaDePagamento == FormaDePagamentoItauVO.TitulosProprioBanco.Codigo ||
                                           l.FormaDePagamento == FormaDePagamentoItauVO.TitulosOutrosBancos.Codigo).ToList();

            foreach (var lote in lotes)
            {
                // The header, details and trailer are mapped in that order. An exception in any of
                // them leaves this method at once, and batches already mapped are not returned.
                var lt = new RemessaDePagamentosDTO.LoteDeTitulos
                {
                    Cabecalho = lotesDeTitulosCabecalhoDeLote(lote),
                    TitulosEmCobranca = lotesDeTitulosTitulosEmCobranca(lote),
                    Rodape = lotesDeTitulosRodapeDeLote(lote)
                };

                loteDeTitulos.Add(lt);
            }

            return loteDeTitulos;
        }

        /// <summary>
        /// Maps a bill batch header line. The line must be at least 240 characters, because
        /// Ocorrencias is read from 230-239, and the columns between Historico and Ocorrencias are
        /// not read.
        /// </summary>
        private static
            RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote lotesDeTitulosCabecalhoDeLote(Lote lote)
        {
            // Desserialização do header de lote
            try
            {
                // Numeric codes go through ToInt. InscricaoDaEmpresa keeps its 14 characters as
                // text, so leading zeros in the registration number are preserved.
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
                // A header failure here aborts lotesDeTitulos, so no bill batches at all are
                // returned for the file.
                throw new Exception($"Falha ao carregar o header do arquivo: {ex.Message}!");
            }
        }

        /// <summary>
        /// Each detail is read as a bill line, except a J-52 ("52" in columns 17-18). Segment Z is
        /// not skipped here, unlike lotesDeTitulosTitulosEmCobranca2.
        /// </summary>
        private static
            List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca>
            lotesDeTitulosTitulosEmCobranca(Lote lote)
        {
            // Desserialização dos títulos
            try
            {
                // Entries follow the order of lote.Detalhes, one per kept detail.
                var titulosEmCobranca = new List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca>();

                foreach (var detalhe in lote.Detalhes)
                {
                    // The test needs only 19 characters, so a short line with "52" at 17-18 is
                    // skipped without error, while a kept line must reach column 240. The two
                    // characters tested are also the first two of the 44-character CodigoDeBarras
                    // read below.
                    if (detalhe.Substring(17, 2) == "52")
                        continue;

                    // Amounts carry two implied decimals: if ToDecimal reads 000000000004550 as
                    // 4550, ValorDoPagamento is 45.50. Discounts and additions are stored
                    // separately and not combined into the paid value. An unparsable due or
                    // payment date becomes today's date at midnight.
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
                // One malformed detail discards the whole batch's bill list, since the exception
                // leaves before the return.
                throw new Exception($"Falha ao carregar título: {ex.Message}!");
            }
        }

        /// <summary>
        /// Maps a bill batch trailer. A batch without a trailer line leaves Rodape null, and the
        /// resulting NullReferenceException is reported as a trailer failure.
        /// </summary>
        private static
            RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote lotesDeTitulosRodapeDeLote(Lote lote)
        {
            // Trailler do lote
            try
            {
                // Only columns 0-7, 17-40 and 230-239 are read. If ToDecimal reads the 18-digit
                // total 000000000000100000 as 100000, ValorDosPagamentos is 1000.00.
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
                // The total is shown with thousands grouping and two decimals under the current
                // culture.
                WriteLine($"Valor dos pagamentos: {rodape.ValorDosPagamentos:#,##0.00}");
                WriteLine($"Ocorrências: {rodape.Ocorrencias}");

                return rodape;
            }
            catch (Exception ex)
            {
                throw new Exception($"Falha ao carregar o trailer do lote: {ex.Message}!");
            }
        }

        #endregion
    }
}
