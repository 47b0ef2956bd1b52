/*
 * Saves and deletes authorizations to pay for services, written from
 * AutorizacaoDePagamentoDeServicosDTO or from an entity. Unlike the queued repositories, both
 * methods call SubmitChanges themselves, which writes every change pending on the Db context along
 * with their own.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Authorizations to pay for freight and agricultural services. Each call writes at once, so
    /// the Id of a new authorization is set on the DTO on return.
    /// </summary>
    public class AutorizacaoDePagamentoDeServicosRepository : RepositoryBase
    {
        public void Salva(AutorizacaoDePagamentoDeServicosDTO autorizacao)
        {
            var table = Db.GetTable<AutorizacaoDePagamentoDeServicosEntity>();
            AutorizacaoDePagamentoDeServicosEntity entity;
            if (autorizacao.Id == 0)
            {
                entity = new AutorizacaoDePagamentoDeServicosEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == autorizacao.Id);
                if (entity == null) throw new Exception("Autorizacao de pagamento não encontrada!");
                // An existing row takes the DTO's TimeStamp through Copia; a new row does not.
                Copia(autorizacao.TimeStamp, entity.TimeStamp);
            }

            entity.Data = autorizacao.Data;
            entity.IdEmpresa = autorizacao.IdEmpresa;
            entity.IdFornecedor = autorizacao.IdFornecedor;
            entity.TipoDeServico = autorizacao.TipoDeServico;
            entity.ValorAutorizado = autorizacao.ValorAutorizado;
            entity.IdUnidadeDeNegocio = autorizacao.IdUnidadeDeNegocio;
            entity.NumeroDocumento = autorizacao.NumeroDocumento;
            entity.NumeroDeParcelas = autorizacao.NumeroDeParcelas;
            entity.Observacoes = autorizacao.Observacoes;
            entity.FormaDeCobranca = autorizacao.FormaDeCobranca;
            Db.SubmitChanges();

            // Read back after the submit, so the DTO holds the generated Id and the stored
            // TimeStamp.
            autorizacao.Id = entity.Id;
            autorizacao.TimeStamp = entity.TimeStamp;
        }

        public void Exclui(AutorizacaoDePagamentoDeServicosEntity autorizacao)
        {
            var table = Db.GetTable<AutorizacaoDePagamentoDeServicosEntity>();
            // An entity not tracked by this context has no original state. It is attached first
            // because DeleteOnSubmit only accepts entities the context tracks.
            if (table.GetOriginalEntityState(autorizacao) == null) table.Attach(autorizacao);
            table.DeleteOnSubmit(autorizacao);
            Db.SubmitChanges();
        }
    }
}
