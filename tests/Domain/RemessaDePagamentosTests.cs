/*
 * Round-trips a payment remittance. A DTO with a file header, one deposit lot, one lot of bank
 * slips and a file trailer is written by the serializer, split into lines and read back by the
 * CNAB 240 deserializer. The test then checks the fixed line width, the line count, and that
 * header, deposit, slip and trailer values survive the trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using Domain.Financeiro;
using Xunit;

namespace Tests.Domain
{
    public class RemessaDePagamentosTests
    {
        [Fact]
        public void APaymentFileWrittenForBancoDoBrasilReadsBackWithTheSameHeaderDepositsAndSlips()
        {
            // One date serves as both payment date and due date, so the read-back payment date can
            // be compared with it directly.
            var data = new DateTime(2026, 3, 31);
            // The beneficiary name is given in mixed case with an accent. The assertion further
            // down shows it comes back upper-case, without the accent and padded with spaces.
            var deposito = new RemessaDePagamentosDTO.LoteDeDepositos.Deposito
            {
                SegmentoA = new RemessaDePagamentosDTO.LoteDeDepositos.DepositoSegmentoA
                {
                    CodigoDoBanco = 1, CodigoDoLote = 1, NumeroDoRegistro = 1, CodigoDoBancoFavorecido = 1, CodigoDaAgenciaFavorecida = 1234, NumeroDaContaFavorecida = 56789,
                    NomeDoFavorecido = "José da Silva", NumeroDoDocumentoDoPagador = "7/15", DataDePagamento = data, TipoDeMoeda = "REA", ValorDoPagamento = 1234.56m,
                    InscricaoDoFavorecido = "12345678901", CodigoDaFinalidade = 5
                }
            };
            var titulo = new RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca
            {
                CodigoDoBanco = 1, CodigoDoLote = 2, NumeroDoRegistro = 1, CodigoDeBarras = "00193373700000001000500940144816060680935031", NomeDoFavorecido = "FORNECEDOR",
                TipoDeInscricaoDoFavorecido = "2", InscricaoDoFavorecido = "11.222.333/0001-81", DataDeVencimento = data, ValorNominalDoTitulo = 1m, DataDePagamento = data,
                ValorDoPagamento = 1m, SeuNumero = "8"
            };
            var remessa = new RemessaDePagamentosDTO
            {
                Cabecalho = new RemessaDePagamentosDTO.CabecalhoDeArquivo
                {
                    CodigoDoBanco = 1, VersaoDoLayout = 80, TipoDeInscricaoDaEmpresa = 2, InscricaoDaEmpresa = "11222333000181", CodigoDaAgencia = 4321,
                    NumeroDaContaCorrente = 12345, DigitoVerificadorDaConta = "6", NomeDaEmpresa = "Fazenda Exemplo", NomeDoBanco = "BANCO DO BRASIL", CodigoRemessaRetorno = 1,
                    DataEHoraDaGeracao = new DateTime(2026, 3, 30, 14, 5, 0)
                },
                LoteDeDepositosProprioBanco = new RemessaDePagamentosDTO.LoteDeDepositos
                {
                    Cabecalho = new RemessaDePagamentosDTO.LoteDeDepositos.CabecalhoDeLote { CodigoDoBanco = 1, CodigoDoLote = 1, TipoDeOperacao = "C", TipoDePagamento = 20, FormaDePagamento = FormaDePagamentoItauVO.CreditoEmContaCorrenteProprioBanco.Codigo, VersaoDoLayout = 40 },
                    Depositos = new List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito> { deposito },
                    Rodape = new RemessaDePagamentosDTO.LoteDeDepositos.RodapeDeLote { CodigoDoBanco = 1, CodigoDoLote = 1, QuantidadeDeRegistros = 3, ValorDosPagamentos = 1234.56m }
                },
                LotesDeTitulos = new List<RemessaDePagamentosDTO.LoteDeTitulos>
                {
                    new RemessaDePagamentosDTO.LoteDeTitulos
                    {
                        Cabecalho = new RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote { CodigoDoBanco = 1, CodigoDoLote = 2, TipoDeOperacao = "C", TipoDePagamento = 20, FormaDePagamento = FormaDePagamentoItauVO.TitulosProprioBanco.Codigo, VersaoDoLayout = 30 },
                        TitulosEmCobranca = new List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca> { titulo },
                        Rodape = new RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote { CodigoDoBanco = 1, CodigoDoLote = 2, QuantidadeDeRegistros = 4, ValorDosPagamentos = 1m }
                    }
                },
                Rodape = new RemessaDePagamentosDTO.RodapeDeArquivo { CodigoDoBanco = 1, QuantidadeDeLotes = 2, QuantidadeDeRegistros = 9 }
            };

            // Serializa returns the whole file as one string with CRLF line breaks.
            // RemoveEmptyEntries drops the empty piece a final CRLF would leave, so only real
            // records reach the deserializer and the line count.
            var arquivo = new RemessaDePagamentosBBSerializer().Serializa(remessa).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            var lido = new RemessaDePagamentosDeserializer().DeserializaCnab240(arquivo);

            // Every record must be exactly 240 characters, the fixed width of the layout the
            // deserializer reads.
            Assert.All(arquivo, linha => Assert.Equal(240, linha.Length));
            // Nine lines match the counts set in the DTO: 1 file header + 3 records in the deposit
            // lot + 4 in the slip lot + 1 file trailer = 9, the same total the file trailer
            // declares.
            Assert.Equal(9, arquivo.Length);
            Assert.Equal("11222333000181", lido.Cabecalho.InscricaoDaEmpresa);
            // The date and time of generation must survive together, not just the date.
            Assert.Equal(new DateTime(2026, 3, 30, 14, 5, 0), lido.Cabecalho.DataEHoraDaGeracao);
            var a = lido.LoteDeDepositosProprioBanco.Depositos.Single().SegmentoA;
            // Trim strips the padding of the fixed-width name field before comparing.
            Assert.Equal("JOSE DA SILVA", a.NomeDoFavorecido.Trim());
            Assert.Equal(1234.56m, a.ValorDoPagamento);
            Assert.Equal(data, a.DataDePagamento);
            Assert.Equal(1234.56m, lido.LoteDeDepositosProprioBanco.Rodape.ValorDosPagamentos);
            var j = lido.LotesDeTitulos.Single().TitulosEmCobranca.Single();
            // The bar code string is compared verbatim with the one written.
            Assert.Equal(titulo.CodigoDeBarras, j.CodigoDeBarras);
            Assert.Equal(1m, j.ValorDoPagamento);
            Assert.Equal(2, lido.Rodape.QuantidadeDeLotes);
            Assert.Equal(9, lido.Rodape.QuantidadeDeRegistros);
        }
    }
}
