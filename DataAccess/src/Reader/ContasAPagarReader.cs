/*
 * Builds the accounts-payable report: it loads the payable items, then enriches each item with
 * supplier data before returning one shared report object. ListaContasAPagar fixes the call order:
 * items are loaded first, and every carrega step then walks relatorio.Itens and writes into those
 * same items. The carrega steps add advance balances, category ids, bank data, payroll check
 * status and the debit and credit ledger accounts. Which ledger columns are filled, and whether
 * observations are kept, depends on the current user's column preferences. Debit and credit
 * accounts share one dictionary on the report, so the debit step has to run before the credit
 * step.
 */
using DataAccess.Context;
using DataAccess.DBView;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using Infra;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace DataAccess.Reader
{
    public partial class ContasAPagarReader : BasicReader
    {
        private readonly IRepositorio repositorio = new Repositorio();
        /// <summary>
        /// The same report instance is refilled and returned on every call, so data left by an
        /// earlier call stays on it unless a step overwrites it.
        /// </summary>
        private readonly ContasAPagarDTO relatorio = new ContasAPagarDTO();

        /// <summary>
        /// One advance balance, tagged with the supplier's id and CNPJ so that balances can be
        /// summed either per supplier or per CNPJ root.
        /// </summary>
        private class SaldoDeAdiantamento
        {
            public int IdFornecedor { get; set; }
            private string cnpj;
            private string raizDoCnpj;
            public string Cnpj
            {
                get
                {
                    return cnpj;
                }
                set
                {
                    cnpj = value;
                    // Clears the cached root so that RaizDoCnpj recomputes it from the new CNPJ.
                    raizDoCnpj = null;
                }
            }
            public decimal Valor { get; set; }
            /// <summary>
            /// Returns the first eight characters of the CNPJ, for example "12345678000190" gives
            /// "12345678". It returns null for an empty CNPJ or a root of eight zeros, and those
            /// suppliers are then matched only by id. A null result is not cached.
            /// </summary>
            public string RaizDoCnpj
            {
                get
                {
                    if (raizDoCnpj != null) return raizDoCnpj;
                    if (string.IsNullOrEmpty(Cnpj)) return null;
                    if (Cnpj.Left(8) == "00000000") return null;
                    raizDoCnpj = Cnpj.Left(8);
                    return raizDoCnpj;
                }
            }
        }
        private class ContaCorrente
        {
            public int IdConta { get; set; }
            public int IdFornecedor { get; set; }
            public int IdBanco { get; set; }
            public string CodigoBanco { get; set; }
            public string NomeBanco { get; set; }
        }
        private class SituacaoDeConferenciaDeFolhaDePagamento
        {
            public int IdContaAPagar { get; set; }
            public bool IsConferida { get; set; }
        }

        /// <summary>
        /// Reads the system parameter again on every access, and ListaContasAPagar reads it once
        /// per call.
        /// </summary>
        public bool DispensarConfFolha
        {
            get
            {
                return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("DISPENSAR_CONF_FOLHA");
            }
        }

        private FiltroContasAPagarDTO filtro;
        private List<PreferenciaDeColunaBO> preferenciasDeColunas;

        /// <summary>
        /// Loads the preferences only once per reader instance. When there is no session user it
        /// uses user id 0.
        /// </summary>
        public List<PreferenciaDeColunaBO> PreferenciasDeColunas
        {
            get
            {
                if (preferenciasDeColunas != null) return preferenciasDeColunas;
                var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
                preferenciasDeColunas = repositorio.PreferenciasDeColunas.Lista(usuario?.Id ?? 0, "ContasAPagarView");
                repositorio.Associa(preferenciasDeColunas);
                return preferenciasDeColunas;
            }
        }

        /// <summary>
        /// A column without a saved preference counts as hidden, and the same rule holds for the
        /// two ledger-account properties below.
        /// </summary>
        public bool IsObservacoesVisivel
        {
            get
            {
                var coluna = PreferenciasDeColunas.FirstOrDefault(p => p.NomeDaColuna == "Observacoes");
                return coluna?.IsVisivel ?? false;
            }
        }

        public bool IsContaDebitoVisivel
        {
            get
            {
                var coluna = PreferenciasDeColunas.FirstOrDefault(p => p.NomeDaColuna == "DescricaoDaContaDebito");
                return coluna?.IsVisivel ?? false;
            }
        }

        public bool IsContaCreditoVisivel
        {
            get
            {
                var coluna = PreferenciasDeColunas.FirstOrDefault(p => p.NomeDaColuna == "DescricaoDaContaCredito");
                return coluna?.IsVisivel ?? false;
            }
        }

        /// <summary>
        /// Keeps the filter in a field so the item query can read it. The payroll check step runs
        /// only when it is not waived by parameter and at least one item comes from "Folha Pgto".
        /// Observations are cleared after all loading, and Normaliza runs last on the finished
        /// report.
        /// </summary>
        public ContasAPagarDTO ListaContasAPagar(FiltroContasAPagarDTO filtro)
        {
            this.filtro = filtro;
            relatorio.Itens = recuperaContasAPagar();
            carregaAdiantamentos(recuperaAdiantamentos());
            carregaCategorias();
            carregaContasCorrentes(recuperaContaCorrentes());
            if (!DispensarConfFolha && relatorio.Itens.Any(c => c.Origem == "Folha Pgto"))
                carregaSituacaoDeConferenciaDasFolhasDePagamento(recuperaSituacaoDeConferenciaDasFolhasDePagamento());
            if (IsContaDebitoVisivel) carregaDebitosContabeis();
            if (IsContaCreditoVisivel) carregaCreditosContabeis();
            if (!IsObservacoesVisivel) removeObservacoes();
            relatorio.Normaliza();

            return relatorio;
        }

        /// <summary>
        /// Same pipeline for an explicit list of ids, except that it does not set the filter and
        /// never loads the payroll check status.
        /// </summary>
        public ContasAPagarDTO ListaContasAPagar(List<int> idsContasAPagar)
        {
            relatorio.Itens = recuperaContasAPagar(idsContasAPagar);
            carregaAdiantamentos(recuperaAdiantamentos());
            carregaCategorias();
            carregaContasCorrentes(recuperaContaCorrentes());
            if (IsContaDebitoVisivel) carregaDebitosContabeis();
            if (IsContaCreditoVisivel) carregaCreditosContabeis();
            if (!IsObservacoesVisivel) removeObservacoes();
            relatorio.Normaliza();

            return relatorio;
        }

        /// <summary>
        /// The inner join on bank id drops any account whose bank row is missing. It reads the
        /// accounts of all suppliers, not only those of the listed items.
        /// </summary>
        private List<ContaCorrente> recuperaContaCorrentes()
        {
            var contas = base.Db.GetTable<ContaCorrenteDeClienteFornecedorEntity>();
            var bancos = base.Db.GetTable<Banco>();
            var query = contas.Join(bancos, conta => conta.IdBanco, banco => banco.Id, (conta, banco) => new ContaCorrente
            {
                CodigoBanco = banco.Codigo,
                IdBanco = conta.IdBanco,
                IdConta = conta.Id,
                IdFornecedor = conta.IdClienteFornecedor,
                NomeBanco = banco.Nome
            });
            return query.ToList();
        }

        /// <summary>
        /// An item gets the total for its supplier's CNPJ root when there is one, otherwise the
        /// total for its supplier id. For example, suppliers 1 and 2 share root 12345678 with
        /// advances of 100 and 50, so items of either supplier get 150. An item with no match keeps
        /// its current value.
        /// </summary>
        private void carregaAdiantamentos(IEnumerable<SaldoDeAdiantamento> adiantamentos)
        {
            var adiantamentosPorCredor = adiantamentos
                .GroupBy(a => a.IdFornecedor)
                .Select(grupo => new { IdFornecedor = grupo.Key, Valor = grupo.Sum(a => a.Valor) });
            var adiantamentosPorCredorRaiz = adiantamentos
                .Where(a => a.RaizDoCnpj != null)
                .GroupBy(a => a.RaizDoCnpj)
                .Select(grupo => new { RaizDoCnpj = grupo.Key, Valor = grupo.Sum(a => a.Valor) });
            // Both keys are unique after the GroupBy, so ToDictionary cannot throw on duplicate
            // keys here.
            var somaDosAdiantamentosPorCredor = adiantamentosPorCredor.ToDictionary(a => a.IdFornecedor);
            var somaDosAdiantamentosPorCredorRaiz = adiantamentosPorCredorRaiz.ToDictionary(a => a.RaizDoCnpj);

            foreach (var item in relatorio.Itens)
                if (item.RaizDoCnpjDoFornecedor != null && somaDosAdiantamentosPorCredorRaiz.ContainsKey(item.RaizDoCnpjDoFornecedor))
                    item.SaldoDeAdiantamentos = somaDosAdiantamentosPorCredorRaiz[item.RaizDoCnpjDoFornecedor].Valor;
                else if (somaDosAdiantamentosPorCredor.ContainsKey(item.IdFornecedor))
                    item.SaldoDeAdiantamentos = somaDosAdiantamentosPorCredor[item.IdFornecedor].Valor;
        }

        /// <summary>
        /// Makes one repository lookup per item. Items whose supplier or category list is null are
        /// left untouched.
        /// </summary>
        private void carregaCategorias()
        {
            foreach (var item in relatorio.Itens)
            {
                var fornecedor = repositorio.ClientesFornecedores.Consulta(item.IdFornecedor);
                if (fornecedor == null || fornecedor.Categorias == null) continue;

                // Gives the supplier this reader's repository when it has none, before its
                // categories are read into the item.
                fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;
                // Stores the category ids as a single comma-separated string.
                item.IdsCategorias = fornecedor.Categorias.Select(c => c.IdCategoria).ToSeparatedString(",");
            }
        }

        private void carregaContasCorrentes(IEnumerable<ContaCorrente> contasCorrentes)
        {
            var contasCorrentesPorFornecedor = contasCorrentes.ToLookup(c => c.IdFornecedor);

            foreach (var item in relatorio.Itens)
            {
                // When a supplier has several accounts, the one with the highest IdConta is used.
                // Items of suppliers with no account are skipped.
                var contaCorrente = contasCorrentesPorFornecedor[item.IdFornecedor].OrderByDescending(c => c.IdConta).FirstOrDefault();
                if (contaCorrente == null) continue;

                item.IdBanco = contaCorrente.IdBanco;
                item.CodigoDoBanco = contaCorrente.CodigoBanco;
                item.NomeDoBanco = contaCorrente.NomeBanco;
            }
        }

        /// <summary>
        /// A payroll item is marked as checked only if all its check records are checked. Items
        /// with no records keep their previous value.
        /// </summary>
        private void carregaSituacaoDeConferenciaDasFolhasDePagamento(IEnumerable<SituacaoDeConferenciaDeFolhaDePagamento> situacoes)
        {
            var situacoesDeConferenciaPorContaAPagar = situacoes.ToLookup(s => s.IdContaAPagar);

            foreach (var item in relatorio.Itens)
            {
                if (item.Origem != "Folha Pgto") continue;

                if (!situacoesDeConferenciaPorContaAPagar.Contains(item.Id))
                {
                    continue;
                }

                item.IsOrigemConferida = situacoesDeConferenciaPorContaAPagar[item.Id].All(c => c.IsConferida);
            }
        }

        /// <summary>
        /// Picks, for each item, the debit ledger account that carries the largest value.
        /// </summary>
        private void carregaDebitosContabeis()
        {
            if (!relatorio.Itens.Any()) return;

            // A single range query between the lowest and highest item id replaces a query per id.
            // It can return rows for ids outside the report, but the lookup by item.Id ignores
            // them.
            var idInicial = relatorio.Itens.Min(c => c.Id);
            var idFinal = relatorio.Itens.Max(c => c.Id);

            var dbView = Db.GetTable<DebitoDeContaAPagarDBView>();
            var clausula = dbView.Where(p => p.IdContaAPagar >= idInicial && p.IdContaAPagar <= idFinal);
            var query = clausula.Select(p => new { p.IdContaAPagar, p.IdContaContabil, p.Valor });
            var queryAgrupada = query.ToLookup(c => c.IdContaAPagar);

            // Starts a new dictionary here, which is why the credit step must come after this one.
            relatorio.ContasContabeis = new Dictionary<int, ContasAPagarDTO.ContaContabilDTO>();

            foreach (var item in relatorio.Itens)
            {
                var valoresPorConta = queryAgrupada[item.Id].OrderByDescending(c => c.Valor);
                item.IdContaDebito = valoresPorConta.FirstOrDefault()?.IdContaContabil;

                if (item.IdContaDebito == null) continue;
                // Each ledger account is fetched from the repository only once, however many items
                // point to it.
                if (relatorio.ContasContabeis.ContainsKey(item.IdContaDebito.Value)) continue;

                var conta = repositorio.ContasContabeis.ConsultaConta(item.IdContaDebito.Value);
                if (conta == null) continue;

                conta.Repositorio = conta.Repositorio ?? repositorio;
                var contaDTO = new ContasAPagarDTO.ContaContabilDTO
                {
                    Classificacao = conta.Classificacao,
                    CodigoReduzido = conta.CodigoReduzido,
                    Id = conta.Id,
                    Nome = conta.Nome
                };

                relatorio.ContasContabeis.Add(contaDTO.Id, contaDTO);
            }
        }

        /// <summary>
        /// Works like carregaDebitosContabeis but reads the provision view, and fills
        /// IdContaCredito.
        /// </summary>
        private void carregaCreditosContabeis()
        {
            if (!relatorio.Itens.Any()) return;

            var idInicial = relatorio.Itens.Min(c => c.Id);
            var idFinal = relatorio.Itens.Max(c => c.Id);

            var dbView = Db.GetTable<ProvisaoContabilDeContaAPagarDBView>();
            var clausula = dbView.Where(p => p.IdContaAPagar >= idInicial && p.IdContaAPagar <= idFinal);
            var query = clausula.Select(p => new { p.IdContaAPagar, p.IdContaContabil, p.Valor });
            var queryAgrupada = query.ToLookup(c => c.IdContaAPagar);

            // Keeps the accounts already collected by the debit step, because both steps share
            // this dictionary.
            relatorio.ContasContabeis = relatorio.ContasContabeis ?? new Dictionary<int, ContasAPagarDTO.ContaContabilDTO>();

            foreach (var item in relatorio.Itens)
            {
                var valoresPorConta = queryAgrupada[item.Id].OrderByDescending(c => c.Valor);
                item.IdContaCredito = valoresPorConta.FirstOrDefault()?.IdContaContabil;

                if (item.IdContaCredito == null) continue;
                if (relatorio.ContasContabeis.ContainsKey(item.IdContaCredito.Value)) continue;

                var conta = repositorio.ContasContabeis.ConsultaConta(item.IdContaCredito.Value);
                if (conta == null) continue;

                conta.Repositorio = conta.Repositorio ?? repositorio;
                var contaDTO = new ContasAPagarDTO.ContaContabilDTO
                {
                    Classificacao = conta.Classificacao,
                    CodigoReduzido = conta.CodigoReduzido,
                    Id = conta.Id,
                    Nome = conta.Nome
                };

                relatorio.ContasContabeis.Add(contaDTO.Id, contaDTO);
            }
        }

        /// <summary>
        /// Runs when the observations column is hidden, so the report carries no observation text.
        /// </summary>
        private void removeObservacoes()
        {
            foreach (var item in relatorio.Itens)
                item.Observacoes = null;
        }
    }
}
