/*
 * Reads grain grading tables in two forms: a flat list for display with an Ativa/Inativa label,
 * and full transfer objects built by Monta. Monta reads the chosen tables with their crop name,
 * then reads the variables of those tables, their parameters and their deductions in three more
 * queries. It nests them in memory per table and per variable. Both forms sort by crop name, then
 * table name, and the inner join leaves out a table whose crop row is missing.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the grain grading tables of the crops with their variables, the discount of each
    /// reading of a variable (parameters) and the variables deducted from a variable's base.
    /// </summary>
    public class TabelaDeClassificacaoDeGraosReader : BasicReader
    {
        public List<TabelaDeClassificacaoDeGraosProxy> ListaTabelasProxy()
        {
            // The proxy carries label text in place of the active flag.
            return (from tabela in Db.GetTable<TabelaDeClassificacaoDeGraosEntity>()
                    join cultura in Db.GetTable<CulturaEntity>() on tabela.IdCultura equals cultura.Id
                    orderby cultura.Nome, tabela.Nome
                    select new TabelaDeClassificacaoDeGraosProxy
                    {
                        IdTabela = tabela.Id,
                        NomeDaCultura = cultura.Nome,
                        NomeDaTabela = tabela.Nome,
                        Situacao = tabela.Ativa ? "Ativa" : "Inativa"
                    }).ToList();
        }

        public List<TabelaDeClassificacaoDeGraosDTO> ListaTabelasDTO()
        {
            return Monta(Db.GetTable<TabelaDeClassificacaoDeGraosEntity>());
        }

        public TabelaDeClassificacaoDeGraosDTO ConsultaTabela(int idTabela)
        {
            // Returns null when no table has that id.
            return Monta(Db.GetTable<TabelaDeClassificacaoDeGraosEntity>().Where(t => t.Id == idTabela)).FirstOrDefault();
        }

        private List<TabelaDeClassificacaoDeGraosDTO> Monta(IQueryable<TabelaDeClassificacaoDeGraosEntity> query)
        {
            // The query argument lets ConsultaTabela narrow this to one table while
            // ListaTabelasDTO passes the whole table; the crop join applies in both cases.
            var tabelas = (from tabela in query
                           join cultura in Db.GetTable<CulturaEntity>() on tabela.IdCultura equals cultura.Id
                           orderby cultura.Nome, tabela.Nome
                           select new TabelaDeClassificacaoDeGraosDTO
                           {
                               Id = tabela.Id,
                               TimeStamp = tabela.TimeStamp,
                               IdCultura = tabela.IdCultura,
                               Nome = tabela.Nome,
                               Ativa = tabela.Ativa,
                               NomeDaCultura = cultura.Nome
                           }).ToList();
            var idsTabelas = tabelas.Select(t => t.Id).ToList();

            // Variables are read in Sequencia order and keep it within each table; parameters keep
            // ascending Tolerancia order within each variable.
            var variaveis = Db.GetTable<VariavelDeClassificacaoDeGraosEntity>().Where(v => idsTabelas.Contains(v.IdTabela)).OrderBy(v => v.Sequencia).ToList();
            var idsVariaveis = variaveis.Select(v => v.Id).ToList();
            var parametros = Db.GetTable<ParametroDeClassificacaoDeGraosEntity>().Where(p => idsVariaveis.Contains(p.IdVariavel)).OrderBy(p => p.Tolerancia).ToList();
            // Deductions are read with no ordering, so each variable's deductions come in the
            // order the database returns them.
            var deducoes = Db.GetTable<DeducaoDeBaseDeClassificaoDeGraosEntity>().Where(d => idsVariaveis.Contains(d.IdVariavel)).ToList();
            // Names of all loaded variables of the chosen tables, by id; a deduction that points
            // at a variable outside them gets a null name.
            var nomes = variaveis.ToDictionary(v => v.Id, v => v.Nome);

            // Each table filters the full variable, parameter and deduction lists in memory, so a
            // table with no variables gets an empty list, not null. Parameters and deductions take
            // IdTabela from their variable, and NomeVariavel is the deducting variable's own name.
            foreach (var tabela in tabelas)
                tabela.Variaveis = variaveis.Where(v => v.IdTabela == tabela.Id).Select(v => new TabelaDeClassificacaoDeGraosDTO.Variavel
                {
                    Id = v.Id,
                    IdTabela = v.IdTabela,
                    Sequencia = v.Sequencia,
                    Nome = v.Nome,
                    Tolerancia = v.Tolerancia,
                    MetodoDeArredondamento = v.MetodoDeArredondamento,
                    DeduzirTolerancia = v.DeduzirTolerancia,
                    ToleranciaConjunta = v.ToleranciaConjunta,
                    Parametros = parametros.Where(p => p.IdVariavel == v.Id).Select(p => new TabelaDeClassificacaoDeGraosDTO.Parametro
                    {
                        Id = p.Id,
                        IdVariavel = p.IdVariavel,
                        IdTabela = v.IdTabela,
                        Tolerancia = p.Tolerancia,
                        Desconto = p.Desconto
                    }).ToList(),
                    Deducoes = deducoes.Where(d => d.IdVariavel == v.Id).Select(d => new TabelaDeClassificacaoDeGraosDTO.Deducao
                    {
                        Id = d.Id,
                        IdVariavel = d.IdVariavel,
                        IdVariavelDeducao = d.IdVariavelDeducao,
                        IdTabela = v.IdTabela,
                        NomeVariavel = v.Nome,
                        NomeVariavelDeducao = nomes.ContainsKey(d.IdVariavelDeducao) ? nomes[d.IdVariavelDeducao] : null
                    }).ToList()
                }).ToList();
            return tabelas;
        }
    }
}
