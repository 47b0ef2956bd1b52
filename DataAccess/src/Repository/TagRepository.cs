/*
 * Lists, reads, saves and deletes tags with their values and screen associations. ListaTags and
 * ConsultaTag both build DTOs through monta; SalvaTag writes the tag row first to get its Id and
 * then replaces every child row, and ExcluiTag removes the children before the tag; both share
 * excluiFilhos.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Tags, with the values each may take and the screens that show it. Saving and deleting
    /// write at once; a saved tag's values and screens replace the stored ones.
    /// </summary>
    public class TagRepository : RepositoryBase
    {
        public List<TagDTO> ListaTags()
        {
            var tags = Db.GetTable<TagEntity>().OrderBy(t => t.Nome).ToList();
            // Every value and association row is read once and grouped by tag, instead of one
            // query per tag; a tag without any gets empty lists.
            var valores = Db.GetTable<ValorDeTagEntity>().ToLookup(v => v.IdTag);
            var associacoes = Db.GetTable<AssociacaoDeTagEntity>().ToLookup(a => a.IdTag);
            return tags.Select(t => monta(t, valores[t.Id], associacoes[t.Id])).ToList();
        }

        public List<TagProxy> ListaTagsProxy()
        {
            return Db.GetTable<TagEntity>().OrderBy(t => t.Nome).Select(t => new TagProxy { Id = t.Id, Nome = t.Nome }).ToList();
        }

        /// <summary>
        /// Null when there is no such tag.
        /// </summary>
        public TagDTO ConsultaTag(int idTag)
        {
            var tag = Db.GetTable<TagEntity>().FirstOrDefault(t => t.Id == idTag);
            if (tag == null) return null;
            return monta(tag,
                         Db.GetTable<ValorDeTagEntity>().Where(v => v.IdTag == idTag).OrderBy(v => v.Id).ToList(),
                         Db.GetTable<AssociacaoDeTagEntity>().Where(a => a.IdTag == idTag).OrderBy(a => a.Id).ToList());
        }

        public void SalvaTag(TagDTO tag)
        {
            var tags = Db.GetTable<TagEntity>();
            TagEntity entity;
            if (tag.Id == 0)
            {
                entity = new TagEntity();
                tags.InsertOnSubmit(entity);
            }
            else
            {
                entity = tags.FirstOrDefault(t => t.Id == tag.Id);
                if (entity == null) throw new Exception("Tag não encontrada!");
                Copia(tag.TimeStamp, entity.TimeStamp);
            }
            entity.Nome = tag.Nome;
            // This first submit gives a new tag its generated Id and the tag its current
            // timestamp, which are written back to the DTO before PropagaId and the child rows use
            // them.
            Db.SubmitChanges();
            tag.Id = entity.Id;
            tag.TimeStamp = entity.TimeStamp;
            tag.PropagaId();

            // All stored children are deleted and the DTO's are inserted anew, so the children get
            // new Ids on each save; a null list means no children. The tag row is already written
            // when this second submit runs.
            excluiFilhos(tag.Id);
            Db.GetTable<ValorDeTagEntity>().InsertAllOnSubmit((tag.Valores ?? new List<TagDTO.ValorDeTag>()).Select(v => new ValorDeTagEntity { IdTag = tag.Id, Valor = v.Valor }));
            Db.GetTable<AssociacaoDeTagEntity>().InsertAllOnSubmit((tag.Associacoes ?? new List<TagDTO.Associacao>()).Select(a => new AssociacaoDeTagEntity { IdTag = tag.Id, Tela = a.Tela, Rotulo = a.Rotulo, Obrigatorio = a.Obrigatorio }));
            Db.SubmitChanges();
        }

        public void ExcluiTag(int idTag)
        {
            var tags = Db.GetTable<TagEntity>();
            var entity = tags.FirstOrDefault(t => t.Id == idTag);
            // A missing tag throws; children are queued for deletion before the tag row.
            if (entity == null) throw new Exception("Tag não encontrada!");
            excluiFilhos(idTag);
            tags.DeleteOnSubmit(entity);
            Db.SubmitChanges();
        }

        private void excluiFilhos(int idTag)
        {
            var valores = Db.GetTable<ValorDeTagEntity>();
            valores.DeleteAllOnSubmit(valores.Where(v => v.IdTag == idTag).ToList());
            var associacoes = Db.GetTable<AssociacaoDeTagEntity>();
            associacoes.DeleteAllOnSubmit(associacoes.Where(a => a.IdTag == idTag).ToList());
        }

        /// <summary>
        /// Used by both readers: ListaTags passes lookup groups, ConsultaTag passes lists ordered
        /// by Id.
        /// </summary>
        private static TagDTO monta(TagEntity tag, IEnumerable<ValorDeTagEntity> valores, IEnumerable<AssociacaoDeTagEntity> associacoes)
        {
            return new TagDTO
            {
                Id = tag.Id,
                TimeStamp = tag.TimeStamp,
                Nome = tag.Nome,
                Valores = valores.Select(v => new TagDTO.ValorDeTag { Id = v.Id, IdTag = v.IdTag, Valor = v.Valor }).ToList(),
                Associacoes = associacoes.Select(a => new TagDTO.Associacao { Id = a.Id, IdTag = a.IdTag, Tela = a.Tela, Rotulo = a.Rotulo, Obrigatorio = a.Obrigatorio }).ToList()
            };
        }
    }
}
