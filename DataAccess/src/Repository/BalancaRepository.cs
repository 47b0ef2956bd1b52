/*
 * Reads, saves and deletes weighing scales together with the users and farms allowed to use them,
 * mapping BalancaEntity and its two authorization tables to BalancaBO. ConsultaBalanca loads the
 * scale and then each list by the scale's id. SalvaBalanca queues the scale, submitting a new one
 * at once for its id, and then makes each list match the BO by deleting, updating and inserting
 * rows. ExcluiBalanca deletes both lists before the scale and submits everything itself, while
 * SalvaBalanca leaves the rest to the caller's submit.
 */
using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Weighing scales with the users and farms allowed to use them. Saving queues the writes; the
    /// caller submits.
    /// </summary>
    public class BalancaRepository : RepositoryBase, IBalancaRepository
    {
        /// <summary>
        /// Runs three queries: the scale, then its allowed users and its allowed farms, each list
        /// ordered by Id.
        /// </summary>
        public BalancaBO ConsultaBalanca(int id)
        {
            var balanca = (from b in Db.GetTable<BalancaEntity>()
                           where b.Id == id
                           select new BalancaBO
                           {
                               Id = b.Id,
                               TimeStamp = b.TimeStamp,
                               IdEmpresa = b.IdEmpresa,
                               Nome = b.Nome,
                               Prefixo = b.Prefixo,
                               Ativa = b.Ativa,
                               Porta = b.Porta,
                               TaxaDeTransmissao = b.TaxaDeTransmissao,
                               BitsDeDados = b.BitsDeDados,
                               Paridade = b.Paridade,
                               BitsDeParada = b.BitsDeParada,
                               ControleDeFluxo = b.ControleDeFluxo,
                               Comunicacao = b.Comunicacao,
                               EnderecoIP = b.EnderecoIP,
                               NumeroDaPorta = b.NumeroDaPorta,
                               PadraoDeLeitura = b.PadraoDeLeitura,
                               IdUsuarioBloqueador = b.IdUsuarioBloqueador,
                               DataEHoraDoBloqueio = b.DataEHoraDoBloqueio,
                               IdBalancaAuxiliar = b.IdBalancaAuxiliar,
                               CoeficienteDeCorrecao = b.CoeficienteDeCorrecao,
                               LayoutTicket = b.LayoutTicket
                           }).FirstOrDefault();
            // Null when no scale has this id; the two list queries are then not run.
            if (balanca == null) return null;
            balanca.AdicionaUsuariosAutorizados(Db.GetTable<UsuarioAutorizadoABalancaEntity>().Where(u => u.IdBalanca == id).OrderBy(u => u.Id)
                .Select(u => new BalancaBO.UsuarioAutorizadoBO { Id = u.Id, TimeStamp = u.TimeStamp, IdBalanca = u.IdBalanca, IdUsuario = u.IdUsuario }).ToList());
            balanca.AdicionaFazendasAutorizadas(Db.GetTable<FazendaAutorizadaABalancaEntity>().Where(f => f.IdBalanca == id).OrderBy(f => f.Id)
                .Select(f => new BalancaBO.FazendaAutorizadaBO { Id = f.Id, TimeStamp = f.TimeStamp, IdBalanca = f.IdBalanca, IdFazenda = f.IdFazenda }).ToList());
            return balanca;
        }

        /// <summary>
        /// Queues the scale and makes its allowed users and farms exactly those of the BO; a new
        /// scale is written first, so they receive its id.
        /// </summary>
        public void SalvaBalanca(BalancaBO bo)
        {
            var table = Db.GetTable<BalancaEntity>();
            BalancaEntity entity;
            if (bo.Id == 0)
            {
                // A new scale is filled before it is queued, and the BO's handler is subscribed
                // before the submit below.
                entity = new BalancaEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
                // Submitted at once so entity.Id holds the generated id before the users and farms
                // are written with it. Any other change pending on the context is written too, and
                // the BO, subscribed just before, receives the new values.
                Db.SubmitChanges();
            }
            else
            {
                entity = table.FirstOrDefault(b => b.Id == bo.Id);
                if (entity == null) throw new Exception("Balança não encontrada!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
            // Both lists are written with this id, and the BO's users and farms are set to it.
            var idBalanca = entity.Id;

            var usuarios = Db.GetTable<UsuarioAutorizadoABalancaEntity>();
            var usuariosGravados = usuarios.Where(u => u.IdBalanca == idBalanca).ToList();
            var idsUsuarios = bo.UsuariosAutorizados.Select(u => u.Id).ToList();
            // Stored users whose Id is not among the BO's are deleted. Stored users 3 and 4
            // against BO users 4 and one with Id 0 delete 3, update 4 and insert the new one.
            usuarios.DeleteAllOnSubmit(usuariosGravados.Where(u => !idsUsuarios.Contains(u.Id)));
            foreach (var usuario in bo.UsuariosAutorizados)
            {
                usuario.IdBalanca = idBalanca;
                // Id 0, or an Id not stored under this scale, makes a new row.
                var entityUsuario = usuario.Id == 0 ? null : usuariosGravados.FirstOrDefault(u => u.Id == usuario.Id);
                if (entityUsuario == null) { entityUsuario = new UsuarioAutorizadoABalancaEntity(); usuarios.InsertOnSubmit(entityUsuario); }
                entityUsuario.IdBalanca = idBalanca;
                entityUsuario.IdUsuario = usuario.IdUsuario;
                Copia(usuario.TimeStamp, entityUsuario.TimeStamp);
                entityUsuario.PropertyChanged += usuario.EntityChanged;
            }

            var fazendas = Db.GetTable<FazendaAutorizadaABalancaEntity>();
            var fazendasGravadas = fazendas.Where(f => f.IdBalanca == idBalanca).ToList();
            var idsFazendas = bo.FazendasAutorizadas.Select(f => f.Id).ToList();
            // Same reconciliation as for the users, applied to the allowed farms.
            fazendas.DeleteAllOnSubmit(fazendasGravadas.Where(f => !idsFazendas.Contains(f.Id)));
            foreach (var fazenda in bo.FazendasAutorizadas)
            {
                fazenda.IdBalanca = idBalanca;
                var entityFazenda = fazenda.Id == 0 ? null : fazendasGravadas.FirstOrDefault(f => f.Id == fazenda.Id);
                if (entityFazenda == null) { entityFazenda = new FazendaAutorizadaABalancaEntity(); fazendas.InsertOnSubmit(entityFazenda); }
                entityFazenda.IdBalanca = idBalanca;
                entityFazenda.IdFazenda = fazenda.IdFazenda;
                Copia(fazenda.TimeStamp, entityFazenda.TimeStamp);
                entityFazenda.PropertyChanged += fazenda.EntityChanged;
            }
        }

        /// <summary>
        /// Deletes the scale with its authorized users and farms, and submits.
        /// </summary>
        public void ExcluiBalanca(int id)
        {
            // Users and farms are queued before the scale. An id with no scale deletes nothing,
            // and SubmitChanges still writes whatever else is pending on the context.
            var usuarios = Db.GetTable<UsuarioAutorizadoABalancaEntity>();
            usuarios.DeleteAllOnSubmit(usuarios.Where(u => u.IdBalanca == id).ToList());
            var fazendas = Db.GetTable<FazendaAutorizadaABalancaEntity>();
            fazendas.DeleteAllOnSubmit(fazendas.Where(f => f.IdBalanca == id).ToList());
            var balancas = Db.GetTable<BalancaEntity>();
            balancas.DeleteAllOnSubmit(balancas.Where(b => b.Id == id).ToList());
            Db.SubmitChanges();
        }

        /// <summary>
        /// Copies every scalar field of the BO, the blocking user and time included, and hands the
        /// TimeStamps to Copia. Both the new and the existing path of SalvaBalanca go through it.
        /// </summary>
        private void adapta(BalancaBO bo, BalancaEntity entity)
        {
            entity.IdEmpresa = bo.IdEmpresa;
            entity.Nome = bo.Nome;
            entity.Prefixo = bo.Prefixo;
            entity.Ativa = bo.Ativa;
            entity.Porta = bo.Porta;
            entity.TaxaDeTransmissao = bo.TaxaDeTransmissao;
            entity.BitsDeDados = bo.BitsDeDados;
            entity.Paridade = bo.Paridade;
            entity.BitsDeParada = bo.BitsDeParada;
            entity.ControleDeFluxo = bo.ControleDeFluxo;
            entity.Comunicacao = bo.Comunicacao;
            entity.EnderecoIP = bo.EnderecoIP;
            entity.NumeroDaPorta = bo.NumeroDaPorta;
            entity.PadraoDeLeitura = bo.PadraoDeLeitura;
            entity.IdUsuarioBloqueador = bo.IdUsuarioBloqueador;
            entity.DataEHoraDoBloqueio = bo.DataEHoraDoBloqueio;
            entity.IdBalancaAuxiliar = bo.IdBalancaAuxiliar;
            entity.CoeficienteDeCorrecao = bo.CoeficienteDeCorrecao;
            entity.LayoutTicket = bo.LayoutTicket;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
