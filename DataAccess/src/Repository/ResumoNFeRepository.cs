/*
 * Stores and reads NF-e summaries through a single projection of the table into ResumoNFeBO. Reads
 * compose on that projection, so filters and ordering run in the database. SalvaResumo only queues
 * the insert or update, and the caller's SubmitChanges writes it.
 */
using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Summaries of NF-e issued against the company, as the tax authority's distribution service
    /// hands them over; one for each access key.
    /// </summary>
    public class ResumoNFeRepository : RepositoryBase, IResumoNFeRepository
    {
        /// <summary>
        /// Each access builds a new, unexecuted query; callers append Where and OrderBy, and LINQ
        /// to SQL translates them against the table's columns.
        /// </summary>
        private IQueryable<ResumoNFeBO> QueryResumos
        {
            get
            {
                return from r in Db.GetTable<ResumoNFeEntity>()
                       select new ResumoNFeBO
                       {
                           Id = r.Id,
                           TimeStamp = r.TimeStamp,
                           Nsu = r.Nsu,
                           ChaveDeAcesso = r.ChaveDeAcesso,
                           Cnpj = r.Cnpj,
                           Cpf = r.Cpf,
                           RazaoSocial = r.RazaoSocial,
                           InscricaoEstadual = r.InscricaoEstadual,
                           DataDeEmissao = r.DataDeEmissao,
                           TipoDeOperacao = r.TipoDeOperacao,
                           Valor = r.Valor,
                           DigestValue = r.DigestValue,
                           DataDoRecebimento = r.DataDoRecebimento,
                           NumeroDoProtocolo = r.NumeroDoProtocolo,
                           SituacaoNFe = r.SituacaoNFe,
                           CodigoManifestacao = r.CodigoManifestacao,
                           CnpjCpfDestinatario = r.CnpjCpfDestinatario
                       };
            }
        }

        /// <summary>
        /// Null when there is no such summary.
        /// </summary>
        public ResumoNFeBO ConsultaResumo(int idResumo)
        {
            return QueryResumos.FirstOrDefault(r => r.Id == idResumo);
        }

        public List<ResumoNFeBO> ListaResumosUsandoChaveDeAcesso(IEnumerable<string> chavesDeAcesso)
        {
            // Repeated keys are collapsed before the query is built. Example: ["A", "A", "B"]
            // becomes ["A", "B"].
            var chaves = chavesDeAcesso.Distinct().ToList();
            // With no keys, an empty list is returned without querying the database.
            if (!chaves.Any()) return new List<ResumoNFeBO>();
            // The matches come back ordered by Id; a key with no stored summary simply adds
            // nothing to the list.
            return QueryResumos.Where(r => chaves.Contains(r.ChaveDeAcesso)).OrderBy(r => r.Id).ToList();
        }

        public void SalvaResumo(ResumoNFeBO resumo)
        {
            var table = Db.GetTable<ResumoNFeEntity>();
            ResumoNFeEntity entity;

            // Saving does not look up the access key: a summary with Id 0 is always queued as a
            // new row.
            if (resumo.Id == 0)
            {
                entity = new ResumoNFeEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                // A non-zero Id must already exist; otherwise the call throws before anything is
                // assigned.
                entity = table.FirstOrDefault(r => r.Id == resumo.Id);
                if (entity == null) throw new Exception("Resumo de NF-e não encontrado!");
            }
            entity.Nsu = resumo.Nsu;
            entity.ChaveDeAcesso = resumo.ChaveDeAcesso;
            entity.Cnpj = resumo.Cnpj;
            entity.Cpf = resumo.Cpf;
            entity.RazaoSocial = resumo.RazaoSocial;
            entity.InscricaoEstadual = resumo.InscricaoEstadual;
            entity.DataDeEmissao = resumo.DataDeEmissao;
            entity.TipoDeOperacao = resumo.TipoDeOperacao;
            entity.Valor = resumo.Valor;
            entity.DigestValue = resumo.DigestValue;
            entity.DataDoRecebimento = resumo.DataDoRecebimento;
            entity.NumeroDoProtocolo = resumo.NumeroDoProtocolo;
            entity.SituacaoNFe = resumo.SituacaoNFe;
            entity.CodigoManifestacao = resumo.CodigoManifestacao;
            entity.CnpjCpfDestinatario = resumo.CnpjCpfDestinatario;
            Copia(resumo.TimeStamp, entity.TimeStamp);
            // Changes the entity reports after this point, such as during the caller's submit,
            // reach the BO's EntityChanged handler.
            entity.PropertyChanged += resumo.EntityChanged;
        }

        public void SalvaResumos(IEnumerable<ResumoNFeBO> resumosExistentes)
        {
            // Each summary goes through SalvaResumo in order, so the first unknown Id stops the
            // loop with that exception, leaving the earlier ones already queued.
            foreach (var resumo in resumosExistentes) SalvaResumo(resumo);
        }
    }
}
