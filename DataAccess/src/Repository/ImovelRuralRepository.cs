/*
 * Loads, saves and deletes rural properties together with their child rows, the counterparts and
 * explorations. Reads project properties through QueryImoveis, and then carrega attaches the
 * children of all of them at once. SalvaImovel maps the property's own fields and then calls
 * salvaContrapartes and salvaExploracoes, which reconcile the stored child rows against the BO's
 * lists. ExcluiImoveis queues the children's deletes before the properties'.
 */
using DataAccess.Entity;
using Domain.Imobilizado;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Rural properties with their counterparts and explorations. Saving queues the writes for
    /// the caller's SubmitChanges: a new property's Id reaches its counterparts and explorations
    /// through ImovelChanged, and from them the rows still waiting to be inserted.
    /// </summary>
    public class ImovelRuralRepository : RepositoryBase, IImovelRuralRepository
    {
        /// <summary>
        /// Projects only the property's own columns. A BO from here has no children until it passes
        /// through carrega.
        /// </summary>
        private IQueryable<ImovelRuralBO> QueryImoveis
        {
            get
            {
                return from i in Db.GetTable<ImovelRuralEntity>()
                       select new ImovelRuralBO
                       {
                           Id = i.Id,
                           TimeStamp = i.TimeStamp,
                           Matricula = i.Matricula,
                           Nirf = i.Nirf,
                           Caepf = i.Caepf,
                           IdInscricaoEstadual = i.IdInscricaoEstadual,
                           IsImovelPrincipalDaInscricao = i.IsImovelPrincipalDaInscricao,
                           IsHabilitadoParaLancamentos = i.IsHabilitadoParaLancamentos,
                           Nome = i.Nome,
                           Endereco = i.Endereco,
                           Numero = i.Numero,
                           Complemento = i.Complemento,
                           Bairro = i.Bairro,
                           IdMunicipio = i.IdMunicipio,
                           Cep = i.Cep
                       };
            }
        }

        /// <summary>
        /// Null when there is no such property.
        /// </summary>
        public ImovelRuralBO ConsultaImovel(int idImovel)
        {
            // ToList runs first because carrega needs the properties in memory. An unknown id
            // gives an empty list, which carrega returns unchanged, so the result is null.
            return carrega(QueryImoveis.Where(i => i.Id == idImovel).ToList()).FirstOrDefault();
        }

        public void ExcluiImoveis(IEnumerable<int> idsImoveis)
        {
            // The children are queued for deletion ahead of the properties they point to through
            // IdImovel.
            var ids = idsImoveis.Distinct().ToList();
            var contrapartes = Db.GetTable<ContraparteDeImovelRuralEntity>();
            // An id with no stored rows simply matches nothing; unlike SalvaImovel, no exception
            // is thrown.
            contrapartes.DeleteAllOnSubmit(contrapartes.Where(c => ids.Contains(c.IdImovel)).ToList());
            var exploracoes = Db.GetTable<ExploracaoDeImovelRuralEntity>();
            exploracoes.DeleteAllOnSubmit(exploracoes.Where(e => ids.Contains(e.IdImovel)).ToList());
            var imoveis = Db.GetTable<ImovelRuralEntity>();
            imoveis.DeleteAllOnSubmit(imoveis.Where(i => ids.Contains(i.Id)).ToList());
        }

        public List<ImovelRuralBO> ListaImoveisDaInscricao(int idInscricaoEstadual)
        {
            return carrega(QueryImoveis.Where(i => i.IdInscricaoEstadual == idInscricaoEstadual).OrderBy(i => i.Nome).ToList());
        }

        /// <summary>
        /// Writes the property and makes its stored counterparts and explorations exactly the
        /// BO's: new ones are added, known ones updated and the others deleted.
        /// </summary>
        public void SalvaImovel(ImovelRuralBO imovel)
        {
            var table = Db.GetTable<ImovelRuralEntity>();
            ImovelRuralEntity entity;

            // Id 0 means a new property, inserted now and filled in below.
            if (imovel.Id == 0)
            {
                entity = new ImovelRuralEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(i => i.Id == imovel.Id);
                // Throws before anything of this property or its children is queued.
                if (entity == null) throw new Exception("Imóvel rural não encontrado!");
            }
            entity.Matricula = imovel.Matricula;
            entity.Nirf = imovel.Nirf;
            entity.Caepf = imovel.Caepf;
            entity.IdInscricaoEstadual = imovel.IdInscricaoEstadual;
            entity.IsImovelPrincipalDaInscricao = imovel.IsImovelPrincipalDaInscricao;
            entity.IsHabilitadoParaLancamentos = imovel.IsHabilitadoParaLancamentos;
            entity.Nome = imovel.Nome;
            entity.Endereco = imovel.Endereco;
            entity.Numero = imovel.Numero;
            entity.Complemento = imovel.Complemento;
            entity.Bairro = imovel.Bairro;
            entity.IdMunicipio = imovel.IdMunicipio;
            entity.Cep = imovel.Cep;
            Copia(imovel.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += imovel.EntityChanged;

            // Runs after the property's own fields are set. For a new property imovel.Id is still
            // 0 here, so the children find no stored rows.
            salvaContrapartes(imovel);
            salvaExploracoes(imovel);
        }

        private void salvaContrapartes(ImovelRuralBO imovel)
        {
            var table = Db.GetTable<ContraparteDeImovelRuralEntity>();
            // A new property can have no stored counterparts, so the query is skipped. Otherwise
            // the stored rows, keyed by Id, become the candidates for deletion.
            var gravadas = imovel.Id == 0 ? new Dictionary<int, ContraparteDeImovelRuralEntity>() : table.Where(c => c.IdImovel == imovel.Id).ToDictionary(c => c.Id);

            foreach (var contraparte in imovel.Contrapartes)
            {
                ContraparteDeImovelRuralEntity entity;
                if (contraparte.Id == 0)
                {
                    entity = new ContraparteDeImovelRuralEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    // A non-zero Id has to be among this property's stored counterparts. An Id
                    // stored under another property throws instead of being moved.
                    if (!gravadas.TryGetValue(contraparte.Id, out entity)) throw new Exception(string.Format("Contraparte {0} não encontrada!", contraparte.Id));
                    // Removing marks the row as kept, and whatever is left after the loop is
                    // deleted. For example, with 1, 2 and 3 stored and a BO holding 1, 3 and a new
                    // counterpart, 1 and 3 are updated, one row is inserted and 2 is deleted.
                    gravadas.Remove(contraparte.Id);
                }
                // IdImovel comes from the child BO, not from imovel.Id.
                entity.IdImovel = contraparte.IdImovel;
                entity.CodigoDoTipo = contraparte.CodigoDoTipo;
                entity.IdEmpresa = contraparte.IdEmpresa;
                entity.Nome = contraparte.Nome;
                entity.Natureza = contraparte.Natureza;
                entity.Cnpj = contraparte.Cnpj;
                entity.Cpf = contraparte.Cpf;
                entity.PercentagemDeParticipacao = contraparte.PercentagemDeParticipacao;
                Copia(contraparte.TimeStamp, entity.TimeStamp);

                var linha = entity;
                var item = contraparte;
                // Only IdImovel is mirrored from the BO to the row. The handler stays attached, so
                // saving the same BO twice adds a second one.
                contraparte.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(item.IdImovel)) linha.IdImovel = item.IdImovel; };
                entity.PropertyChanged += contraparte.EntityChanged;
            }

            // An existing property saved with an empty Contrapartes list loses all its stored
            // counterparts.
            if (gravadas.Any()) table.DeleteAllOnSubmit(gravadas.Values);
        }

        private void salvaExploracoes(ImovelRuralBO imovel)
        {
            var table = Db.GetTable<ExploracaoDeImovelRuralEntity>();
            // Same reconciliation as for counterparts: stored explorations not matched by Id below
            // are deleted.
            var gravadas = imovel.Id == 0 ? new Dictionary<int, ExploracaoDeImovelRuralEntity>() : table.Where(e => e.IdImovel == imovel.Id).ToDictionary(e => e.Id);

            foreach (var exploracao in imovel.Exploracoes)
            {
                ExploracaoDeImovelRuralEntity entity;
                if (exploracao.Id == 0)
                {
                    entity = new ExploracaoDeImovelRuralEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    // A non-zero Id that is not stored for this property throws, and nothing more
                    // is queued from this loop.
                    if (!gravadas.TryGetValue(exploracao.Id, out entity)) throw new Exception(string.Format("Exploração {0} não encontrada!", exploracao.Id));
                    gravadas.Remove(exploracao.Id);
                }
                entity.IdImovel = exploracao.IdImovel;
                entity.IdEmpresa = exploracao.IdEmpresa;
                entity.DataInicial = exploracao.DataInicial;
                entity.DataFinal = exploracao.DataFinal;
                Copia(exploracao.TimeStamp, entity.TimeStamp);

                var linha = entity;
                var item = exploracao;
                exploracao.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(item.IdImovel)) linha.IdImovel = item.IdImovel; };
                entity.PropertyChanged += exploracao.EntityChanged;
            }

            // Leftover explorations are queued for deletion with the caller's submit.
            if (gravadas.Any()) table.DeleteAllOnSubmit(gravadas.Values);
        }

        /// <summary>
        /// Reads the counterparts and explorations of all the properties in two queries.
        /// </summary>
        private List<ImovelRuralBO> carrega(List<ImovelRuralBO> imoveis)
        {
            // Returns before querying when the list is empty, so no query runs with an empty id
            // list.
            if (!imoveis.Any()) return imoveis;

            var ids = imoveis.Select(i => i.Id).ToList();
            // Sorting by Id before ToLookup keeps each property's children in ascending Id order,
            // since the lookup preserves source order within each key.
            var contrapartes = Db.GetTable<ContraparteDeImovelRuralEntity>().Where(c => ids.Contains(c.IdImovel)).OrderBy(c => c.Id).ToList().ToLookup(c => c.IdImovel);
            var exploracoes = Db.GetTable<ExploracaoDeImovelRuralEntity>().Where(e => ids.Contains(e.IdImovel)).OrderBy(e => e.Id).ToList().ToLookup(e => e.IdImovel);

            foreach (var imovel in imoveis)
            {
                imovel.AdicionaContrapartes(contrapartes[imovel.Id].Select(c => new ImovelRuralBO.Contraparte
                {
                    Id = c.Id,
                    TimeStamp = c.TimeStamp,
                    IdImovel = c.IdImovel,
                    CodigoDoTipo = c.CodigoDoTipo,
                    IdEmpresa = c.IdEmpresa,
                    Nome = c.Nome,
                    Natureza = c.Natureza,
                    Cnpj = c.Cnpj,
                    Cpf = c.Cpf,
                    PercentagemDeParticipacao = c.PercentagemDeParticipacao
                }).ToList());
                imovel.AdicionaExploracoes(exploracoes[imovel.Id].Select(e => new ImovelRuralBO.Exploracao
                {
                    Id = e.Id,
                    TimeStamp = e.TimeStamp,
                    IdImovel = e.IdImovel,
                    IdEmpresa = e.IdEmpresa,
                    DataInicial = e.DataInicial,
                    DataFinal = e.DataFinal
                }).ToList());
            }
            // Returns the same list it received, now filled with children.
            return imoveis;
        }
    }
}
