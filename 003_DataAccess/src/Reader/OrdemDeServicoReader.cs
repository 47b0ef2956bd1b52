using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the field work orders with their names, plots and operators.
    /// </summary>
    public class OrdemDeServicoReader : BasicReader
    {
        /// <summary>
        /// The work order with the given Id, or null.
        /// </summary>
        public OrdemDeServicoDTO ConsultaOrdem(int idOrdem)
        {
            return ListaOrdens(new List<int> { idOrdem }).FirstOrDefault();
        }

        /// <summary>
        /// The work orders with the given Ids, ordered by number.
        /// </summary>
        public List<OrdemDeServicoDTO> ListaOrdens(List<int> idsOrdens)
        {
            var ordens = (from ordem in Db.GetTable<OrdemDeServicoEntity>()
                          where idsOrdens.Contains(ordem.Id)
                          join ano in Db.GetTable<AnoAgricolaEntity>() on ordem.IdAnoAgricola equals ano.Id into anos
                          from ano in anos.DefaultIfEmpty()
                          join fazenda in Db.GetTable<Fazenda>() on ordem.IdFazenda equals fazenda.Id into fazendas
                          from fazenda in fazendas.DefaultIfEmpty()
                          join cultura in Db.GetTable<CulturaEntity>() on ordem.IdCultura equals cultura.Id into culturas
                          from cultura in culturas.DefaultIfEmpty()
                          join operacao in Db.GetTable<OperacaoAgricolaEntity>() on ordem.IdOperacaoAgricola equals operacao.Id into operacoes
                          from operacao in operacoes.DefaultIfEmpty()
                          join coordenador in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdCoordenadorDeCampo equals (int?)coordenador.Id into coordenadores
                          from coordenador in coordenadores.DefaultIfEmpty()
                          join responsavel in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdResponsavelTecnico equals (int?)responsavel.Id into responsaveis
                          from responsavel in responsaveis.DefaultIfEmpty()
                          orderby ordem.Numero
                          select new
                          {
                              ordem,
                              AnoFormatado = ano.AnoFormatado,
                              NomeDaFazenda = fazenda.Nome,
                              NomeDaCultura = cultura.Nome,
                              NomeDaOperacao = operacao.Nome,
                              NomeDoCoordenadorDeCampo = coordenador.Nome,
                              NomeDoResponsavelTecnico = responsavel.Nome
                          }).ToList();
            var ids = ordens.Select(o => o.ordem.Id).ToList();

            var lavouras = (from lavouraDaOrdem in Db.GetTable<LavouraDeOrdemDeServicoEntity>()
                            where ids.Contains(lavouraDaOrdem.IdOrdemDeServico)
                            join lavoura in Db.GetTable<Lavoura>() on lavouraDaOrdem.IdLavoura equals lavoura.Id
                            join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                            join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id into culturas
                            from cultura in culturas.DefaultIfEmpty()
                            join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals (int?)variedade.Id into variedades
                            from variedade in variedades.DefaultIfEmpty()
                            join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id into fazendas
                            from fazenda in fazendas.DefaultIfEmpty()
                            orderby lavouraDaOrdem.Sequencia
                            select new OrdemDeServicoDTO.Lavoura
                            {
                                Id = lavouraDaOrdem.Id,
                                IdOrdemDeServico = lavouraDaOrdem.IdOrdemDeServico,
                                Sequencia = lavouraDaOrdem.Sequencia,
                                IdLavoura = lavouraDaOrdem.IdLavoura,
                                IdEmpresa = lavoura.IdEmpresa,
                                IdAnoAgricola = lavoura.IdAnoAgricola,
                                Safra = lavoura.Safra,
                                IdCultura = lavoura.IdCultura,
                                IdFazenda = lavoura.IdFazenda,
                                Area = lavouraDaOrdem.Area,
                                AreaDaLavoura = lavoura.Area,
                                IdCentroDeCusto = lavoura.IdCentroDeCusto,
                                IdUnidadeDeNegocio = fazenda.IdUnidadeDeNegocio,
                                NomeDaCultura = cultura.Nome,
                                NomeDaVariedade = variedade.Nome,
                                CodigoDoTalhao = talhao.Codigo,
                                NomeDoTalhao = talhao.Nome
                            }).ToList();

            var operadores = (from operadorDaOrdem in Db.GetTable<OperadorDeOrdemDeServicoEntity>()
                              where ids.Contains(operadorDaOrdem.IdOrdemDeServico)
                              join operador in Db.GetTable<OperadorEntity>() on operadorDaOrdem.IdOperador equals operador.Id
                              join funcionario in Db.GetTable<ClienteFornecedorEntity>() on operador.IdFuncionario equals (int?)funcionario.Id into funcionarios
                              from funcionario in funcionarios.DefaultIfEmpty()
                              orderby operador.Nome
                              select new OrdemDeServicoDTO.Operador
                              {
                                  Id = operadorDaOrdem.Id,
                                  IdOrdemDeServico = operadorDaOrdem.IdOrdemDeServico,
                                  IdOperador = operadorDaOrdem.IdOperador,
                                  Nome = operador.Nome,
                                  IdFuncionario = operador.IdFuncionario,
                                  NomeDoFuncionario = funcionario.Nome
                              }).ToList();

            return ordens.Select(o => new OrdemDeServicoDTO
            {
                Id = o.ordem.Id,
                Numero = o.ordem.Numero.ToString(),
                DataDeEmissao = o.ordem.DataDeEmissao,
                DataExecucaoInicial = o.ordem.DataExecucaoInicial,
                DataExecucaoFinal = o.ordem.DataExecucaoFinal,
                IdAnoAgricola = o.ordem.IdAnoAgricola,
                AnoFormatado = o.AnoFormatado,
                Safra = o.ordem.Safra,
                IdFazenda = o.ordem.IdFazenda,
                NomeDaFazenda = o.NomeDaFazenda,
                IdCultura = o.ordem.IdCultura,
                NomeDaCultura = o.NomeDaCultura,
                IdFaseDaCultura = o.ordem.IdFaseDaCultura,
                IdOperacaoAgricola = o.ordem.IdOperacaoAgricola,
                NomeDaOperacao = o.NomeDaOperacao,
                IdCoordenadorDeCampo = o.ordem.IdCoordenadorDeCampo,
                NomeDoCoordenadorDeCampo = o.NomeDoCoordenadorDeCampo,
                IdResponsavelTecnico = o.ordem.IdResponsavelTecnico,
                NomeDoResponsavelTecnico = o.NomeDoResponsavelTecnico,
                AreaTotal = o.ordem.AreaTotal,
                CapacidadeDoTanque = (int)o.ordem.CapacidadeDoTanque,
                NumeroDeTanques = o.ordem.NumerodeTanques,
                QuantidadeDeAgua = (int)o.ordem.QuantidadeDeAgua,
                QuantidadeDeLavouras = o.ordem.QuantidadeDeLavouras,
                MarchaDoTrator = o.ordem.MarchaDoTrator,
                PressaoNoPulverizador = ParaInteiro(o.ordem.PressaoNoPulverizador),
                UnidadeDePressao = o.ordem.UnidadeDePressao,
                RotacaoDoMotor = ParaInteiro(o.ordem.RotacaoDoMotor),
                TipoDeBico = o.ordem.TipoDeBico,
                Vazao = o.ordem.Vazao,
                Situacao = o.ordem.Situacao,
                Observacao = o.ordem.Observacao,
                Lavouras = lavouras.Where(l => l.IdOrdemDeServico == o.ordem.Id).ToList(),
                Operadores = operadores.Where(op => op.IdOrdemDeServico == o.ordem.Id).ToList()
            }).ToList();
        }

        /// <summary>
        /// The whole number the text holds, or null when it holds none.
        /// </summary>
        private static int? ParaInteiro(string texto)
        {
            int valor;
            return int.TryParse(texto, out valor) ? valor : (int?)null;
        }
    }
}
