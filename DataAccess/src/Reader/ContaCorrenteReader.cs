/*
 * Every list and lookup starts from one composed query that left-joins each current account to its
 * company, bank, business unit, ledger account and linked account, ordered by account name.
 * ConsultaConta, ListaContas and ListaContasPermitidas pass the loaded accounts through
 * carregaUsuarios, which fills in the ids of the users allowed on each account; the other lists
 * return without that step. Filters that depend on movements or permissions first load the
 * matching ids and then narrow the shared query with them.
 */
using Constants.Constants;
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Current accounts with the names of their company, bank, business unit, ledger account and
    /// linked account.
    /// </summary>
    public class ContaCorrenteReader : BasicReader
    {
        /// <summary>
        /// Any missing related row leaves its name or code fields null; the account itself is kept.
        /// </summary>
        private IQueryable<ContaCorrenteDTO> QueryContas
        {
            get
            {
                return from conta in Db.GetTable<ContaCorrenteEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id into empresas
                       from empresa in empresas.DefaultIfEmpty()
                       join banco in Db.GetTable<Banco>() on conta.IdBanco equals banco.Id into bancos
                       from banco in bancos.DefaultIfEmpty()
                       join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on conta.IdUnidadeDeNegocio equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       join contaContabil in Db.GetTable<ContaContabilEntity>() on conta.IdContaContabil equals contaContabil.Id into contasContabeis
                       from contaContabil in contasContabeis.DefaultIfEmpty()
                       join vinculada in Db.GetTable<ContaCorrenteEntity>() on conta.IdContaCorrenteVinculada equals vinculada.Id into vinculadas
                       from vinculada in vinculadas.DefaultIfEmpty()
                       orderby conta.Nome
                       select new ContaCorrenteDTO
                       {
                           Id = conta.Id,
                           TimeStamp = conta.TimeStamp,
                           IdEmpresa = conta.IdEmpresa,
                           TipoDeConta = conta.TipoDeConta,
                           Nome = conta.Nome,
                           IdBanco = conta.IdBanco,
                           Numero = conta.Numero,
                           CodigoAgencia = conta.CodigoAgencia,
                           Situacao = conta.Situacao,
                           IdContaContabil = conta.IdContaContabil,
                           IdUnidadeDeNegocio = conta.IdUnidadeDeNegocio,
                           DiaDeVencimento = conta.DiaDeVencimento,
                           NomeDaEmpresa = empresa.Nome,
                           CodigoDoBanco = banco.Codigo,
                           NomeDoBanco = banco.Nome,
                           NomeDaUnidadeDeNegocio = unidade.Nome,
                           NomeDaContaContabil = contaContabil.Nome,
                           ClassificacaoDaContaContabil = contaContabil.Classificacao,
                           CodigoReduzidoDaContaContabil = contaContabil.CodigoReduzido,
                           PossuiCobranca = conta.PossuiCobranca,
                           CodigoDoCedente = conta.CodigoDoCedente,
                           ProximoNossoNumero = conta.ProximoNossoNumero,
                           CobrancaRegistrada = conta.CobrancaRegistrada,
                           Aceite = conta.Aceite,
                           InstrucoesCaixa = conta.InstrucoesCaixa,
                           NomeLogotipoBoleto = conta.NomeLogotipoBoleto,
                           AceitarRepeticaoDeSequenciaDeRetorno = conta.AceitarRepeticaoDeSequenciaDeRetorno,
                           AceitarRepeticaoDeNomeDeRetorno = conta.AceitarRepeticaoDeNomeDeRetorno,
                           CodigoDoConvenioDePagamentos = conta.CodigoDoConvenioDePagamentos,
                           IdContaCorrenteVinculada = conta.IdContaCorrenteVinculada,
                           NomeDaContaCorrenteVinculada = vinculada.Nome,
                           CodigoTransmissaoCobranca = conta.CodigoTransmissaoCobranca,
                           CodigoDaCarteiraDeCobranca = conta.CodigoDaCarteiraDeCobranca
                       };
            }
        }

        /// <summary>
        /// Fetches the permissions of all the given accounts in one query and matches them in
        /// memory. The list is changed in place and also returned so callers can chain the call. An
        /// account with no permission gets an empty id list, and a user listed twice for one
        /// account appears once.
        /// </summary>
        private List<ContaCorrenteDTO> carregaUsuarios(List<ContaCorrenteDTO> contas)
        {
            var ids = contas.Select(c => c.Id).ToList();
            var permissoes = Db.GetTable<PermissaoDeAcessoAContaCorrenteEntity>().Where(p => ids.Contains(p.IdContaCorrente))
                .Select(p => new { p.IdContaCorrente, p.IdUsuario }).ToList();
            foreach (var conta in contas)
                conta.IdsUsuariosAutorizados = permissoes.Where(p => p.IdContaCorrente == conta.Id).Select(p => p.IdUsuario).Distinct().ToList();
            return contas;
        }

        /// <summary>
        /// Null when there is no such account.
        /// </summary>
        public ContaCorrenteDTO ConsultaConta(int idConta)
        {
            var conta = QueryContas.FirstOrDefault(c => c.Id == idConta);
            // The single account is wrapped in a list only to reuse carregaUsuarios; when the
            // account is missing, the permission query is skipped.
            if (conta != null) carregaUsuarios(new List<ContaCorrenteDTO> { conta });
            return conta;
        }

        public List<ContaCorrenteDTO> ListaContas()
        {
            // Loads all accounts, then their authorized users in a second query.
            return carregaUsuarios(QueryContas.ToList());
        }

        /// <summary>
        /// The accounts the user of the session may access.
        /// </summary>
        public List<ContaCorrenteDTO> ListaContasPermitidas()
        {
            // The allowed ids are loaded by the repository first, and Contains on that in-memory
            // list becomes a filter on the shared query.
            var ids = new ContaCorrenteRepository().ListaIdsDasContasCorrentesPermitidas();
            return carregaUsuarios(QueryContas.Where(c => ids.Contains(c.Id)).ToList());
        }

        public List<ContaCorrenteDTO> ListaContasBancariasAtivas()
        {
            // Situacao is compared with the literal ATIVA; these accounts come back without their
            // authorized user ids.
            return QueryContas.Where(c => c.TipoDeConta == TiposDeContasCorrentes.Banco && c.Situacao == "ATIVA").ToList();
        }

        /// <summary>
        /// Active accounts of the company that have a collection (bank slip) contract.
        /// </summary>
        public List<ContaCorrenteDTO> ListaContasComContratoDeCobranca(int idEmpresa)
        {
            return QueryContas.Where(c => c.IdEmpresa == idEmpresa && c.PossuiCobranca && c.Situacao == "ATIVA").ToList();
        }

        /// <summary>
        /// The accounts set up to receive deposits for the company.
        /// </summary>
        public List<ContaCorrenteDTO> ListaContasParaDeposito(int idEmpresa)
        {
            // The deposit ids stay a subquery, so the whole lookup is one statement.
            var ids = Db.GetTable<ContaCorrenteParaDepositoEntity>().Where(d => d.IdEmpresa == idEmpresa).Select(d => d.IdContaCorrente);
            return QueryContas.Where(c => ids.Contains(c.Id)).ToList();
        }

        /// <summary>
        /// The transmission code of the account's collection contract; null when it has none.
        /// </summary>
        public string ConsultaLicencaCobranca(int idContaCorrente)
        {
            // Also null when the account does not exist or its collection flag is off, since
            // FirstOrDefault on a string projection gives null.
            return Db.GetTable<ContaCorrenteEntity>().Where(c => c.Id == idContaCorrente && c.PossuiCobranca)
                .Select(c => c.CodigoTransmissaoCobranca).FirstOrDefault();
        }

        /// <summary>
        /// Active accounts whose balance (entries less exits up to today) is below zero.
        /// </summary>
        public List<ContaCorrenteDTO> ListaContasComSaldoNegativo()
        {
            // The bound is the start of tomorrow, so movements dated any time today are included.
            var hoje = DateTime.Today.AddDays(1);
            // ENTRADA adds, SAIDA subtracts and any other nature counts as zero; an account
            // without movements sums to 0 and is not listed. Entries of 500 and exits of 700 give
            // -200, so that account is listed.
            var negativas = (from conta in Db.GetTable<ContaCorrenteEntity>()
                             where conta.Situacao == "ATIVA"
                             let saldo = Db.GetTable<MovimentacaoFinanceiraEntity>()
                                 .Where(m => m.IdContaCorrente == conta.Id && m.Data < hoje)
                                 .Sum(m => (decimal?)(m.Natureza == "ENTRADA" ? m.Valor : m.Natureza == "SAIDA" ? -m.Valor : 0m)) ?? 0m
                             where saldo < 0m
                             select conta.Id).ToList();
            // The negative ids are loaded first and then used to filter the shared query, which
            // adds the names.
            return QueryContas.Where(c => negativas.Contains(c.Id)).ToList();
        }

        /// <summary>
        /// Active bank accounts with no reconciled movement in the last 30 days.
        /// </summary>
        public List<ContaCorrenteDTO> ListaContasSemConciliacaoRecente()
        {
            // The limit is midnight 30 days before today and is inclusive; any reconciled movement
            // on an account from then on keeps that account out.
            var limite = DateTime.Today.AddDays(-30);
            var conciliadas = Db.GetTable<MovimentacaoFinanceiraEntity>()
                .Where(m => m.IdConciliacaoDeSaldo != null && m.Data >= limite).Select(m => m.IdContaCorrente).Distinct().ToList();
            // Accounts whose type is not Banco are not listed here, whatever their reconciliation.
            return QueryContas.Where(c => c.TipoDeConta == TiposDeContasCorrentes.Banco && c.Situacao == "ATIVA" && !conciliadas.Contains(c.Id)).ToList();
        }
    }
}
