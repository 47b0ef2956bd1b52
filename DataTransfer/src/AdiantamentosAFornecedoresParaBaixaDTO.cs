using Infra.TypeExtension;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Bean dos dados utilizados na pesquisa e seleção do adiantamento.
    /// </summary>
    public class AdiantamentosAFornecedoresParaBaixaDTO
    {
        public int IdEmpresa { get; set; }
        public int IdFornecedor { get; set; }
        public int IdContaDeAdiantamento { get; set; }
        public int IdContaContabil { get; set; }
        /// <summary>
        /// May be null until filled. Each entry repeats the account id with its company and
        /// supplier for grid display.
        /// </summary>
        public List<SaldoDTO> Saldos { get; set; }

        /// <summary>
        /// Bean auxiliar para formatação do saldo na grade.
        /// </summary>
        public class SaldoDTO
        {
            public int IdContaDeAdiantamento { get; set; }
            public EmpresaDTO Empresa { get; set; }
            public FornecedorDTO Fornecedor { get; set; }
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// Bean auxiliar. Todos os campos que a grade poderia precisar deverão estar no BD.
        /// </summary>
        public class EmpresaDTO
        {
            public int Id { get; set; }
            public string NomeFantasia { get; set; }
        }

        /// <summary>
        /// Bean auxiliar. Todos os campos que a grade poderia precisar deverão estar no BD.
        /// </summary>
        public class FornecedorDTO
        {
            public int Id { get; set; }
            public string Cnpj { get; set; }
            public string Cpf { get; set; }
            public string NomeFantasia { get; set; }
            public string NomeDoMunicipio { get; set; }
            public string SiglaDoEstado { get; set; }
            /// <summary>
            /// Prefers the CNPJ. Falls back to the CPF only when the CNPJ is null or empty, and may
            /// return null if both are.
            /// </summary>
            public string CnpjCpf => string.IsNullOrEmpty(Cnpj) ? Cpf : Cnpj;

            public string RaizDoCnpj
            {
                get
                {
                    // Null for a missing CNPJ or the all-zero literal. Only other values yield a
                    // root.
                    if (string.IsNullOrEmpty(Cnpj) || Cnpj == "00000000000000")
                        return null;
                    // Assumes Cnpj holds at least the characters Left(8) takes. Grouping by this
                    // root links establishments of one company.
                    return Cnpj.Left(8);
                }
            }
        }
    }
}
