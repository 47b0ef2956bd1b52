using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Folders of shared documents and the users allowed into each. A user sees a folder only
    /// when a permission row ties them to it. Salva and Exclui write at once.
    /// </summary>
    public class PastaRepository : RepositoryBase
    {
        private IQueryable<PastaProxy> QueryPastasDoUsuario(int idUsuario)
        {
            return from pasta in Db.GetTable<PastaEntity>()
                   where Db.GetTable<PermissaoDePastaEntity>().Any(p => p.IdPasta == pasta.Id && p.IdUsuario == idUsuario)
                   orderby pasta.Nome
                   select new PastaProxy { Id = pasta.Id, TimeStamp = pasta.TimeStamp, IdPasta = pasta.IdPasta, Nome = pasta.Nome };
        }

        /// <summary>
        /// Every folder the user may open.
        /// </summary>
        public List<PastaProxy> ListaPastas(int idUsuario)
        {
            return QueryPastasDoUsuario(idUsuario).ToList();
        }

        /// <summary>
        /// The folders the user may open directly under the given one (the top ones for null).
        /// </summary>
        public List<PastaProxy> ListaPastas(int idUsuario, int? idPasta)
        {
            // object.Equals makes LINQ to SQL compare a null folder with IS NULL.
            return QueryPastasDoUsuario(idUsuario).Where(p => object.Equals(p.IdPasta, idPasta)).ToList();
        }

        /// <summary>
        /// The folder with one permission line per active user, authorised where the user may
        /// open it; null when there is no such folder.
        /// </summary>
        public PastaDTO ConsultaPasta(int idPasta)
        {
            var pasta = Db.GetTable<PastaEntity>().FirstOrDefault(p => p.Id == idPasta);
            if (pasta == null) return null;

            var permissoes = Db.GetTable<PermissaoDePastaEntity>().Where(p => p.IdPasta == idPasta).ToList().ToDictionary(p => p.IdUsuario);
            var lista = ListaPermissoesPadrao();
            foreach (var permissao in lista)
            {
                PermissaoDePastaEntity permissaoGravada;
                if (!permissoes.TryGetValue(permissao.IdUsuario, out permissaoGravada)) continue;
                permissao.Id = permissaoGravada.Id;
                permissao.Autorizado = true;
            }

            return new PastaDTO { Id = pasta.Id, TimeStamp = pasta.TimeStamp, IdPasta = pasta.IdPasta, Nome = pasta.Nome, Permissoes = lista };
        }

        /// <summary>
        /// One unauthorised line per active user, by name: the permissions of a new folder.
        /// </summary>
        public List<PastaDTO.Permissao> ListaPermissoesPadrao()
        {
            return Db.GetTable<UsuarioEntity>().Where(u => u.Ativo).OrderBy(u => u.Nome)
                .Select(u => new { u.Id, u.Nome }).ToList()
                .Select(u => new PastaDTO.Permissao { Id = 0, IdUsuario = u.Id, Nome = u.Nome, Autorizado = false })
                .ToList();
        }

        /// <summary>
        /// Writes the folder and its permissions: an authorised line without a row gets one, a
        /// line no longer authorised loses its row. The new Ids are set on the DTO.
        /// </summary>
        public void Salva(PastaDTO pasta)
        {
            var pastas = Db.GetTable<PastaEntity>();
            PastaEntity entity;
            if (pasta.Id == 0)
            {
                entity = new PastaEntity();
                pastas.InsertOnSubmit(entity);
            }
            else
            {
                entity = pastas.FirstOrDefault(p => p.Id == pasta.Id);
                if (entity == null) throw new Exception("Pasta não encontrada!");
                Copia(pasta.TimeStamp, entity.TimeStamp);
            }
            entity.IdPasta = pasta.IdPasta;
            entity.Nome = pasta.Nome;
            Db.SubmitChanges();
            pasta.Id = entity.Id;
            pasta.TimeStamp = entity.TimeStamp;

            var permissoes = Db.GetTable<PermissaoDePastaEntity>();
            var gravadas = permissoes.Where(p => p.IdPasta == entity.Id).ToList().ToDictionary(p => p.Id);
            foreach (var permissao in pasta.Permissoes ?? new List<PastaDTO.Permissao>())
            {
                if (permissao.Autorizado && permissao.Id == 0)
                {
                    var nova = new PermissaoDePastaEntity { IdPasta = entity.Id, IdUsuario = permissao.IdUsuario };
                    nova.PropertyChanged += permissao.EntityChanged;
                    permissoes.InsertOnSubmit(nova);
                }
                else if (!permissao.Autorizado && permissao.Id != 0 && gravadas.ContainsKey(permissao.Id))
                {
                    permissoes.DeleteOnSubmit(gravadas[permissao.Id]);
                    permissao.Id = 0;
                }
            }
            Db.SubmitChanges();
        }

        /// <summary>
        /// Deletes an empty folder with its permissions; a folder that still holds files or
        /// folders is refused.
        /// </summary>
        public void Exclui(int idPasta)
        {
            var pasta = Db.GetTable<PastaEntity>().FirstOrDefault(p => p.Id == idPasta);
            if (pasta == null) throw new Exception("Pasta não encontrada!");
            if (Db.GetTable<PastaEntity>().Any(p => p.IdPasta == idPasta) || Db.GetTable<ArquivoEntity>().Any(a => a.IdPasta == idPasta))
                throw new Exception("A pasta contém arquivos ou pastas e não pode ser excluída!");

            var permissoes = Db.GetTable<PermissaoDePastaEntity>();
            permissoes.DeleteAllOnSubmit(permissoes.Where(p => p.IdPasta == idPasta).ToList());
            Db.GetTable<PastaEntity>().DeleteOnSubmit(pasta);
            Db.SubmitChanges();
        }
    }
}
