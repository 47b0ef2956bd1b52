/*
 * Serves bank accounts as ContaCorrenteBO objects, each carrying the ids of the users allowed to
 * use it, which carregaUsuariosAutorizados reads from the PermissaoDeAcessoAContaCorrenteEntity
 * table. ListaContas keeps the full list in the per-database cache from CacheProvider, and
 * ConsultaConta searches that list. ConsultaContaSemUsarCache instead reads the account and its
 * users straight from the tables. Salva and Exclui keep the permission rows in step with the
 * account by queuing changes on the context; Salva also submits at once when the account is new.
 */
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Bank accounts, with the users authorized to each. The list and the look-ups by id come from
    /// the database's cache (CacheContext.ContasCorrentes), which whoever saves an account drops.
    /// </summary>
    public class ContaCorrenteRepository : RepositoryBase, IContaCorrenteRepository
    {
        /// <summary>
        /// Deferred projection; each enumeration runs a new query. It does not fill
        /// IdsUsuariosAutorizados, so both ListaContas and ConsultaContaSemUsarCache call
        /// carregaUsuariosAutorizados afterwards.
        /// </summary>
        private IQueryable<ContaCorrenteBO> QueryContas
        {
            get
            {
                return from conta in Db.GetTable<ContaCorrenteEntity>()
                       select new ContaCorrenteBO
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
                           PossuiCobranca = conta.PossuiCobranca,
                           CodigoDoCedente = conta.CodigoDoCedente,
                           ProximoNossoNumero = conta.ProximoNossoNumero,
                           Aceite = conta.Aceite,
                           InstrucoesCaixa = conta.InstrucoesCaixa,
                           NomeLogotipoBoleto = conta.NomeLogotipoBoleto,
                           AceitarRepeticaoDeSequenciaDeRetorno = conta.AceitarRepeticaoDeSequenciaDeRetorno,
                           AceitarRepeticaoDeNomeDeRetorno = conta.AceitarRepeticaoDeNomeDeRetorno,
                           CobrancaRegistrada = conta.CobrancaRegistrada,
                           CodigoDoConvenioDePagamentos = conta.CodigoDoConvenioDePagamentos,
                           NumeroDoArquivoDePagamentos = conta.NumeroDoArquivoDePagamentos,
                           IdContaCorrenteVinculada = conta.IdContaCorrenteVinculada,
                           CodigoTransmissaoCobranca = conta.CodigoTransmissaoCobranca,
                           CodigoDaCarteiraDeCobranca = conta.CodigoDaCarteiraDeCobranca,
                           IdBeneficiarioFinal = conta.IdBeneficiarioFinal,
                           CodigoAgenciaBeneficiarioFinal = conta.CodigoAgenciaBeneficiarioFinal,
                           NumeroContaBeneficiarioFinal = conta.NumeroContaBeneficiarioFinal
                       };
            }
        }

        /// <summary>
        /// Null when there is no such account.
        /// </summary>
        public ContaCorrenteBO ConsultaConta(int idContaCorrente)
        {
            // A linear search of the cached list; the first call on a database loads every account
            // and its users.
            return ListaContas().FirstOrDefault(c => c.Id == idContaCorrente);
        }

        public ContaCorrenteBO ConsultaContaSemUsarCache(int idConta)
        {
            var conta = QueryContas.FirstOrDefault(c => c.Id == idConta);
            // Done only when a row was found; the users come from a query of their own, so they
            // are current too.
            if (conta != null) carregaUsuariosAutorizados(new List<ContaCorrenteBO> { conta });
            return conta;
        }

        /// <summary>
        /// Deletes the account and its access permissions.
        /// </summary>
        public void Exclui(int idConta)
        {
            var table = Db.GetTable<ContaCorrenteEntity>();
            var entity = table.FirstOrDefault(c => c.Id == idConta);
            if (entity == null) throw new Exception("Conta não encontrada!");
            var permissoes = Db.GetTable<PermissaoDeAcessoAContaCorrenteEntity>();
            // ToList reads the permission rows before queuing them. Both deletes wait for the
            // context's SubmitChanges, and the cached list still holds the account until the cache
            // is dropped.
            permissoes.DeleteAllOnSubmit(permissoes.Where(p => p.IdContaCorrente == idConta).ToList());
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// All accounts by name, read once per database until the cache is dropped.
        /// </summary>
        public List<ContaCorrenteBO> ListaContas()
        {
            // One cache per database name, so databases don't share account lists.
            var cache = CacheProvider.RecuperaCache(WorkingUnit.DatabaseName);
            var contas = cache.ContasCorrentes;
            // Null means not loaded yet or dropped; an empty list counts as loaded and is not read
            // again.
            if (contas == null)
            {
                contas = QueryContas.OrderBy(c => c.Nome).ToList();
                carregaUsuariosAutorizados(contas);
                cache.ContasCorrentes = contas;
            }
            // The cached list itself is returned, so a caller that adds, removes or edits its
            // items changes what every later ListaContas and ConsultaConta sees.
            return contas;
        }

        /// <summary>
        /// The ids of the accounts the user of the session may access; none outside a session.
        /// </summary>
        public List<int> ListaIdsDasContasCorrentesPermitidas()
        {
            var usuario = new UsuarioRepository().ConsultaUsuarioDaSessao();
            if (usuario == null) return new List<int>();
            // Distinct drops duplicate permission rows for the same account, so each id appears
            // once.
            return Db.GetTable<PermissaoDeAcessoAContaCorrenteEntity>().Where(p => p.IdUsuario == usuario.Id).Select(p => p.IdContaCorrente).Distinct().ToList();
        }

        /// <summary>
        /// Queues the account's row and makes its permissions exactly the authorized users; a new
        /// account's permissions are written once its id is known.
        /// </summary>
        public void Salva(ContaCorrenteBO conta)
        {
            var table = Db.GetTable<ContaCorrenteEntity>();
            var permissoes = Db.GetTable<PermissaoDeAcessoAContaCorrenteEntity>();
            // Distinct so that a user listed twice in the BO yields one permission row.
            var idsUsuarios = conta.IdsUsuariosAutorizados.Distinct().ToList();
            ContaCorrenteEntity entity;

            if (conta.Id == 0)
            {
                entity = new ContaCorrenteEntity(); adapta(conta, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += conta.EntityChanged;
                // Submitting here lets the generated key reach entity.Id before the permission
                // rows use it; it also writes every other change already pending on the context.
                Db.SubmitChanges();
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == conta.Id);
                if (entity == null) throw new Exception("Conta não encontrada!");
                adapta(conta, entity);
                entity.PropertyChanged += conta.EntityChanged;
            }

            // For a new account this finds nothing, so every authorized user gets a row. Stored
            // users {1, 2} with authorized {2, 3} delete 1, keep 2 and insert 3; an empty
            // authorized list removes every permission.
            var gravadas = permissoes.Where(p => p.IdContaCorrente == entity.Id).ToList();
            permissoes.DeleteAllOnSubmit(gravadas.Where(p => !idsUsuarios.Contains(p.IdUsuario)));
            // For an existing account these inserts and deletes, like the row update, stay queued
            // until SubmitChanges.
            foreach (var idUsuario in idsUsuarios.Where(i => !gravadas.Any(p => p.IdUsuario == i)))
                permissoes.InsertOnSubmit(new PermissaoDeAcessoAContaCorrenteEntity { IdUsuario = idUsuario, IdContaCorrente = entity.Id });
        }

        private void carregaUsuariosAutorizados(List<ContaCorrenteBO> contas)
        {
            var ids = contas.Select(c => c.Id).ToList();
            // One query serves all the accounts, with the ids list sent as an IN filter. ToList
            // brings the pairs into memory, so ToLookup groups them there.
            var permissoes = Db.GetTable<PermissaoDeAcessoAContaCorrenteEntity>().Where(p => ids.Contains(p.IdContaCorrente))
                .Select(p => new { p.IdContaCorrente, p.IdUsuario }).ToList().ToLookup(p => p.IdContaCorrente, p => p.IdUsuario);
            // A lookup returns an empty sequence for a missing key, so accounts with no
            // permissions add nothing. AddRange appends, keeping any ids the BO already held.
            foreach (var conta in contas)
                conta.IdsUsuariosAutorizados.AddRange(permissoes[conta.Id]);
        }

        /// <summary>
        /// Copies every field except Id onto the entity; used for both new rows and updates.
        /// </summary>
        private void adapta(ContaCorrenteBO bo, ContaCorrenteEntity entity)
        {
            entity.IdEmpresa = bo.IdEmpresa;
            entity.TipoDeConta = bo.TipoDeConta;
            entity.Nome = bo.Nome;
            entity.IdBanco = bo.IdBanco;
            entity.Numero = bo.Numero;
            entity.CodigoAgencia = bo.CodigoAgencia;
            entity.Situacao = bo.Situacao;
            entity.IdContaContabil = bo.IdContaContabil;
            entity.IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio;
            entity.DiaDeVencimento = bo.DiaDeVencimento;
            entity.PossuiCobranca = bo.PossuiCobranca;
            entity.CodigoDoCedente = bo.CodigoDoCedente;
            entity.ProximoNossoNumero = bo.ProximoNossoNumero;
            entity.Aceite = bo.Aceite;
            entity.InstrucoesCaixa = bo.InstrucoesCaixa;
            entity.NomeLogotipoBoleto = bo.NomeLogotipoBoleto;
            entity.AceitarRepeticaoDeSequenciaDeRetorno = bo.AceitarRepeticaoDeSequenciaDeRetorno;
            entity.AceitarRepeticaoDeNomeDeRetorno = bo.AceitarRepeticaoDeNomeDeRetorno;
            entity.CobrancaRegistrada = bo.CobrancaRegistrada;
            entity.CodigoDoConvenioDePagamentos = bo.CodigoDoConvenioDePagamentos;
            entity.NumeroDoArquivoDePagamentos = bo.NumeroDoArquivoDePagamentos;
            entity.IdContaCorrenteVinculada = bo.IdContaCorrenteVinculada;
            entity.CodigoTransmissaoCobranca = bo.CodigoTransmissaoCobranca;
            entity.CodigoDaCarteiraDeCobranca = bo.CodigoDaCarteiraDeCobranca;
            entity.IdBeneficiarioFinal = bo.IdBeneficiarioFinal;
            entity.CodigoAgenciaBeneficiarioFinal = bo.CodigoAgenciaBeneficiarioFinal;
            entity.NumeroContaBeneficiarioFinal = bo.NumeroContaBeneficiarioFinal;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
