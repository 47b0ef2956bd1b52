/*
 * Represents an advance account kept for a titular, with a name, a company, a ledger account and
 * an active flag. It loads the supplier record for IdTitular from repositorio on first use and
 * caches it, and changing IdTitular discards that cache so the next read queries again.
 * DataDaUltimaBaixa asks the repository for the latest write-off on every read and does not cache
 * it. Atualiza applies a ContaDeAdiantamentoDTO through the setters, including the row timestamp.
 */
using Constants.Enums;

namespace Domain.Financeiro
{
    using System;
    using DataTransfer.DTO;

    public class ContaDeAdiantamentoBO : BasicBO
    {
        private int? idTitular;
        public int? IdTitular
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idTitular;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Lifted int? equality treats null and null as equal and treats null against a
                // number as different, so setting a first titular and clearing one both count as
                // changes.
                if ((this.idTitular == value))
                {
                    return;
                }

                this.idTitular = value;
                // Both Fornecedor and IdTitular are announced because the supplier depends on the
                // titular id. The cached object is then dropped, so a later Fornecedor read loads
                // the supplier for the new id.
                this.OnPropertyChanged(JsonLabels.Fornecedor);
                this.OnPropertyChanged(JsonLabels.IdTitular);
                this.fornecedor = null;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string nome;
        public string Nome
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.nome;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (string.Equals(this.nome, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.nome = value;
                this.OnPropertyChanged(JsonLabels.Nome);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int idEmpresa;
        public int IdEmpresa
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idEmpresa;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if ((this.idEmpresa == value))
                {
                    return;
                }

                this.idEmpresa = value;
                this.OnPropertyChanged(JsonLabels.IdEmpresa);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int idContaContabil;
        public int IdContaContabil
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idContaContabil;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if ((this.idContaContabil == value))
                {
                    return;
                }

                this.idContaContabil = value;
                this.OnPropertyChanged(JsonLabels.IdContaContabil);
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool ativa;
        public bool Ativa
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.ativa;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if ((this.ativa == value))
                {
                    return;
                }

                this.ativa = value;
                this.OnPropertyChanged(JsonLabels.Ativa);
            }
        }

        private ClienteFornecedorBO fornecedor;
        public ClienteFornecedorBO Fornecedor
        {
            get
            {
                // A cached supplier is returned as it is, however long ago it was loaded; only a
                // change to IdTitular clears it.
                if (fornecedor != null)
                {
                    return fornecedor;
                }

                if ((!idTitular.HasValue))
                {
                    throw new Exception("Fornecedor não determinado!");
                }

                // The lookup result goes straight into the cache. When it is null the field stays
                // null, so the exception below is raised and the lookup is retried on every later
                // read.
                fornecedor = repositorio.ClientesFornecedores.Consulta(idTitular.Value);
                if (fornecedor == null)
                {
                    throw new Exception("Fornecedor não encontrado!");
                }

                // Gives the loaded supplier this account's repository only when it has none of its
                // own, keeping any repository it already carries.
                fornecedor.Repositorio = (fornecedor.Repositorio ?? repositorio);
                return fornecedor;
            }
        }

        public DateTime? DataDaUltimaBaixa
        {
            get
            {
                if (repositorio == null)
                {
                    throw new Exception("Falha no acesso ao repositório de contas de adiantamento!");
                }

                // Queried on each access with this account's Id; when no write-off exists, the
                // null-conditional operator yields null instead of throwing.
                AdiantamentoAFornecedorBO ultimaBaixa = repositorio.AdiantamentosAFornecedores.ConsultaUltimaBaixa(Id);
                return ultimaBaixa?.Data;
            }
        }

        /// <summary>
        /// Nome is not copied here and keeps its current value. IdTitular is assigned through its
        /// setter, so a different titular also clears the cached supplier.
        /// </summary>
        public void Atualiza(ContaDeAdiantamentoDTO contaDTO)
        {
            this.Ativa = contaDTO.Ativa;
            this.IdContaContabil = contaDTO.IdContaContabil;
            this.IdEmpresa = contaDTO.IdEmpresa;
            this.IdTitular = contaDTO.IdTitular;
            this.TimeStamp = contaDTO.TimeStamp;
        }
    }
}
