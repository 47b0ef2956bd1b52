using DataAccess.Entity;
using Domain.IRPF;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The IRPF chart of accounts. ListaContas keeps the accounts it read for the life of this
    /// repository (the same objects on every call, so changes made through one account's
    /// subordinates are the ones saved); saving drops that list. Saving queues the writes; the
    /// caller submits.
    /// </summary>
    public class ContaIRPFRepository : RepositoryBase, IContaIRPFRepository
    {
        private List<ContaIRPFBO> cache;

        private IQueryable<ContaIRPFBO> Query
        {
            get
            {
                return from conta in Db.GetTable<ContaIRPFEntity>()
                       select new ContaIRPFBO
                       {
                           Id = conta.Id,
                           TimeStamp = conta.TimeStamp,
                           CodigoReduzido = conta.CodigoReduzido,
                           IdContaMae = conta.IdContaMae,
                           Natureza = conta.Natureza,
                           Nome = conta.Nome,
                           SequenciaClassificacao = conta.SequenciaClassificacao,
                           Grau = conta.Grau,
                           Ativa = conta.Ativa,
                           GrupoDoDRE = conta.GrupoDoDRE,
                           Classificacao = conta.Classificacao,
                           ClassificacaoDestino = conta.ClassificacaoDestino
                       };
            }
        }

        public ContaIRPFBO ConsultaConta(int idContaIRPF)
        {
            return ListaContas().FirstOrDefault(c => c.Id == idContaIRPF);
        }

        public ContaIRPFBO ConsultaContaSemUsarCache(int idConta)
        {
            return Query.FirstOrDefault(c => c.Id == idConta);
        }

        public int ConsultaMaiorCodigoReduzido()
        {
            return Db.GetTable<ContaIRPFEntity>().Max(c => (int?)c.CodigoReduzido) ?? 0;
        }

        public int ConsultaMaiorGrau()
        {
            return Db.GetTable<ContaIRPFEntity>().Max(c => (int?)c.Grau) ?? 0;
        }

        public void Exclui(int idConta)
        {
            var table = Db.GetTable<ContaIRPFEntity>();
            var entity = table.FirstOrDefault(c => c.Id == idConta);
            if (entity == null) throw new Exception("Conta não localizada!");
            table.DeleteOnSubmit(entity);
            cache = null;
        }

        public List<ContaIRPFBO> ListaContas()
        {
            return cache ?? (cache = Query.OrderBy(c => c.Classificacao).ToList());
        }

        public void Salva(ContaIRPFBO contaBusiness)
        {
            var table = Db.GetTable<ContaIRPFEntity>();
            ContaIRPFEntity entity;
            if (contaBusiness.Id == 0)
            {
                entity = new ContaIRPFEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == contaBusiness.Id);
                if (entity == null) throw new Exception("Conta não localizada!");
            }
            entity.CodigoReduzido = contaBusiness.CodigoReduzido;
            entity.IdContaMae = contaBusiness.IdContaMae;
            entity.Natureza = contaBusiness.Natureza;
            entity.Nome = contaBusiness.Nome;
            entity.SequenciaClassificacao = contaBusiness.SequenciaClassificacao;
            entity.Grau = contaBusiness.Grau;
            entity.Ativa = contaBusiness.Ativa;
            entity.GrupoDoDRE = contaBusiness.GrupoDoDRE;
            entity.Classificacao = contaBusiness.Classificacao;
            entity.ClassificacaoDestino = contaBusiness.ClassificacaoDestino;
            Copia(contaBusiness.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += contaBusiness.EntityChanged;
            cache = null;
        }

        public void Salva(IEnumerable<ContaIRPFBO> contasSubordinadasTodosOsGraus)
        {
            foreach (var conta in contasSubordinadasTodosOsGraus.ToList()) Salva(conta);
        }
    }
}
