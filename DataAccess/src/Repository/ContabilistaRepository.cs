/*
 * Reads, saves and deletes accountants with their registration numbers, address, contacts,
 * municipality and active flag. Reads fetch the entity and copy it into a business object.
 * SalvaContabilista inserts for Id 0 and otherwise updates the stored row, throwing when it is
 * missing. ExcluiContabilista deletes whatever row matches. Writes are only queued; no method here
 * submits them.
 */
using DataAccess.Entity;
using Domain.IRPF;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ContabilistaRepository : RepositoryBase, IContabilistaRepository
    {
        /// <summary>
        /// Null when there is no such accountant.
        /// </summary>
        public ContabilistaBO ConsultaContabilista(int idContabilista)
        {
            // Fetches the whole row and maps it in memory, so the null check can return before any
            // business object is built.
            var c = Db.GetTable<ContabilistaEntity>().FirstOrDefault(e => e.Id == idContabilista);
            if (c == null) return null;
            return new ContabilistaBO
            {
                Id = c.Id,
                TimeStamp = c.TimeStamp,
                Nome = c.Nome,
                Cpf = c.Cpf,
                Crc = c.Crc,
                Cnpj = c.Cnpj,
                Cep = c.Cep,
                Logradouro = c.Logradouro,
                NumeroDoImovel = c.NumeroDoImovel,
                ComplementoDoEndereco = c.ComplementoDoEndereco,
                Bairro = c.Bairro,
                Telefone = c.Telefone,
                Fax = c.Fax,
                Email = c.Email,
                IdMunicipio = c.IdMunicipio,
                Ativo = c.Ativo
            };
        }

        public void ExcluiContabilista(int idContabilista)
        {
            var table = Db.GetTable<ContabilistaEntity>();
            // Deleting the matches of a filter makes an unknown Id a no-op, whereas saving with an
            // unknown Id throws.
            table.DeleteAllOnSubmit(table.Where(c => c.Id == idContabilista).ToList());
        }

        public void SalvaContabilista(ContabilistaBO contabilistaBusiness)
        {
            var table = Db.GetTable<ContabilistaEntity>();
            ContabilistaEntity entity;
            // Id 0 marks a new accountant, queued for insertion; any other Id must name a stored
            // row.
            if (contabilistaBusiness.Id == 0)
            {
                entity = new ContabilistaEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == contabilistaBusiness.Id);
                if (entity == null) throw new Exception("Contabilista não encontrado!");
            }
            // Every business field except Id is copied, so the row ends up as the business object
            // describes it.
            entity.Nome = contabilistaBusiness.Nome;
            entity.Cpf = contabilistaBusiness.Cpf;
            entity.Crc = contabilistaBusiness.Crc;
            entity.Cnpj = contabilistaBusiness.Cnpj;
            entity.Cep = contabilistaBusiness.Cep;
            entity.Logradouro = contabilistaBusiness.Logradouro;
            entity.NumeroDoImovel = contabilistaBusiness.NumeroDoImovel;
            entity.ComplementoDoEndereco = contabilistaBusiness.ComplementoDoEndereco;
            entity.Bairro = contabilistaBusiness.Bairro;
            entity.Telefone = contabilistaBusiness.Telefone;
            entity.Fax = contabilistaBusiness.Fax;
            entity.Email = contabilistaBusiness.Email;
            entity.IdMunicipio = contabilistaBusiness.IdMunicipio;
            entity.Ativo = contabilistaBusiness.Ativo;
            Copia(contabilistaBusiness.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += contabilistaBusiness.EntityChanged;
        }
    }
}
