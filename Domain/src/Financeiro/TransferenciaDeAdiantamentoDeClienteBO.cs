/*
 * Builds accounting entries that move a customer advance, either between two customers of one
 * company or from one company to another. State comes from a transfer DTO through the constructor,
 * which sets the repository first. The fiscal year, the advances account, the transit account and
 * the intercompany loan contract are then fetched lazily from that repository and cached in
 * fields. TransfereAdiantamentoEntreClientes returns one entry. TransfereAdiantamentoEntreEmpresas
 * returns an origin entry and a destination entry, built in that order because the destination
 * entry reads the contract field that the origin entry fills through the property.
 */
using Domain.ContabilidadeGerencial;
using System;
using System.Collections.Generic;
using static Domain.ContabilidadeGerencial.LancamentoContabilBO;

namespace Domain.Financeiro
{
    public class TransferenciaDeAdiantamentoDeClienteBO : BasicBO
    {
        /// <summary>
        /// Caches filled by the lazy getters below; once non-null they are returned as they are,
        /// without a new lookup.
        /// </summary>
        AnoAgricolaBO anoAgricola;
        ContaContabilBO contaDeAdiantamentos, contaTransitoria;
        ContratoDeMutuoBO contratoDeMutuo;
        DateTime dataReferencia;
        int idEmpresaDeOrigem, idEmpresaDeDestino, idClienteDeOrigem, idClienteDeDestino;
        decimal valor;

