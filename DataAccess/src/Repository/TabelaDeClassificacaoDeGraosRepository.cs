/*
 * Reads, deletes and saves a grain grading table as a whole: the table row, its ordered variables,
 * each variable's parameters and its deductions. ConsultaTabela builds the BO tree from four
 * queries grouped in memory; ExcluiTabela queues deletes from the children up; SalvaTabela matches
 * the BO tree against the stored rows by Id, and wires PropertyChanged handlers so that generated
 * Ids flow from the table to its variables and from each variable to its parameters and deductions
 * when the rows are inserted.
 */
using DataAccess.Entity;
using Domain.Graos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Grain grading tables with their variables, the parameters (discount per reading) and the
    /// deductions of each variable. Saving queues the writes for the caller's SubmitChanges; the Id
    /// of a new table or variable reaches its children when the row is inserted.
    /// </summary>
    public class TabelaDeClassificacaoDeGraosRepository : RepositoryBase, ITabelaDeClassificacaoDeGraosRepository
    {
        /// <summary> Null when there is no such table. </summary>
        public TabelaDeClassificacaoDeGraosBO ConsultaTabela(int idTabela)
        {
            var tabela = (from t in Db.GetTable<TabelaDeClassificacaoDeGraosEntity>()
                          where t.Id == idTabela
                          select new TabelaDeClassificacaoDeGraosBO
                          {
                              Id = t.Id,
                              TimeStamp = t.TimeStamp,
                              IdCultura = t.IdCultura,
                              Nome = t.Nome,
                              Ativa = t.Ativa
                          }).FirstOrDefault();
            if (tabela == null) return null;

            // Variables come in Sequencia order, which is the order they are added to the table.
            var variaveis = Db.GetTable<VariavelDeClassificacaoDeGraosEntity>().Where(v => v.IdTabela == idTabela).OrderBy(v => v.Sequencia).ToList();
            var idsVariaveis = variaveis.Select(v => v.Id).ToList();
            // The parameters are sorted by Tolerancia in the database and grouped in memory; a
            // lookup keeps that order within each group, so every variable gets its parameters by
            // ascending tolerance, and a variable with none gets an empty group instead of a
            // missing key.
            var parametros = Db.GetTable<ParametroDeClassificacaoDeGraosEntity>().Where(p => idsVariaveis.Contains(p.IdVariavel)).OrderBy(p => p.Tolerancia).ToList().ToLookup(p => p.IdVariavel);
            var deducoes = Db.GetTable<DeducaoDeBaseDeClassificaoDeGraosEntity>().Where(d => idsVariaveis.Contains(d.IdVariavel)).ToList().ToLookup(d => d.IdVariavel);
            // Only this table's variables are in the name map, so a deduction naming a variable
            // outside it gets a null NomeVariavelDeducao.
            var nomes = variaveis.ToDictionary(v => v.Id, v => v.Nome);

            foreach (var v in variaveis)
            {
                var variavel = new TabelaDeClassificacaoDeGraosBO.Variavel
                {
                    Id = v.Id,
                    TimeStamp = v.TimeStamp,
                    Sequencia = v.Sequencia,
                    Nome = v.Nome,
                    Tolerancia = v.Tolerancia,
                    MetodoDeArredondamento = v.MetodoDeArredondamento,
                    DeduzirTolerancia = v.DeduzirTolerancia,
                    ToleranciaConjunta = v.ToleranciaConjunta
                };
                tabela.AdicionaVariavel(variavel);
                foreach (var p in parametros[v.Id])
                    variavel.AdicionaParametro(new TabelaDeClassificacaoDeGraosBO.Parametro { Id = p.Id, TimeStamp = p.TimeStamp, Tolerancia = p.Tolerancia, Desconto = p.Desconto });
                foreach (var d in deducoes[v.Id])
                    variavel.AdicionaDeducao(new TabelaDeClassificacaoDeGraosBO.Deducao
                    {
                        Id = d.Id,
                        TimeStamp = d.TimeStamp,
                        IdVariavelDeducao = d.IdVariavelDeducao,
                        NomeVariavel = v.Nome,
                        NomeVariavelDeducao = nomes.ContainsKey(d.IdVariavelDeducao) ? nomes[d.IdVariavelDeducao] : null
                    });
            }
            return tabela;
        }

        public void ExcluiTabela(int idTabela)
        {
            // Deductions are removed both where a variable of this table owns them and where one
            // is the deducted variable, so no deduction elsewhere is left pointing at a deleted
            // variable; children are queued before their parents and nothing is submitted.
            var idsVariaveis = Db.GetTable<VariavelDeClassificacaoDeGraosEntity>().Where(v => v.IdTabela == idTabela).Select(v => v.Id).ToList();
            var deducoes = Db.GetTable<DeducaoDeBaseDeClassificaoDeGraosEntity>();
            deducoes.DeleteAllOnSubmit(deducoes.Where(d => idsVariaveis.Contains(d.IdVariavel) || idsVariaveis.Contains(d.IdVariavelDeducao)).ToList());
            var parametros = Db.GetTable<ParametroDeClassificacaoDeGraosEntity>();
            parametros.DeleteAllOnSubmit(parametros.Where(p => idsVariaveis.Contains(p.IdVariavel)).ToList());
            var variaveis = Db.GetTable<VariavelDeClassificacaoDeGraosEntity>();
            variaveis.DeleteAllOnSubmit(variaveis.Where(v => v.IdTabela == idTabela).ToList());
            var tabelas = Db.GetTable<TabelaDeClassificacaoDeGraosEntity>();
            tabelas.DeleteAllOnSubmit(tabelas.Where(t => t.Id == idTabela).ToList());
        }

        /// <summary>
        /// Writes the table and makes its stored variables, parameters and deductions exactly the
        /// BO's: new rows are added, known ones updated and the others deleted.
        /// </summary>
        public void SalvaTabela(TabelaDeClassificacaoDeGraosBO tabela)
        {
            var tabelas = Db.GetTable<TabelaDeClassificacaoDeGraosEntity>();
            TabelaDeClassificacaoDeGraosEntity entity;
            // Id 0 queues a new table; any other Id must be stored or the save throws before any
            // child is touched.
            if (tabela.Id == 0)
            {
                entity = new TabelaDeClassificacaoDeGraosEntity();
                tabelas.InsertOnSubmit(entity);
            }
            else
            {
                entity = tabelas.FirstOrDefault(t => t.Id == tabela.Id);
                if (entity == null) throw new Exception("Tabela de classificação não encontrada!");
            }
            entity.IdCultura = tabela.IdCultura;
            entity.Nome = tabela.Nome;
            entity.Ativa = tabela.Ativa;
            Copia(tabela.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += tabela.EntityChanged;

            var variaveis = Db.GetTable<VariavelDeClassificacaoDeGraosEntity>();
            var parametros = Db.GetTable<ParametroDeClassificacaoDeGraosEntity>();
            var deducoes = Db.GetTable<DeducaoDeBaseDeClassificaoDeGraosEntity>();
            // A new table has no stored rows, so the dictionaries start empty and every child is
            // inserted.
            var variaveisGravadas = tabela.Id == 0 ? new Dictionary<int, VariavelDeClassificacaoDeGraosEntity>() : variaveis.Where(v => v.IdTabela == tabela.Id).ToDictionary(v => v.Id);
            var idsGravados = variaveisGravadas.Keys.ToList();
            // Parameters and deductions are matched only among those of this table's stored
            // variables, keyed by their own Id; whatever is still in these dictionaries after the
            // loop is deleted.
            var parametrosGravados = parametros.Where(p => idsGravados.Contains(p.IdVariavel)).ToDictionary(p => p.Id);
            // Deductions are gathered by owning variable only, not by IdVariavelDeducao.
            var deducoesGravadas = deducoes.Where(d => idsGravados.Contains(d.IdVariavel)).ToDictionary(d => d.Id);

            foreach (var variavel in tabela.Variaveis)
            {
                VariavelDeClassificacaoDeGraosEntity linha;
                // A stored variable is taken out of the dictionary once matched, so those left
                // afterwards are the ones the BO dropped; an unknown non-zero Id throws. For
                // example, with stored variables 5 and 6 and a BO holding 5 and a new one, 5 is
                // updated, the new one inserted and 6 deleted at the end.
                if (variavel.Id == 0)
                {
                    linha = new VariavelDeClassificacaoDeGraosEntity();
                    variaveis.InsertOnSubmit(linha);
                }
                else if (!variaveisGravadas.TryGetValue(variavel.Id, out linha))
                    throw new Exception(string.Format("Variável {0} da tabela de classificação não encontrada!", variavel.Id));
                else
                    variaveisGravadas.Remove(variavel.Id);
                // IdTabela is copied from the BO, which for a new table is not yet the generated
                // Id; the handler below fixes it.
                linha.IdTabela = variavel.IdTabela;
                linha.Sequencia = variavel.Sequencia;
                linha.Nome = variavel.Nome;
                linha.Tolerancia = variavel.Tolerancia;
                linha.MetodoDeArredondamento = variavel.MetodoDeArredondamento;
                linha.DeduzirTolerancia = variavel.DeduzirTolerancia;
                linha.ToleranciaConjunta = variavel.ToleranciaConjunta;
                Copia(variavel.TimeStamp, linha.TimeStamp);
                // The lambdas below capture this row so each handler writes to its own variable
                // row.
                var registroDaVariavel = linha;
                // When the table row's Id changes on insert, each variable row takes it as
                // IdTabela.
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registroDaVariavel.IdTabela = entity.Id; };
                linha.PropertyChanged += variavel.EntityChanged;

                foreach (var parametro in variavel.Parametros)
                {
                    ParametroDeClassificacaoDeGraosEntity registro;
                    // Unlike variables, a parameter whose non-zero Id is not among the stored ones
                    // is inserted as a new row instead of throwing.
                    if (parametro.Id == 0 || !parametrosGravados.TryGetValue(parametro.Id, out registro))
                    {
                        registro = new ParametroDeClassificacaoDeGraosEntity();
                        parametros.InsertOnSubmit(registro);
                    }
                    else
                        parametrosGravados.Remove(parametro.Id);
                    registro.IdVariavel = parametro.IdVariavel;
                    registro.Tolerancia = parametro.Tolerancia;
                    registro.Desconto = parametro.Desconto;
                    var registroDoParametro = registro;
                    // Once the variable row gets its Id, the parameter row takes it as IdVariavel,
                    // so a new variable's parameters carry its generated Id.
                    registroDaVariavel.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(registroDaVariavel.Id)) registroDoParametro.IdVariavel = registroDaVariavel.Id; };
                    registro.PropertyChanged += parametro.EntityChanged;
                }

                foreach (var deducao in variavel.Deducoes)
                {
                    DeducaoDeBaseDeClassificaoDeGraosEntity registro;
                    // Deductions follow the same rule: a zero or unknown Id means a new row.
                    if (deducao.Id == 0 || !deducoesGravadas.TryGetValue(deducao.Id, out registro))
                    {
                        registro = new DeducaoDeBaseDeClassificaoDeGraosEntity();
                        deducoes.InsertOnSubmit(registro);
                    }
                    else
                        deducoesGravadas.Remove(deducao.Id);
                    registro.IdVariavel = deducao.IdVariavel;
                    registro.IdVariavelDeducao = deducao.IdVariavelDeducao;
                    var registroDaDeducao = registro;
                    // Same Id hand-off as for parameters, for the deduction's owning variable;
                    // IdVariavelDeducao is copied from the BO as it stands.
                    registroDaVariavel.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(registroDaVariavel.Id)) registroDaDeducao.IdVariavel = registroDaVariavel.Id; };
                    registro.PropertyChanged += deducao.EntityChanged;
                }
            }

            if (parametrosGravados.Any()) parametros.DeleteAllOnSubmit(parametrosGravados.Values);
            if (deducoesGravadas.Any()) deducoes.DeleteAllOnSubmit(deducoesGravadas.Values);
            // The parameters and deductions of a dropped variable were left in the dictionaries
            // above, so they go with it.
            if (variaveisGravadas.Any()) variaveis.DeleteAllOnSubmit(variaveisGravadas.Values);
        }
    }
}
