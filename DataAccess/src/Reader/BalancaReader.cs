/*
 * Serves scale reads in two ways. Both lists share QueryProxies, a composed query that left-joins
 * the locking user and turns Ativa into a text. The authorized variant only adds a filter to it,
 * so each list still runs as a single SQL query. The detail read fetches one scale with its
 * company and locking user. It then issues three follow-up queries: the last ticket number, the
 * authorized user ids and the authorized farm ids.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the weighing scales: the list (all, or those a user is authorized to), and one scale
    /// with its company, lock holder, last ticket number and authorized users and farms.
    /// </summary>
    public class BalancaReader : BasicReader
    {
        private IQueryable<BalancaProxy> QueryProxies
        {
            get
            {
                // Left join: a scale nobody has locked still appears, with a null user name. Each
                // read of this property builds a fresh query that has not yet run.
                return from balanca in Db.GetTable<BalancaEntity>()
                       join usuario in Db.GetTable<UsuarioEntity>() on balanca.IdUsuarioBloqueador equals usuario.Id into usuarios
                       from usuario in usuarios.DefaultIfEmpty()
                       orderby balanca.Nome
                       select new BalancaProxy
                       {
                           Id = balanca.Id,
                           Nome = balanca.Nome,
                           Prefixo = balanca.Prefixo,
                           Comunicacao = balanca.Comunicacao,
                           NomeDoUsuarioBloqueador = usuario.Nome,
                           DataEHoraDoBloqueio = balanca.DataEHoraDoBloqueio,
                           Situacao = balanca.Ativa ? "Ativa" : "Inativa",
                           IdBalancaAuxiliar = balanca.IdBalancaAuxiliar,
                           LayoutTicket = balanca.LayoutTicket
                       };
            }
        }

        public List<BalancaProxy> ListaBalancas()
        {
            return QueryProxies.ToList();
        }

        public List<BalancaProxy> ListaBalancasAutorizadas(int idUsuario)
        {
            // Not enumerated here: idsBalancas stays a query, and Contains embeds it as a subquery
            // in the list's SQL. A user with no authorizations gets an empty list.
            var idsBalancas = Db.GetTable<UsuarioAutorizadoABalancaEntity>()
                .Where(u => u.IdUsuario == idUsuario)
                .Select(u => u.IdBalanca);

            return QueryProxies.Where(b => idsBalancas.Contains(b.Id)).ToList();
        }

        public BalancaDTO ConsultaBalanca(int id)
        {
            // Both joins are left joins, so a scale without a company or locking user is still
            // returned, with null names. An unknown id gives null.
            var dto = (from balanca in Db.GetTable<BalancaEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on balanca.IdEmpresa equals empresa.Id into empresas
                       from empresa in empresas.DefaultIfEmpty()
                       join usuario in Db.GetTable<UsuarioEntity>() on balanca.IdUsuarioBloqueador equals usuario.Id into usuarios
                       from usuario in usuarios.DefaultIfEmpty()
                       where balanca.Id == id
                       select new BalancaDTO
                       {
                           Id = balanca.Id,
                           TimeStamp = balanca.TimeStamp,
                           IdEmpresa = balanca.IdEmpresa,
                           NomeDaEmpresa = empresa.Nome,
                           Nome = balanca.Nome,
                           Prefixo = balanca.Prefixo,
                           Ativa = balanca.Ativa,
                           Porta = balanca.Porta,
                           TaxaDeTransmissao = balanca.TaxaDeTransmissao,
                           BitsDeDados = balanca.BitsDeDados,
                           Paridade = balanca.Paridade,
                           BitsDeParada = balanca.BitsDeParada,
                           ControleDeFluxo = balanca.ControleDeFluxo,
                           Comunicacao = balanca.Comunicacao,
                           EnderecoIP = balanca.EnderecoIP,
                           NumeroDaPorta = balanca.NumeroDaPorta,
                           PadraoDeLeitura = balanca.PadraoDeLeitura,
                           IdUsuarioBloqueador = balanca.IdUsuarioBloqueador,
                           NomeDoUsuarioBloqueador = usuario.Nome,
                           DataEHoraDoBloqueio = balanca.DataEHoraDoBloqueio,
                           IdBalancaAuxiliar = balanca.IdBalancaAuxiliar,
                           CoeficienteDeCorrecao = balanca.CoeficienteDeCorrecao,
                           LayoutTicket = balanca.LayoutTicket
                       }).FirstOrDefault();

            // The three follow-up queries run only for an existing scale.
            if (dto == null)
                return null;

            // The int? cast makes Max over no weighings yield null instead of failing, so a scale
            // without weighings reports 0. With tickets 5, 12 and 9 it reports 12.
            dto.NumeroDoUltimoTicket = Db.GetTable<PesagemEntity>()
                .Where(p => p.IdBalanca == id)
                .Select(p => (int?)p.NumeroDoTicket)
                .Max() ?? 0;
            // Both id lists come from link tables and are empty, not null, when nothing is
            // authorized.
            dto.IdsUsuariosAutorizados = Db.GetTable<UsuarioAutorizadoABalancaEntity>()
                .Where(u => u.IdBalanca == id)
                .Select(u => u.IdUsuario)
                .ToList();
            dto.IdsFazendasAutorizadas = Db.GetTable<FazendaAutorizadaABalancaEntity>()
                .Where(f => f.IdBalanca == id)
                .Select(f => f.IdFazenda)
                .ToList();

            return dto;
        }
    }
}
