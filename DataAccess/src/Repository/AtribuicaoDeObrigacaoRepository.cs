/*
 * Reads and queues for saving the assignments of obligations to customers, which are rows of
 * ClienteObrigacao mapped to AtribuicaoDeObrigacaoBO. Both Lista overloads filter the same Query
 * projection, so every read comes back ordered by Id with the same fields. Salva only queues an
 * insert or update and links the BO to the entity through PropertyChanged.
 */
using DataAccess.Entity;
using Domain.entity;
using Domain.Obrigacoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The obligations assigned to customers (table ClienteObrigacao). Saving queues the write; the
    /// caller submits.
    /// </summary>
    public class AtribuicaoDeObrigacaoRepository : RepositoryBase, IAtribuicaoDeObrigacaoRepository
    {
        /// <summary>
        /// Built afresh on each access. The Where added by each Lista is composed onto this
        /// projection and ordering, and the whole runs as a single query when listed.
        /// </summary>
        private IQueryable<AtribuicaoDeObrigacaoBO> Query
        {
            get
            {
                return from atribuicao in Db.GetTable<ClienteObrigacao>()
                       orderby atribuicao.Id
                       select new AtribuicaoDeObrigacaoBO
                       {
                           Id = atribuicao.Id,
                           TimeStamp = atribuicao.TimeStamp,
                           IdObrigacao = atribuicao.IdObrigacao,
                           IdCliente = atribuicao.IdCliente,
                           IdUsuario = atribuicao.IdUsuario,
                           Dia = atribuicao.Dia,
                           MesInicial = atribuicao.MesInicial,
                           AnoInicial = atribuicao.AnoInicial,
                           Email = atribuicao.Email
                       };
            }
        }

        public List<AtribuicaoDeObrigacaoBO> Lista(IEnumerable<int> idsAtribuicoes)
        {
            var ids = idsAtribuicoes.ToList();
            return Query.Where(a => ids.Contains(a.Id)).ToList();
        }

        /// <summary>
        /// The assignments of the given obligations to the given customers.
        /// </summary>
        public List<AtribuicaoDeObrigacaoBO> Lista(IEnumerable<int> idsObrigacoes, IEnumerable<int> idsClientes)
        {
            var obrigacoes = idsObrigacoes.ToList();
            var clientes = idsClientes.ToList();
            // Matches any pairing of the two lists. Obligations {1, 2} with customer {10} return
            // whichever of the stored assignments (1, 10) and (2, 10) exist, and an empty list on
            // either side returns nothing.
            return Query.Where(a => obrigacoes.Contains(a.IdObrigacao) && clientes.Contains(a.IdCliente)).ToList();
        }

        public void Salva(AtribuicaoDeObrigacaoBO atribuicao)
        {
            var table = Db.GetTable<ClienteObrigacao>();
            ClienteObrigacao entity;
            // Id 0 queues a new row. Otherwise the tracked row is loaded, and an unknown Id
            // throws.
            if (atribuicao.Id == 0)
            {
                entity = new ClienteObrigacao();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == atribuicao.Id);
                if (entity == null) throw new Exception("Atribuição de obrigação não encontrada!");
                // Only an existing row has the BO's TimeStamp passed to Copia; a new row gets none
                // from the BO.
                Copia(atribuicao.TimeStamp, entity.TimeStamp);
            }
            entity.IdObrigacao = atribuicao.IdObrigacao;
            entity.IdCliente = atribuicao.IdCliente;
            entity.IdUsuario = atribuicao.IdUsuario;
            entity.Dia = atribuicao.Dia;
            entity.MesInicial = atribuicao.MesInicial;
            entity.AnoInicial = atribuicao.AnoInicial;
            entity.Email = atribuicao.Email;
            entity.PropertyChanged += atribuicao.EntityChanged;
        }
    }
}
