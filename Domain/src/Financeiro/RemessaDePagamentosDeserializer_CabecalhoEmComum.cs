/*
 * Turns the raw file header line into a CabecalhoDeArquivo by reading fixed zero-based offsets. It
 * then writes each field to debug output. Any failure while slicing or converting is wrapped in a
 * single exception that carries the original message.
 */
using System;
using System.Diagnostics;
using DataTransfer.DTO;
using Infra.TypeExtension;
using static System.DateTime;
using static System.Diagnostics.Debug;

namespace Domain.Financeiro
{
    public partial class RemessaDePagamentosDeserializer
    {
        /// <summary>
        /// Substring(start, length) is zero-based, so Substring(143, 14) reads characters 144 to
        /// 157. The header therefore needs at least 157 characters, or an
        /// ArgumentOutOfRangeException reaches the catch. A null header fails the same way. The
        /// generation stamp is read as day, month, year, hour, minute and second. When ToDateTime
        /// yields null, the current date is used in its place.
        /// </summary>
        private static
            RemessaDePagamentosDTO.CabecalhoDeArquivo cabecalhoDeArquivo(ref Arquivo a)
        {
            // Desserialização do header de arquivo
            try
            {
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

                // WriteLine here is Debug.WriteLine through the static using. Its calls are
                // dropped unless DEBUG is defined, so these lines do not affect the returned
                // value.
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
                WriteLine($"Data e hora da geração: {cabecalho.DataEHoraDaGeracao:dd/MM/yyyy HH:mm:ss}");

                return cabecalho;
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception. Its message embeds the original one but not
                // its type or stack trace.
                throw new Exception($"Falha ao carregar o header do arquivo: {ex.Message}!");
            }
        }
    }
}
