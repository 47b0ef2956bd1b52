/*
 * Bundles a file name, two ids and a transaction date as plain settable properties, with no
 * validation.
 */
using System;

namespace DataTransfer.DTO
{
    public class ParametrosDeImportacaoDeDadosDTO
    {
        public string NomeDoArquivo { get; set; }
        public int IdUnidadeDeNegocio { get; set; }
        public int IdContaContabil { get; set; }
        public DateTime DataDaTransacao { get; set; }
    }
}
