/*
 * Maps the e-mail account table, with its SMTP server, port, credentials, SSL flag, token and
 * reply address, to business objects and back. Reads project rows through one shared query.
 * SalvaConta inserts for Id 0 and otherwise updates the stored row, with both paths going through
 * adapta. ExcluiConta throws for an unknown Id. Writes are only queued on the table; none of these
 * methods submits them.
 */
using DataAccess.Entity;
using Domain.Administracao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// E-mail accounts the system sends from.
    /// </summary>
    public class ContaDeEmailRepository : RepositoryBase, IContaDeEmailRepository
    {
        private IQueryable<ContaDeEmailBO> Query
        {
            get
            {
                return from e in Db.GetTable<ContaDeEmailEntity>()
                       select new ContaDeEmailBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Descricao = e.Descricao,
                           ServidorSMTP = e.ServidorSMTP,
                           Porta = e.Porta,
                           Dominio = e.Dominio,
                           Usuario = e.Usuario,
                           Senha = e.Senha,
                           IsSslHabilitado = e.IsSslHabilitado,
                           Token = e.Token,
                           EmailParaResposta = e.EmailParaResposta
                       };
            }
        }

        /// <summary>
        /// Null when there is no such conta de e-mail.
        /// </summary>
        public ContaDeEmailBO ConsultaConta(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void SalvaConta(ContaDeEmailBO bo)
        {
            var table = Db.GetTable<ContaDeEmailEntity>();

            if (bo.Id == 0)
            {
                // Both branches copy the fields through the same adapta, so inserts and updates
                // write the same set of fields.
                var entity = new ContaDeEmailEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                // An Id that is not found throws instead of falling back to an insert.
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de conta de e-mail não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        /// <summary>
        /// An unknown Id is an error here, not a no-op.
        /// </summary>
        public void ExcluiConta(int id)
        {
            var table = Db.GetTable<ContaDeEmailEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de conta de e-mail não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Copies every business field except Id; the Id stays as found, or at its default on a new
        /// entity.
        /// </summary>
        private void adapta(ContaDeEmailBO bo, ContaDeEmailEntity entity)
        {
            entity.Descricao = bo.Descricao;
            entity.ServidorSMTP = bo.ServidorSMTP;
            entity.Porta = bo.Porta;
            entity.Dominio = bo.Dominio;
            entity.Usuario = bo.Usuario;
            entity.Senha = bo.Senha;
            entity.IsSslHabilitado = bo.IsSslHabilitado;
            entity.Token = bo.Token;
            entity.EmailParaResposta = bo.EmailParaResposta;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
