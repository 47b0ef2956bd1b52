/*
 * Turns the raw file trailer line into a RodapeDeArquivo: bank code, batch code, record type,
 * batch count and record count. It logs each field and wraps any failure in an exception with a
 * trailer-specific message.
 */
using System;
using System.Diagnostics;
using DataTransfer.DTO;
using Infra.TypeExtension;
using static System.DateTime;

namespace Domain.Financeiro
{
    public partial class RemessaDePagamentosDeserializer
    {
        private static
            RemessaDePagamentosDTO.RodapeDeArquivo rodapeDeArquivo(ref Arquivo a)
        {
            // Trailler do arquivo
            try
            {
                // The line needs at least 29 characters. Each count is six digits, for example
                // "000003" at indices 17-22 becomes 3 batches. A null Rodape also lands in the
                // catch.
                var rodape = new RemessaDePagamentosDTO.RodapeDeArquivo
                {
                    CodigoDoBanco = a.Rodape.Substring(0, 3).ToInt(),
                    CodigoDoLote = a.Rodape.Substring(3, 4).ToInt(),
                    TipoDeRegistro = a.Rodape.Substring(7, 1).ToInt(),
                    QuantidadeDeLotes = a.Rodape.Substring(17, 6).ToInt(),
                    QuantidadeDeRegistros = a.Rodape.Substring(23, 6).ToInt()
                };

                // Debug.WriteLine output exists only in builds with DEBUG defined.
                Debug.WriteLine($"Código do banco: {rodape.CodigoDoBanco}");

                Debug.WriteLine($"Código do lote: {rodape.CodigoDoLote}");

                Debug.WriteLine($"Tipo de registro: {rodape.TipoDeRegistro}");

                Debug.WriteLine($"Quantidade de lotes: {rodape.QuantidadeDeLotes}");
                Debug.WriteLine($"Quantidade de registros: {rodape.QuantidadeDeRegistros}");

                return rodape;
            }
            catch (Exception ex)
            {
                // Only the inner message survives, prefixed so the caller knows the trailer
                // failed.
                throw new Exception($"Falha ao carregar o trailer do arquivo: {ex.Message}!");
            }
        }
    }
}
