/*
 * Loads complete field work orders for a list of ids, with every child collection. One query reads
 * the orders with the names of their year, farm, crop, operation, field coordinator and technical
 * manager. Its order ids then drive six more queries for fields, operators, inputs, machines,
 * field entries and labour entries. Assembly happens in memory: each order picks its children out
 * of each list by order id, keeping the order each child query sorted them in. ConsultaOrdem
 * reuses the same path for a single id.
 */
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
            // A one-element list goes through the same seven queries. An id with no order yields
            // an empty list, so FirstOrDefault gives null.
            return ListaOrdens(new List<int> { idOrdem }).FirstOrDefault();
        }

        /// <summary>
        /// The work orders with the given Ids, ordered by number.
        /// </summary>
        public List<OrdemDeServicoDTO> ListaOrdens(List<int> idsOrdens)
        {
            // Every related row is a left join, so an order whose year, farm, crop, operation or
            // person row is missing is still returned, with a null name for that part. Contains
            // matches each order once, so repeated ids in the input do not repeat orders, and an
            // empty or unmatched id list gives an empty result.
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
                          join coordenador in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdCoordenadorDeCampo equals coordenador.Id into coordenadores
                          from coordenador in coordenadores.DefaultIfEmpty()
                          join responsavel in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdResponsavelTecnico equals responsavel.Id into responsaveis
                          from responsavel in responsaveis.DefaultIfEmpty()
                          orderby ordem.Numero
                          select new
                          {
                              // The whole entity is carried along so the final mapping can copy
                              // its columns directly. The coordinator and the technical manager
                              // both come from the client/supplier table, joined twice on
                              // different columns.
                              ordem,
                              AnoFormatado = ano.AnoFormatado,
                              NomeDaFazenda = fazenda.Nome,
                              NomeDaCultura = cultura.Nome,
                              NomeDaOperacao = operacao.Nome,
                              NomeDoCoordenadorDeCampo = coordenador.Nome,
                              NomeDoResponsavelTecnico = responsavel.Nome
                          }).ToList();
            // These are the ids of orders actually found, and this list, not the caller's, filters
            // every child query, so ids that matched nothing cost nothing further.
            var ids = ordens.Select(o => o.ordem.Id).ToList();

            // Field and plot are inner joins, so a link to a missing field or plot is left out
            // entirely. Crop, variety and farm are left joins that only supply looked-up values.
            // Rows are sorted by sequence, and the final Where keeps that order within each order.
            var lavouras = (from lavouraDaOrdem in Db.GetTable<LavouraDeOrdemDeServicoEntity>()
                            where ids.Contains(lavouraDaOrdem.IdOrdemDeServico)
                            join lavoura in Db.GetTable<Lavoura>() on lavouraDaOrdem.IdLavoura equals lavoura.Id
                            join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                            join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id into culturas
                            from cultura in culturas.DefaultIfEmpty()
                            join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                            from variedade in variedades.DefaultIfEmpty()
                            join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id into fazendas
                            from fazenda in fazendas.DefaultIfEmpty()
                            orderby lavouraDaOrdem.Sequencia
                            select new OrdemDeServicoDTO.Lavoura
                            {
                                // Area is read from the order's link row and AreaDaLavoura from
                                // the field itself, so the two can differ. Company, year, harvest,
                                // crop and farm here are the field's own values, not the order's.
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

            // An operator must exist for the link to appear. The employee is optional, so an
            // operator without one gets a null employee name. Rows are sorted by operator name.
            var operadores = (from operadorDaOrdem in Db.GetTable<OperadorDeOrdemDeServicoEntity>()
                              where ids.Contains(operadorDaOrdem.IdOrdemDeServico)
                              join operador in Db.GetTable<OperadorEntity>() on operadorDaOrdem.IdOperador equals operador.Id
                              join funcionario in Db.GetTable<ClienteFornecedorEntity>() on operador.IdFuncionario equals funcionario.Id into funcionarios
                              from funcionario in funcionarios.DefaultIfEmpty()
                              orderby operador.Nome
                              select new OrdemDeServicoDTO.Operador
                              {
                                  // Id is the link row's own id, while IdOperador points at the
                                  // operator, so the two are not interchangeable when saving.
                                  Id = operadorDaOrdem.Id,
                                  IdOrdemDeServico = operadorDaOrdem.IdOrdemDeServico,
                                  IdOperador = operadorDaOrdem.IdOperador,
                                  Nome = operador.Nome,
                                  IdFuncionario = operador.IdFuncionario,
                                  NomeDoFuncionario = funcionario.Nome
                              }).ToList();

            // The left joins run in a chain: item, then its unit and stock group, then the group's
            // cost account. A missing item leaves everything after it null, but the input row
            // itself still appears. Rows are sorted by sequence.
            var insumos = (from insumo in Db.GetTable<InsumoDeOrdemDeServicoEntity>()
                           where ids.Contains(insumo.IdOrdemDeServico)
                           join item in Db.GetTable<ItemDeEstoqueEntity>() on insumo.IdItemDeEstoque equals item.Id into itens
                           from item in itens.DefaultIfEmpty()
                           join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                           from unidade in unidades.DefaultIfEmpty()
                           join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id into grupos
                           from grupo in grupos.DefaultIfEmpty()
                           join conta in Db.GetTable<ContaContabilEntity>() on grupo.IdCustoDespesa equals conta.Id into contas
                           from conta in contas.DefaultIfEmpty()
                           orderby insumo.Sequencia
                           select new OrdemDeServicoDTO.Insumo
                           {
                               // Dose is filled from the per-hectare dose. The withdrawn and
                               // returned quantities are copied as stored, not computed here.
                               Id = insumo.Id,
                               TimeStamp = insumo.TimeStamp,
                               IdOrdemDeServico = insumo.IdOrdemDeServico,
                               IdItemDeEstoque = insumo.IdItemDeEstoque,
                               Dose = insumo.DosePorHectare,
                               QuantidadeTotal = insumo.QuantidadeTotal,
                               NomeDoItem = item.Nome,
                               NomeDaUnidade = unidade.Abreviatura,
                               NomeDoAlvoBiologico = insumo.NomeDoAlvoBiologico,
                               IdContaDebito = grupo.IdCustoDespesa,
                               NomeDaContaDebito = conta.Nome,
                               DosePorTanque = insumo.DosePorTanque,
                               QuantidadeRetirada = insumo.QuantidadeRetirada,
                               QuantidadeDevolvida = insumo.QuantidadeDevolvida,
                               Sequencia = insumo.Sequencia
                           }).ToList();
            // Machines come in id order. A machine whose asset row is missing still appears, with
            // a null fleet code and description.
            var maquinas = (from maquina in Db.GetTable<MaquinaDeOrdemDeServicoEntity>()
                            where ids.Contains(maquina.IdOrdemDeServico)
                            join item in Db.GetTable<ItemDeImobilizadoEntity>() on maquina.IdItemDeImobilizado equals item.Id into itens
                            from item in itens.DefaultIfEmpty()
                            orderby maquina.Id
                            select new OrdemDeServicoDTO.Maquina
                            {
                                // The nullable cast lets a missing asset yield null, which ??
                                // turns into false, so such a machine counts as not consuming
                                // fuel.
                                Id = maquina.Id,
                                TimeStamp = maquina.TimeStamp,
                                IdOrdemDeServico = maquina.IdOrdemDeServico,
                                IdItemDeImobilizado = maquina.IdItemDeImobilizado,
                                CodigoDeFrota = item.CodigoDeFrota,
                                Descricao = item.Descricao,
                                ConsomeCombustivel = (bool?)item.ConsomeCombustivel ?? false
                            }).ToList();
            // The asset table is joined three times, once each for the machine and the two
            // implements, each on its own column and each optional. The plot code is reached
            // through the entry's field, so a missing field also leaves the code null.
            var apontamentos = (from apontamento in Db.GetTable<ApontamentoDeOrdemDeServicoEntity>()
                                where ids.Contains(apontamento.IdOrdemDeServico)
                                join lavoura in Db.GetTable<Lavoura>() on apontamento.IdLavoura equals lavoura.Id into lavourasDoApontamento
                                from lavoura in lavourasDoApontamento.DefaultIfEmpty()
                                join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                                from talhao in talhoes.DefaultIfEmpty()
                                join operador in Db.GetTable<OperadorEntity>() on apontamento.IdOperador equals operador.Id into operadoresDoApontamento
                                from operador in operadoresDoApontamento.DefaultIfEmpty()
                                join maquina in Db.GetTable<ItemDeImobilizadoEntity>() on apontamento.IdMaquina equals maquina.Id into maquinasDoApontamento
                                from maquina in maquinasDoApontamento.DefaultIfEmpty()
                                join implemento1 in Db.GetTable<ItemDeImobilizadoEntity>() on apontamento.IdImplemento1 equals implemento1.Id into implementos1
                                from implemento1 in implementos1.DefaultIfEmpty()
                                join implemento2 in Db.GetTable<ItemDeImobilizadoEntity>() on apontamento.IdImplemento2 equals implemento2.Id into implementos2
                                from implemento2 in implementos2.DefaultIfEmpty()
                                orderby apontamento.DataEHoraInicio, apontamento.Id
                                select new OrdemDeServicoDTO.Apontamento
                                {
                                    // Sorting by start time with id as tie-breaker keeps a fixed
                                    // order when two entries start at the same moment.
                                    Id = apontamento.Id,
                                    IdOrdemDeServico = apontamento.IdOrdemDeServico,
                                    IdLavoura = apontamento.IdLavoura,
                                    IdOperador = apontamento.IdOperador,
                                    IdMaquina = apontamento.IdMaquina,
                                    IdImplemento1 = apontamento.IdImplemento1,
                                    IdImplemento2 = apontamento.IdImplemento2,
                                    DataEHoraInicio = apontamento.DataEHoraInicio,
                                    DataEHoraTermino = apontamento.DataEHoraTermino,
                                    HorimetroInicial = apontamento.HorimetroInicial,
                                    HorimetroFinal = apontamento.HorimetroFinal,
                                    HorasTrabalhadas = apontamento.HorasTrabalhadas,
                                    AreaRealizada = apontamento.AreaRealizada,
                                    PercentagemRealizada = apontamento.PercentagemRealizada,
                                    Observacoes = apontamento.Observacoes,
                                    CodigoDoTalhao = talhao.Codigo,
                                    NomeDoOperador = operador.Nome,
                                    DescricaoDaMaquina = maquina.Descricao,
                                    CodigoDeFrotaDaMaquina = maquina.CodigoDeFrota,
                                    DescricaoDoImplemento1 = implemento1.Descricao,
                                    CodigoDeFrotaDoImplemento1 = implemento1.CodigoDeFrota,
                                    DescricaoDoImplemento2 = implemento2.Descricao,
                                    CodigoDeFrotaDoImplemento2 = implemento2.CodigoDeFrota,
                                    IdCombustivel = apontamento.IdCombustivel,
                                    IdLocalDeAbastecimento = apontamento.IdLocalDeAbastecimento,
                                    QuantidadeDeCombustivel = apontamento.QuantidadeDeCombustivel,
                                    UmidadeRelativa = apontamento.UmidadeRelativa,
                                    Temperatura = apontamento.Temperatura,
                                    VelocidadeDoVento = apontamento.VelocidadeDoVento
                                }).ToList();
            // For each labour entry, four correlated subqueries over its items count the workers
            // and sum hours, output and pay.
            var apontamentosDeMaoDeObra = (from apontamento in Db.GetTable<ApontamentoDeMaoDeObraEntity>()
                                           where ids.Contains(apontamento.IdOrdemDeServico)
                                           orderby apontamento.DataDeReferencia, apontamento.Id
                                           select new OrdemDeServicoDTO.ApontamentoDeMaoDeObra
                                           {
                                               // The decimal? cast lets a sum over no items come
                                               // back as null, which ?? turns into 0, so an entry
                                               // without items shows zero workers, hours, output
                                               // and pay. Items with 4 and 6 hours give
                                               // NumeroDeFuncionarios 2 and HorasTrabalhadas 10.
                                               Id = apontamento.Id,
                                               IdOrdemDeServico = apontamento.IdOrdemDeServico,
                                               DataDeReferencia = apontamento.DataDeReferencia,
                                               Meta = apontamento.Meta,
                                               RemuneracaoPorUnidade = apontamento.RemuneracaoPorUnidade,
                                               RemuneracaoPorUnidadeAcimaDaMeta = apontamento.RemuneracaoPorUnidadeAcimaDaMeta,
                                               NumeroDeFuncionarios = Db.GetTable<ItemDeApontamentoDeMaoDeObraEntity>().Count(i => i.IdApontamento == apontamento.Id),
                                               HorasTrabalhadas = Db.GetTable<ItemDeApontamentoDeMaoDeObraEntity>().Where(i => i.IdApontamento == apontamento.Id).Sum(i => (decimal?)i.HorasTrabalhadas) ?? 0m,
                                               ProducaoTotal = Db.GetTable<ItemDeApontamentoDeMaoDeObraEntity>().Where(i => i.IdApontamento == apontamento.Id).Sum(i => (decimal?)i.Producao) ?? 0m,
                                               RemuneracaoTotal = Db.GetTable<ItemDeApontamentoDeMaoDeObraEntity>().Where(i => i.IdApontamento == apontamento.Id).Sum(i => (decimal?)i.Remuneracao) ?? 0m
                                           }).ToList();

            // Orders keep the number order of the main query. Each order scans every child list
            // with Where, which keeps each list's own sort order. The int casts on tank capacity
            // and water quantity drop any fractional part, so a stored 2000.9 would become 2000.
            // Pressure and engine speed are stored as text, and ParaInteiro turns them into a
            // number or null.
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
                Operadores = operadores.Where(op => op.IdOrdemDeServico == o.ordem.Id).ToList(),
                Insumos = insumos.Where(i => i.IdOrdemDeServico == o.ordem.Id).ToList(),
                Maquinas = maquinas.Where(m => m.IdOrdemDeServico == o.ordem.Id).ToList(),
                Apontamentos = apontamentos.Where(a => a.IdOrdemDeServico == o.ordem.Id).ToList(),
                ApontamentosDeMaoDeObra = apontamentosDeMaoDeObra.Where(a => a.IdOrdemDeServico == o.ordem.Id).ToList(),
                TimeStamp = o.ordem.TimeStamp,
                IdUsuario = o.ordem.IdUsuario,
                ValorPorHa = o.ordem.ValorPorHa,
                DataLiquidacao = o.ordem.DataLiquidacao,
                DataCancelamento = o.ordem.DataCancelamento,
                MotivoCancelamento = o.ordem.MotivoCancelamento,
                IdOrdemDeCompra = o.ordem.IdOrdemDeCompra,
                IdRequisicaoDeMaterial = o.ordem.IdRequisicaoDeMaterial
            }).ToList();
        }

        /// <summary>
        /// The whole number the text holds, or null when it holds none.
        /// </summary>
        private static int? ParaInteiro(string texto)
        {
            // int.TryParse uses the default integer style and the current culture. Surrounding
            // spaces and a leading sign are accepted, so " 40 " gives 40. Null, empty text,
            // decimals such as "40.5" and values beyond the int range all give null.
            int valor;
            // On failure valor is 0, and the conditional discards it in favour of null, so 0 is
            // returned only for text that really holds zero.
            return int.TryParse(texto, out valor) ? valor : null;
        }
    }
}
