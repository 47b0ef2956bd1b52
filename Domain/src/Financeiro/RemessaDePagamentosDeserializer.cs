/*
 * Reads a CNAB 240 payment remittance, given as text lines, into a RemessaDePagamentosDTO.
 * carregaArquivo first groups the lines by the record type digit at index 7 into a file header,
 * batches holding their detail lines and trailers, and a file trailer. The first three characters
 * of the file header then pick a bank. That bank's routine builds the DTO from the grouped
 * Arquivo, using the header and trailer parsers of this partial class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Constants;
using Constants.VO;
using DataTransfer.DTO;
using Infra.TypeExtension;
using static System.DateTime;
using static System.Diagnostics.Debug;

namespace Domain.Financeiro
{
    public partial class RemessaDePagamentosDeserializer
    {
        #region Classes auxiliares

        /// <summary>
        /// Holds raw, unparsed lines. Cabecalho and Rodape stay null when the input has no type 0
        /// or type 9 line.
        /// </summary>
        private class Arquivo
        {
            public string Cabecalho { get; set; }
            public List<Lote> Lotes { get; set; } = new List<Lote>();
            public string Rodape { get; set; }
        }

        /// <summary>
        /// One batch. FormaDePagamento comes from indices 11-12 of the batch header and lets the
        /// bank routines select batches by payment method.
        /// </summary>
        private class Lote
        {
            public string Cabecalho { get; set; }
            public List<string> Detalhes { get; set; } = new List<string>();
            public int FormaDePagamento { get; set; }
            public string Rodape { get; set; }
        }

        #endregion

        /// <summary>
        /// Throws when the bank lookup returns null. For example, a header starting "999..." gives
        /// codigoDoBanco "999", and that code is passed to Banco.
        /// </summary>
        public RemessaDePagamentosDTO DeserializaCnab240(string[] linhas)
        {
            var arquivo = carregaArquivo(linhas);

            // Needs arquivo.Cabecalho to be set, so the input must contain a line whose index 7 is
            // '0'.
            var codigoDoBanco = arquivo.Cabecalho.Left(3);

            var banco = Constants.Constants.Bancos.Banco(codigoDoBanco);

            if (banco == null)
                throw new Exception($"Sem suporte a essa operação para o banco {codigoDoBanco}!");

            if (banco == Constants.Constants.Bancos.Itau)
                return deserializaCnab240Itau(arquivo);
            if (banco == Constants.Constants.Bancos.BancoDoBrasil)
                return deserializaCnab240BancoDoBrasil(arquivo);
            if (banco == Constants.Constants.Bancos.Bradesco)
                return deserializaCnab240Bradesco(arquivo);

            // A bank that the lookup recognizes but that matches none of the three comparisons
            // above yields null, not an exception.
            return null;
        }

        /// <summary>
        /// Single pass over the lines in order. Detail lines and batch trailers attach to the most
        /// recent batch header, so a type 1 line must come before them. Type codes other than 0, 1,
        /// 3, 5 and 9 are skipped. A later type 0 or type 9 line overwrites an earlier one. Any
        /// line shorter than eight characters throws from Substring.
        /// </summary>
        private Arquivo carregaArquivo(IEnumerable<string> linhas)
        {
            var arquivo = new Arquivo { Lotes = new List<Lote>() };

            Lote lote = null;

            foreach (var linha in linhas)
                switch (linha.Substring(7, 1).ToInt())
                {
                    case 0: // Header de arquivo
                        arquivo.Cabecalho = linha;
                        break;
                    case 1: // Header de lote
                        // If indices 11-12 of this line are "41", FormaDePagamento is 41.
                        lote = new Lote
                        {
                            Cabecalho = linha,
                            FormaDePagamento = linha.Substring(11, 2).ToInt(),
                            Detalhes = new List<string>()
                        };
                        arquivo.Lotes.Add(lote);
                        break;
                    case 3: // Detalhe
                        lote.Detalhes.Add(linha);
                        break;
                    case 5: // Trailer de lote
                        lote.Rodape = linha;
                        break;
                    case 9: // Trailer de arquivo
                        arquivo.Rodape = linha;
                        break;
                }

            return arquivo;
        }

        /// <summary>
        /// The object initializer runs left to right: header, then the own-bank credit batch and
        /// the TED batch, each selected by its payment-method code, then the title batches, then
        /// the trailer.
        /// </summary>
        private RemessaDePagamentosDTO deserializaCnab240Itau(Arquivo arquivo)
        {
            // Montagem do DTO
            var remessa = new RemessaDePagamentosDTO
            {
                Cabecalho = cabecalhoDeArquivo(ref arquivo),

                LoteDeDepositosProprioBanco =
                    loteDeDepositos(FormaDePagamentoItauVO.CreditoEmContaCorrenteProprioBanco.Codigo, ref arquivo),

                LoteDeTed = loteDeDepositos(FormaDePagamentoItauVO.TedOutroTitular.Codigo, ref arquivo),

                LotesDeTitulos = lotesDeTitulos(ref arquivo),

                Rodape = rodapeDeArquivo(ref arquivo)
            };

            return remessa;
        }

        /// <summary>
        /// Same DTO shape as the Itaú path, built through the "2" routines.
        /// </summary>
        private RemessaDePagamentosDTO deserializaCnab240BancoDoBrasil(Arquivo arquivo)
        {
            // Montagem do DTO
            var remessa = new RemessaDePagamentosDTO
            {
                Cabecalho = cabecalhoDeArquivo2(ref arquivo),

                LoteDeDepositosProprioBanco =
                    loteDeDepositos2(FormaDePagamentoItauVO.CreditoEmContaCorrenteProprioBanco.Codigo, ref arquivo),

                LoteDeTed = loteDeDepositos2(FormaDePagamentoItauVO.TedOutroTitular.Codigo, ref arquivo),

                LotesDeTitulos = lotesDeTitulos2(ref arquivo),

                Rodape = rodapeDeArquivo2(ref arquivo)
            };

            return remessa;
        }

        /// <summary>
        /// Always throws, so Bradesco files are recognized by the bank lookup but never turned into
        /// a DTO.
        /// </summary>
        private RemessaDePagamentosDTO deserializaCnab240Bradesco(Arquivo arquivo)
        {
            throw new Exception("Operação indisponível para o Bradesco!");
        }
    }
}
