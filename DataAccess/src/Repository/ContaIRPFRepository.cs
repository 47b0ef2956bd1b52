/*
 * Reads, saves, deletes and imports IRPF accounts. A field holds the whole chart, ordered by
 * classification, once it is first read. ConsultaConta searches that list, while
 * ConsultaContaSemUsarCache and the two maximum queries go to the table each time. Salva, Exclui
 * and the import clear the list so that the next read reloads it. Unlike the other writes, the
 * import calls SubmitChanges itself, once per grade of the managerial chart.
 */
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
        /// <summary>
        /// Null until ListaContas loads it, and set back to null by every write method.
        /// </summary>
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
            // The nullable cast makes an empty table give null, and so 0, where Max over
            // non-nullable ints would throw.
            return Db.GetTable<ContaIRPFEntity>().Max(c => (int?)c.CodigoReduzido) ?? 0;
        }

        public int ConsultaMaiorGrau()
        {
            // Same null-to-0 rule as the code maximum above.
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
            // The first call runs the query; later calls return the same list and objects until a
            // write clears the field.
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

        /// <summary>
        /// Copies the managerial chart of accounts into the IRPF chart: each managerial account whose
        /// classification the IRPF chart lacks becomes an IRPF account with its code, name, nature,
        /// grade and DRE group, under the IRPF account of its parent's classification, and the
        /// managerial account without an IRPF account is linked to it. Grade by grade, so that
        /// parents have their Ids before their children are written.
        /// </summary>
        public void ImportaPlanoDeContasGerencial()
        {
            var tabela = Db.GetTable<ContaIRPFEntity>();
            // Maps each existing classification to an IRPF Id; when several accounts share a
            // classification, the first one read wins. New accounts are added to this map below as
            // they get Ids, so later grades can find their parents.
            var idsPorClassificacao = tabela.ToList().GroupBy(c => c.Classificacao).ToDictionary(g => g.Key, g => g.First().Id);
            // Sorting by grade puts each grade's group after the grades above it, and the GroupBy
            // below keeps that order.
            var gerenciais = Db.GetTable<ContaContabilEntity>().OrderBy(c => c.Grau).ThenBy(c => c.Classificacao).ToList();
            var classificacaoPorId = gerenciais.ToDictionary(c => c.Id, c => c.Classificacao);
            foreach (var grau in gerenciais.GroupBy(c => c.Grau))
            {
                var novas = new List<KeyValuePair<ContaContabilEntity, ContaIRPFEntity>>();
                // Accounts whose classification already exists in the IRPF chart are skipped, so a
                // repeated import does not insert them again.
                foreach (var gerencial in grau.Where(c => !idsPorClassificacao.ContainsKey(c.Classificacao)))
                {
                    // Finds the parent's classification through the managerial parent Id. With no
                    // parent, with a parent outside the managerial chart, or with a parent
                    // classification that has no IRPF account yet, the new account gets no parent.
                    var classificacaoMae = gerencial.IdContaMae.HasValue && classificacaoPorId.ContainsKey(gerencial.IdContaMae.Value) ? classificacaoPorId[gerencial.IdContaMae.Value] : null;
                    var conta = new ContaIRPFEntity
                    {
                        CodigoReduzido = gerencial.CodigoReduzido,
                        IdContaMae = classificacaoMae != null && idsPorClassificacao.ContainsKey(classificacaoMae) ? idsPorClassificacao[classificacaoMae] : null,
                        Natureza = gerencial.Natureza,
                        Nome = gerencial.Nome,
                        SequenciaClassificacao = gerencial.SequenciaClassificacao,
                        Grau = gerencial.Grau,
                        Ativa = gerencial.Ativa,
                        GrupoDoDRE = gerencial.GrupoDoDRE,
                        Classificacao = gerencial.Classificacao,
                        ClassificacaoDestino = gerencial.ClassificacaoDestino
                    };
                    tabela.InsertOnSubmit(conta);
                    novas.Add(new KeyValuePair<ContaContabilEntity, ContaIRPFEntity>(gerencial, conta));
                }
                // This call also writes the IdContaIRPF links set in the previous pass; the links
                // of the last grade wait for the next SubmitChanges.
                Db.SubmitChanges();
                foreach (var nova in novas)
                {
                    // Example: managerial account 1.1 inserted as IRPF Id 40 makes 1.1 map to 40,
                    // so its child 1.1.01 in the next grade gets IdContaMae 40.
                    idsPorClassificacao[nova.Value.Classificacao] = nova.Value.Id;
                    // A managerial account already linked to an IRPF account keeps its link.
                    if (!nova.Key.IdContaIRPF.HasValue) nova.Key.IdContaIRPF = nova.Value.Id;
                }
            }
            cache = null;
        }

        public void Salva(IEnumerable<ContaIRPFBO> contasSubordinadasTodosOsGraus)
        {
            // Takes a snapshot of the sequence first, so it is enumerated once, then saves each
            // account in order; each save clears the cached list again.
            foreach (var conta in contasSubordinadasTodosOsGraus.ToList()) Salva(conta);
        }
    }
}