        public DateTime DataReferencia
        {
            get => dataReferencia; set
            {
                if (DateTime.Equals(dataReferencia, value)) return;
                dataReferencia = value;
                // Also signals AnoAgricola, since the fiscal year is looked up from this date.
                Notify(PropertyNames.AnoAgricola);
                Notify(PropertyNames.DataReferencia);
            }
        }
        public int IdEmpresaDeOrigem
        {
            get => idEmpresaDeOrigem; set
            {
                if (idEmpresaDeOrigem == value) return;
                idEmpresaDeOrigem = value;
                // Also signals ContratoDeMutuo, since the contract lookup uses both company ids.
                Notify(PropertyNames.ContratoDeMutuo);
                Notify(PropertyNames.IdEmpresaDeOrigem);
            }
        }
        public int IdEmpresaDeDestino
        {
            get => idEmpresaDeDestino; set
            {
                if (idEmpresaDeDestino == value) return;
                idEmpresaDeDestino = value;
                Notify(PropertyNames.ContratoDeMutuo);
                Notify(PropertyNames.IdEmpresaDeDestino);
            }
        }
        public int IdClienteDeOrigem
        {
            get => idClienteDeOrigem; set
            {
                if (idClienteDeOrigem == value) return;
                idClienteDeOrigem = value;
                Notify(PropertyNames.IdClienteDeOrigem);
            }
        }
        public int IdClienteDeDestino
        {
            get => idClienteDeDestino; set
            {
                if (idClienteDeDestino == value) return;
                idClienteDeDestino = value;
                Notify(PropertyNames.IdClienteDeDestino);
            }
        }
        public decimal Valor
        {
            get => valor; set
            {
                if (decimal.Equals(valor, value)) return;
                valor = value;
                Notify(PropertyNames.Valor);
            }
        }

        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                // On first read, looks up the fiscal year containing DataReferencia and throws if
                // none exists; the loaded object receives this repository only when it has none of
                // its own.
                if (this.anoAgricola != null) return this.anoAgricola;
                anoAgricola = repositorio.AnosAgricolas.ConsultaAno(DataReferencia);
                if (anoAgricola == null) throw new Exception("Ano não encontrado!");
                anoAgricola.Repositorio = anoAgricola.Repositorio ?? repositorio;
                return anoAgricola;
            }
        }
        public ContaContabilBO ContaDeAdiantamentos
        {
            get
            {
                if (contaDeAdiantamentos != null) return contaDeAdiantamentos;
                // Loaded by a fixed parameter key and throws when that key is not configured, so
                // both transfer methods fail before returning any entry.
                contaDeAdiantamentos = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES");
                if (contaDeAdiantamentos == null) throw new Exception("Conta contábil de adiantamentos de clientes não parametrizada!");
                contaDeAdiantamentos.Repositorio = contaDeAdiantamentos.Repositorio ?? repositorio;
                return contaDeAdiantamentos;
            }
        }
        public ContaContabilBO ContaTransitoria
        {
            get
            {
                if (contaTransitoria != null) return contaTransitoria;
                // Only reached when no loan contract exists between the two companies.
                contaTransitoria = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_TRANSFERENCIAS");
                if (contaTransitoria == null) throw new Exception("Conta transitória não parametrizada!");
                contaTransitoria.Repositorio = contaTransitoria.Repositorio ?? repositorio;
                return contaTransitoria;
            }
        }
        public ContratoDeMutuoBO ContratoDeMutuo
        {
            get
            {
                // Tries the pair with the origin company first, then the reversed pair. It returns
                // null if neither exists, and since null is what stays in the field, each later
                // read repeats both lookups.
                if (contratoDeMutuo != null) return contratoDeMutuo;
                contratoDeMutuo = repositorio.ContratosDeMutuo.ConsultaContrato(IdEmpresaDeOrigem, IdEmpresaDeDestino);
                if (contratoDeMutuo != null)
                {
                    contratoDeMutuo.Repositorio = contratoDeMutuo.Repositorio ?? repositorio;
                    return contratoDeMutuo;
                }
                contratoDeMutuo = repositorio.ContratosDeMutuo.ConsultaContrato(IdEmpresaDeDestino, IdEmpresaDeOrigem);
                if (contratoDeMutuo != null)
                    contratoDeMutuo.Repositorio = contratoDeMutuo.Repositorio ?? repositorio;

                return contratoDeMutuo;

            }
        }

        public TransferenciaDeAdiantamentoDeClienteBO()
        {

        }

        public TransferenciaDeAdiantamentoDeClienteBO(Domain.interfaces.IRepositorio repositorio, DataTransfer.DTO.TransferenciaDeAdiantamentoDeClienteDTO transferenciaDTO)
        {
            // The repository is set before the other properties so the lazy getters can query it;
            // the parameterless constructor does not set it.
            this.Repositorio = repositorio;
            this.DataReferencia = transferenciaDTO.DataReferencia;
            this.IdClienteDeOrigem = transferenciaDTO.IdClienteDeOrigem;
            this.IdClienteDeDestino = transferenciaDTO.IdClienteDeDestino;
            this.IdEmpresaDeOrigem = transferenciaDTO.IdEmpresaDeOrigem;
            this.IdEmpresaDeDestino = transferenciaDTO.IdEmpresaDeDestino;
            this.Valor = transferenciaDTO.Valor;
        }

        /// <summary>
        /// Books one entry in the origin company: the advances account is debited for the origin
        /// customer and credited for the destination customer by the same Valor, so the entry
        /// balances. For example, Valor 500 gives a debit of 500 to customer A and a credit of 500
        /// to customer B on that one account.
        /// </summary>
        public LancamentoContabilBO TransfereAdiantamentoEntreClientes()
        {
            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = DataReferencia,
                Historico = "TRANSFERÊNCIA DE ADIANTAMENTO ENTRE CLIENTES",
                IdAnoAgricola = AnoAgricola.Id,
                IdEmpresa = IdEmpresaDeOrigem,
                Origem = "Manual",
                Repositorio = repositorio,
                Valor = Valor
            };
            var debito = new Partida
            {
                IdClienteFornecedor = IdClienteDeOrigem,
                IdContaContabil = ContaDeAdiantamentos.Id,
                ValorDebito = Valor
            };
            lancamento.AdicionaPartida(debito);
            var credito = new Partida
            {
                IdClienteFornecedor = IdClienteDeDestino,
                IdContaContabil = contaDeAdiantamentos.Id,
                ValorCredito = Valor
            };
            lancamento.AdicionaPartida(credito);

            return lancamento;
        }

        public List<LancamentoContabilBO> TransfereAdiantamentoEntreEmpresas()
        {
            // The origin entry has to be created first: it reads the ContratoDeMutuo property,
            // which fills the field that the destination entry then reads directly.
            return new List<LancamentoContabilBO>
            {
                criaLancamentoDeOrigem(),
                criaLancamentoDeDestino()
            };
        }

        /// <summary>
        /// Origin company side: debits the customer's advance and credits either the loan contract
        /// account or the transit account.
        /// </summary>
        private LancamentoContabilBO criaLancamentoDeOrigem()
        {
            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = DataReferencia,
                Historico = "TRANSFERÊNCIA DE ADIANTAMENTO DE CLIENTE ENTRE EMPRESAS",
                IdAnoAgricola = AnoAgricola.Id,
                IdEmpresa = IdEmpresaDeOrigem,
                Origem = "Manual",
                Repositorio = repositorio,
                Valor = Valor
            };
            var debito = new Partida
            {
                IdClienteFornecedor = IdClienteDeOrigem,
                IdContaContabil = ContaDeAdiantamentos.Id,
                ValorDebito = Valor
            };
            lancamento.AdicionaPartida(debito);
            // Reads the contract through the property, which also fills the field. If no contract
            // exists, the transit account is used. When a contract exists, the
            // account is taken from the side opposite the origin company's role in that contract.
            var credito = new Partida
            {
                IdContaContabil = ContratoDeMutuo == null ? ContaTransitoria.Id :
                    contratoDeMutuo.IdCedente == IdEmpresaDeOrigem ? contratoDeMutuo.IdContaContabilFavorecido :
                    contratoDeMutuo.IdContaContabilCedente,
                ValorCredito = Valor
            };
            lancamento.AdicionaPartida(credito);

            return lancamento;
        }

        private LancamentoContabilBO criaLancamentoDeDestino()
        {
            // Destination company side, mirroring the origin entry with debit and credit swapped.
            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = DataReferencia,
                Historico = "TRANSFERÊNCIA DE ADIANTAMENTO DE CLIENTE ENTRE EMPRESAS",
                IdAnoAgricola = AnoAgricola.Id,
                IdEmpresa = IdEmpresaDeDestino,
                Origem = "Manual",
                Repositorio = repositorio,
                Valor = Valor
            };
            // Uses the same expression as the origin credit, so both companies book against the
            // same account. With a contract whose IdCedente is 1 and origin company 1, both
            // entries use IdContaContabilFavorecido. With origin 2 as the favored company, both
            // use IdContaContabilCedente. With no contract, both use the transit account.
            var debito = new Partida
            {
                IdContaContabil = contratoDeMutuo == null ? ContaTransitoria.Id :
                    contratoDeMutuo.IdCedente == IdEmpresaDeOrigem ? contratoDeMutuo.IdContaContabilFavorecido :
                    contratoDeMutuo.IdContaContabilCedente,
                ValorDebito = Valor
            };
            lancamento.AdicionaPartida(debito);
            // Credits the advances account in the destination company under IdClienteDeOrigem, the
            // same customer id that the origin entry debits.
            var credito = new Partida
            {
                IdClienteFornecedor = IdClienteDeOrigem,
                IdContaContabil = ContaDeAdiantamentos.Id,
                ValorCredito = Valor
            };
            lancamento.AdicionaPartida(credito);

            return lancamento;
        }
    }
}
