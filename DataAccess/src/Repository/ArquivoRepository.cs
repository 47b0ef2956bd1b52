/*
 * Stores files with their contents, read and written as ArquivoBO or ArquivoDTO. The ArquivoBO
 * saves and the single-id delete only queue work on Db. The DTO saves, the property update, the
 * list delete and the folder move submit at once, and the saves copy the database's Id or
 * TimeStamp back into the DTO they were given. Lista reads files by id, contents included.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Stored files (documents attached to records or kept in shared folders), with their
    /// contents.
    /// </summary>
    public class ArquivoRepository : RepositoryBase, IArquivoRepository
    {
        public List<ArquivoBO> Lista(IEnumerable<int> idsArquivos)
        {
            var ids = idsArquivos.ToList();
            // Ids that are not found are left out, and the list has no fixed order.
            return Db.GetTable<ArquivoEntity>().Where(a => ids.Contains(a.Id)).Select(a => new ArquivoBO
            {
                Id = a.Id,
                TimeStamp = a.TimeStamp,
                Nome = a.Nome,
                IdPasta = a.IdPasta,
                IdTipoDeDocumento = a.IdTipoDeDocumento,
                Tamanho = a.Tamanho,
                IdUsuario = a.IdUsuario,
                ArquivadoEm = a.ArquivadoEm,
                Extensao = a.Extensao,
                Comentarios = a.Comentarios,
                Dados = a.Dados,
                Origem = a.Origem,
                IdOrigem = a.IdOrigem
            }).ToList();
        }

        public void Salva(IEnumerable<ArquivoBO> arquivos)
        {
            // Each file is queued through the single-file save; nothing is submitted.
            foreach (var arquivo in arquivos) Salva(arquivo);
        }

        public void Salva(ArquivoBO arquivo)
        {
            var table = Db.GetTable<ArquivoEntity>();
            ArquivoEntity entity;
            // Id 0 inserts. Otherwise the stored file must exist, or an exception stops the save
            // and leaves the earlier files of a batch queued.
            if (arquivo.Id == 0)
            {
                entity = new ArquivoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == arquivo.Id);
                if (entity == null) throw new Exception("Arquivo não encontrado!");
            }
            entity.Nome = arquivo.Nome;
            entity.IdPasta = arquivo.IdPasta;
            entity.IdTipoDeDocumento = arquivo.IdTipoDeDocumento;
            entity.Tamanho = arquivo.Tamanho;
            entity.IdUsuario = arquivo.IdUsuario;
            entity.ArquivadoEm = arquivo.ArquivadoEm;
            entity.Extensao = arquivo.Extensao;
            entity.Comentarios = arquivo.Comentarios;
            entity.Dados = arquivo.Dados;
            entity.Origem = arquivo.Origem;
            entity.IdOrigem = arquivo.IdOrigem;
            Copia(arquivo.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += arquivo.EntityChanged;
        }

        public void Exclui(int idArquivo)
        {
            var table = Db.GetTable<ArquivoEntity>();
            var entity = table.FirstOrDefault(a => a.Id == idArquivo);
            // Unlike the list overload, an unknown id throws here, and the delete is only queued.
            if (entity == null) throw new Exception("Arquivo não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Writes the file at once and gives it back its Id and version.
        /// </summary>
        public void Salva(ArquivoDTO arquivo)
        {
            // Wrapped in a one-element array so it shares the batch path, including the
            // write-back.
            Salva(new[] { arquivo });
        }

        /// <summary>
        /// Writes the files at once and gives each back its Id and version.
        /// </summary>
        public void Salva(IEnumerable<ArquivoDTO> arquivos)
        {
            var table = Db.GetTable<ArquivoEntity>();
            // Pairs each DTO with its entity, because new Ids and versions exist only after
            // SubmitChanges.
            var gravados = new List<KeyValuePair<ArquivoDTO, ArquivoEntity>>();
            foreach (var arquivo in arquivos)
            {
                ArquivoEntity entity;
                if (arquivo.Id == 0)
                {
                    entity = new ArquivoEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    entity = table.FirstOrDefault(a => a.Id == arquivo.Id);
                    // The throw comes before SubmitChanges, so none of the batch is written here,
                    // though inserts already queued stay pending on Db.
                    if (entity == null) throw new Exception("Arquivo não encontrado!");
                }
                entity.Nome = arquivo.Nome;
                entity.IdPasta = arquivo.IdPasta;
                entity.IdTipoDeDocumento = arquivo.IdTipoDeDocumento;
                entity.Tamanho = arquivo.Tamanho;
                entity.IdUsuario = arquivo.IdUsuario;
                entity.ArquivadoEm = arquivo.ArquivadoEm;
                entity.Extensao = arquivo.Extensao;
                entity.Comentarios = arquivo.Comentarios;
                entity.Dados = arquivo.Dados;
                entity.Origem = arquivo.Origem;
                entity.IdOrigem = arquivo.IdOrigem;
                Copia(arquivo.TimeStamp, entity.TimeStamp);
                gravados.Add(new KeyValuePair<ArquivoDTO, ArquivoEntity>(arquivo, entity));
            }
            // One submit writes all the files together, along with any other change already queued
            // on Db.
            Db.SubmitChanges();
            foreach (var gravado in gravados)
            {
                // Copying the Id back lets a later save of the same DTO find its row rather than
                // insert it again.
                gravado.Key.Id = gravado.Value.Id;
                gravado.Key.TimeStamp = gravado.Value.TimeStamp;
            }
        }

        /// <summary>
        /// Writes the properties a user edits (name, folder, document type, extension, comments)
        /// at once and gives back the new version; the contents stay as they are.
        /// </summary>
        public void Salva(PropriedadesDeDocumentoCompartilhadoDTO propriedades)
        {
            // Size, contents, user, filing date and origin are left untouched.
            var entity = Db.GetTable<ArquivoEntity>().FirstOrDefault(a => a.Id == propriedades.Id);
            if (entity == null) throw new Exception("Arquivo não encontrado!");
            entity.Nome = propriedades.Nome;
            entity.IdPasta = propriedades.IdPasta;
            entity.IdTipoDeDocumento = propriedades.IdTipoDeDocumento;
            entity.Extensao = propriedades.Extensao;
            entity.Comentarios = propriedades.Comentarios;
            Copia(propriedades.TimeStamp, entity.TimeStamp);
            Db.SubmitChanges();
            // The caller gets back the version written by this submit.
            propriedades.TimeStamp = entity.TimeStamp;
        }

        /// <summary>
        /// Deletes the files and writes at once.
        /// </summary>
        public void Exclui(IEnumerable<int> idsArquivos)
        {
            var ids = idsArquivos.ToList();
            var table = Db.GetTable<ArquivoEntity>();
            // Ids with no stored file are skipped without an error.
            table.DeleteAllOnSubmit(table.Where(a => ids.Contains(a.Id)).ToList());
            Db.SubmitChanges();
        }

        /// <summary>
        /// Moves the files to the folder and writes at once.
        /// </summary>
        public void AlteraPasta(IEnumerable<int> idsArquivos, int idPasta)
        {
            var ids = idsArquivos.ToList();
            // The files are loaded and changed one by one; ids that are not found are ignored.
            foreach (var arquivo in Db.GetTable<ArquivoEntity>().Where(a => ids.Contains(a.Id)).ToList())
                arquivo.IdPasta = idPasta;
            Db.SubmitChanges();
        }
    }
}
