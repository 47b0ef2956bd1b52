using DataAccess.Entity;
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
            foreach (var arquivo in arquivos) Salva(arquivo);
        }

        public void Salva(ArquivoBO arquivo)
        {
            var table = Db.GetTable<ArquivoEntity>();
            ArquivoEntity entity;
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
            if (entity == null) throw new Exception("Arquivo não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Moves the files to the folder and writes at once.
        /// </summary>
        public void AlteraPasta(IEnumerable<int> idsArquivos, int idPasta)
        {
            var ids = idsArquivos.ToList();
            foreach (var arquivo in Db.GetTable<ArquivoEntity>().Where(a => ids.Contains(a.Id)).ToList())
                arquivo.IdPasta = idPasta;
            Db.SubmitChanges();
        }
    }
}
