/*
 * Maps one deposit batch of a fixed-width payment remittance into the DTO tree. loteDeDepositos
 * picks the first batch whose payment form matches the caller's code, then calls the header,
 * detail and trailer mappers in that order. Each mapper cuts its line at fixed zero-based offsets,
 * converts numeric fields with ToInt or ToDecimal, and keeps text fields as raw padded strings.
 * Each mapper echoes the result through Debug.WriteLine. Any failure inside a mapper, such as a
 * line too short for Substring, is rethrown as a plain Exception carrying only the original
 * message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DataTransfer.DTO;
using Infra.TypeExtension;
using static System.DateTime;
using static System.Diagnostics.Debug;

namespace Domain.Financeiro
{
    public partial class RemessaDePagamentosDeserializer
    {
        #region Lote de depósitos

        /// <summary>
        /// Returns null when no batch carries this form. Only the first match is used, so a second
        /// batch of the same form is ignored.
        /// </summary>
        private static
            RemessaDePagamentosDTO.LoteDeDepositos loteDeDepositos(int
                formaDePagamento, ref Arquivo a)
        {
            // Desserialização do depósito

            // Verifica se o lote do tipo do cabeçalho existe
            var lote = a.Lotes.FirstOrDefault(l => l.FormaDePagamento == formaDePagamento);

            // A missing form gives null rather than an empty batch, so callers must test the
            // result before reading Cabecalho, Depositos or Rodape.
            if (lote == null)
                return null;

            // Object initializer assignments run top to bottom. A header that fails to parse
            // therefore stops the call before any detail or trailer line is read, and the error
            // the caller sees is the header's.
            var loteDeTransferencias = new RemessaDePagamentosDTO.LoteDeDepositos
            {
                Cabecalho = loteDeDepositosCabecalhoDeLote(lote),
                Depositos = loteDeDepositosDepositos(lote),
                Rodape = loteDeDepositosRodapeDeLote(lote)
            };

            return loteDeTransferencias;
        }

        /// <summary>
        /// Maps a batch header. The line must reach column 240, because Ocorrencias is read from
        /// 230-239.
        /// </summary>
        private static
            RemessaDePagamentosDTO.LoteDeDepositos.CabecalhoDeLote loteDeDepositosCabecalhoDeLote(Lote lote)
        {
            // Desserialização do header de lote
            try
            {
                // Columns 16, 32-51, 57, 70 and 142-229 are never read. InscricaoDaEmpresa,
                // NomeDaEmpresa, FinalidadeDoLote and the other string fields keep their padding
                // and leading zeros exactly as they appear in the line.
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

                // WriteLine resolves to Debug.WriteLine through the static using. This echo and
                // the ones below it are compiled only into builds that define DEBUG, and they have
                // no effect on the returned value.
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
                // The message says file header although this is a batch header.
                throw new Exception($"Falha ao carregar o header do arquivo: {ex.Message}!");
            }
        }

        /// <summary>
        /// Only detail lines of segment A are read. Lines of any other segment in the same batch
        /// are skipped.
        /// </summary>
        private static
            List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito>
            loteDeDepositosDepositos(Lote lote)
        {
            // Desserialização dos depósitos
            try
            {
                // On success this list is never null. It is empty when the batch holds no segment
                // A detail.
                var depositos = new List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito>();

                // The Where filter runs lazily inside the loop, so a detail shorter than 14
                // characters throws here and is reported as a deposit failure. A kept line must
                // reach column 240. Money fields carry two implied decimals: if ToDecimal reads
                // 000000000012345 as 12345, ValorDoPagamento becomes 123.45. Either date falls
                // back to DateTime.Today, at midnight, when ToDateTime yields null.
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
                // No inner exception is passed, so the original exception type and stack trace are
                // not carried along with the message.
                throw new Exception($"Falha ao carregar depósito: {ex.Message}!");
            }
        }

        /// <summary>
        /// A batch with no trailer line leaves Rodape null, and this throws, wrapped as a trailer
        /// failure.
        /// </summary>
        private static
            RemessaDePagamentosDTO.LoteDeDepositos.RodapeDeLote loteDeDepositosRodapeDeLote(Lote lote)
        {
            // Trailler do lote
            try
            {
                // Only columns 0-7, 17-40 and 230-239 are read. ValorDosPagamentos spans 18 digits
                // with two implied decimals: if ToDecimal reads 000000000000050000 as 50000, the
                // total is 500.00.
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
                // The #,##0.00 format always shows two decimals and groups thousands with the
                // current culture's separators, so 1234.5 prints as 1,234.50 under an English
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
