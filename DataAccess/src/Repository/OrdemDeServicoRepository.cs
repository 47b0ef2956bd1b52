/*
 * Reads and writes service orders and their child rows (fields, inputs, machines, operators and
 * work records) through typed tables of the shared Db context. It maps between entity rows and the
 * OrdemDeServicoBO object with its nested BOs. Reads go through ListaOrdens, which loads each
 * table once for all requested ids and attaches the children in memory; ConsultaOrdem and
 * ConsultaApontamento are thin wrappers over it and over the QueryApontamentos projection. Save
 * and delete methods only queue inserts, updates and deletes, and the caller must submit. The
 * exceptions are SalvaOrdem, which submits once for a new order, and the two authorization
 * methods, which submit at the end.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.ControleAgricola;
using Domain.entity;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Every table used here comes from the inherited Db context. All methods share that context,
    /// so changes queued by any of them are sent together by the next submit.
    /// </summary>
    public class OrdemDeServicoRepository : RepositoryBase, IOrdemDeServicoRepository
    {
        /// <summary>
        /// Projects each work-record row into an ApontamentoBO field by field. Because the result
        /// stays a query, filters and FirstOrDefault applied by callers run in the database rather
        /// than over every row.
        /// </summary>
        private IQueryable<OrdemDeServicoBO.ApontamentoBO> QueryApontamentos
        {
            get
            {
                return from a in Db.GetTable<ApontamentoDeOrdemDeServicoEntity>()
                       select new OrdemDeServicoBO.ApontamentoBO
                       {
                           Id = a.Id,
                           TimeStamp = a.TimeStamp,
                           IdOrdemDeServico = a.IdOrdemDeServico,
                           DataEHoraInicio = a.DataEHoraInicio,
                           DataEHoraTermino = a.DataEHoraTermino,
                           IdLavoura = a.IdLavoura,
                           IdOperador = a.IdOperador,
                           IdMaquina = a.IdMaquina,
                           IdImplemento1 = a.IdImplemento1,
                           IdImplemento2 = a.IdImplemento2,
                           HorimetroInicial = a.HorimetroInicial,
                           HorimetroFinal = a.HorimetroFinal,
                           HorasTrabalhadas = a.HorasTrabalhadas,
                           AreaRealizada = a.AreaRealizada,
                           PercentagemRealizada = a.PercentagemRealizada,
                           IdCombustivel = a.IdCombustivel,
                           IdLocalDeAbastecimento = a.IdLocalDeAbastecimento,
                           QuantidadeDeCombustivel = a.QuantidadeDeCombustivel,
                           Observacoes = a.Observacoes,
                           UmidadeRelativa = a.UmidadeRelativa,
                           Temperatura = a.Temperatura,
                           VelocidadeDoVento = a.VelocidadeDoVento
                       };
            }
        }

        /// <summary>
        /// The work record of this id; null when there is none.
        /// </summary>
        public OrdemDeServicoBO.ApontamentoBO ConsultaApontamento(int idApontamento)
        {
            // Filters on the projected Id, so only the matching row is read; an unknown id yields
            // null.
            return QueryApontamentos.FirstOrDefault(a => a.Id == idApontamento);
        }

        /// <summary>
        /// The order with its fields, inputs, machines, operators and work records; null when
        /// there is none with this id.
        /// </summary>
        public OrdemDeServicoBO ConsultaOrdem(int idOrdem)
        {
            // Goes through ListaOrdens with a one-element list, so a single order gets the same
            // child loading. An id with no order gives an empty list and therefore null.
            return ListaOrdens(new List<int> { idOrdem }).FirstOrDefault();
        }

        /// <summary>
        /// Queues the deletion of the work record.
        /// </summary>
        public void ExcluiApontamento(int idApontamento)
        {
            // Delegates with a one-element list, so an unknown id simply matches no row and queues
            // nothing.
            ExcluiApontamentos(new List<int> { idApontamento });
        }

        /// <summary>
        /// Queues the deletion of the work records.
        /// </summary>
        public void ExcluiApontamentos(IEnumerable<int> idsApontamentos)
        {
            // The caller's sequence is read once into a list, which the query then uses as a fixed
            // set of ids; an empty sequence matches no row.
            var ids = idsApontamentos.ToList();
            var table = Db.GetTable<ApontamentoDeOrdemDeServicoEntity>();
            // Matching rows are loaded first because DeleteAllOnSubmit marks loaded entities. Ids
            // with no row are skipped without error.
            table.DeleteAllOnSubmit(table.Where(a => ids.Contains(a.Id)).ToList());
        }

        /// <summary>
        /// Queues the deletion of the orders with their fields, inputs, machines, operators and
        /// work records.
        /// </summary>
        public void ExcluiOrdens(IEnumerable<int> idsOrdens)
        {
            var ids = idsOrdens.ToList();
            var apontamentos = Db.GetTable<ApontamentoDeOrdemDeServicoEntity>();
            // Child rows of every listed order are queued before the orders themselves. Each table
            // is read once for all ids, so deleting any number of orders costs six queries.
            apontamentos.DeleteAllOnSubmit(apontamentos.Where(a => ids.Contains(a.IdOrdemDeServico)).ToList());
            var lavouras = Db.GetTable<LavouraDeOrdemDeServicoEntity>();
            lavouras.DeleteAllOnSubmit(lavouras.Where(l => ids.Contains(l.IdOrdemDeServico)).ToList());
            var insumos = Db.GetTable<InsumoDeOrdemDeServicoEntity>();
            insumos.DeleteAllOnSubmit(insumos.Where(i => ids.Contains(i.IdOrdemDeServico)).ToList());
            var maquinas = Db.GetTable<MaquinaDeOrdemDeServicoEntity>();
            maquinas.DeleteAllOnSubmit(maquinas.Where(m => ids.Contains(m.IdOrdemDeServico)).ToList());
            var operadores = Db.GetTable<OperadorDeOrdemDeServicoEntity>();
            operadores.DeleteAllOnSubmit(operadores.Where(o => ids.Contains(o.IdOrdemDeServico)).ToList());
            var ordens = Db.GetTable<OrdemDeServicoEntity>();
            // An id with no order row still has any child rows carrying that IdOrdemDeServico
            // queued for deletion.
            ordens.DeleteAllOnSubmit(ordens.Where(o => ids.Contains(o.Id)).ToList());
        }

        /// <summary>
        /// The orders of the given ids with their fields, inputs, machines, operators and work
        /// records, by number.
        /// </summary>
        public List<OrdemDeServicoBO> ListaOrdens(IEnumerable<int> idsOrigensNaoContabilizadas)
        {
            // The ids are captured once and reused by all six queries below. Duplicates are
            // harmless: each query filters with Contains, so it returns each row at most once.
            var ids = idsOrigensNaoContabilizadas.ToList();
            // Orders are sorted by the stored integer Numero before it becomes a string, so 9
            // comes before 10. Rows are materialized before the Select because the mapping calls
            // the local inteiro helper, which runs in memory. Ids with no order are absent from
            // the result.
            var ordens = Db.GetTable<OrdemDeServicoEntity>().Where(o => ids.Contains(o.Id)).OrderBy(o => o.Numero).ToList()
                .Select(o => new OrdemDeServicoBO
                {
                    Id = o.Id,
                    TimeStamp = o.TimeStamp,
                    Numero = o.Numero.ToString(),
                    DataDeEmissao = o.DataDeEmissao,
                    DataExecucaoInicial = o.DataExecucaoInicial,
                    DataExecucaoFinal = o.DataExecucaoFinal,
                    IdUsuario = o.IdUsuario,
                    IdAnoAgricola = o.IdAnoAgricola,
                    Safra = o.Safra,
                    IdFazenda = o.IdFazenda,
                    IdCultura = o.IdCultura,
                    IdFaseDaCultura = o.IdFaseDaCultura,
                    IdOperacaoAgricola = o.IdOperacaoAgricola,
                    IdCoordenadorDeCampo = o.IdCoordenadorDeCampo,
                    IdResponsavelTecnico = o.IdResponsavelTecnico,
                    AreaTotal = o.AreaTotal,
                    CapacidadeDoTanque = (int)o.CapacidadeDoTanque,
                    NumeroDeTanques = o.NumerodeTanques,
                    QuantidadeDeAgua = (int)o.QuantidadeDeAgua,
                    QuantidadeDeLavouras = o.QuantidadeDeLavouras,
                    MarchaDoTrator = o.MarchaDoTrator,
                    PressaoNoPulverizador = inteiro(o.PressaoNoPulverizador),
                    UnidadeDePressao = o.UnidadeDePressao,
                    RotacaoDoMotor = inteiro(o.RotacaoDoMotor),
                    TipoDeBico = o.TipoDeBico,
                    Vazao = o.Vazao,
                    Situacao = o.Situacao,
                    Observacao = o.Observacao,
                    IdAutorizacaoDePagamento = o.IdAutorizacaoDePagamento,
                    ValorPorHa = o.ValorPorHa,
                    DataLiquidacao = o.DataLiquidacao,
                    DataCancelamento = o.DataCancelamento,
                    MotivoCancelamento = o.MotivoCancelamento,
                    IdOrdemDeCompra = o.IdOrdemDeCompra,
                    IdRequisicaoDeMaterial = o.IdRequisicaoDeMaterial,
                    Medicao = o.Medicao,
                    PrecoUnitario = o.PrecoUnitario,
                    ValorTotal = o.ValorTotal
                }).ToList();

            // Each child table is fetched once for all orders and grouped by order id. Indexing a
            // lookup with a missing key gives an empty sequence, so an order without fields still
            // gets an empty list. Fields and inputs keep their Sequencia order within each group.
            var lavouras = Db.GetTable<LavouraDeOrdemDeServicoEntity>().Where(l => ids.Contains(l.IdOrdemDeServico)).OrderBy(l => l.Sequencia).ToList().ToLookup(l => l.IdOrdemDeServico);
            var insumos = Db.GetTable<InsumoDeOrdemDeServicoEntity>().Where(i => ids.Contains(i.IdOrdemDeServico)).OrderBy(i => i.Sequencia).ToList().ToLookup(i => i.IdOrdemDeServico);
            // Machines and operators are ordered by Id.
            var maquinas = Db.GetTable<MaquinaDeOrdemDeServicoEntity>().Where(m => ids.Contains(m.IdOrdemDeServico)).OrderBy(m => m.Id).ToList().ToLookup(m => m.IdOrdemDeServico);
            var operadores = Db.GetTable<OperadorDeOrdemDeServicoEntity>().Where(o => ids.Contains(o.IdOrdemDeServico)).OrderBy(o => o.Id).ToList().ToLookup(o => o.IdOrdemDeServico);
            // Work records reuse the QueryApontamentos projection and are ordered by start time.
            // Id breaks ties between records that start at the same moment.
            var apontamentos = QueryApontamentos.Where(a => ids.Contains(a.IdOrdemDeServico)).OrderBy(a => a.DataEHoraInicio).ThenBy(a => a.Id).ToList().ToLookup(a => a.IdOrdemDeServico);

            foreach (var ordem in ordens)
            {
                // Each child row is copied into its nested BO and handed to the order through the
                // matching Adiciona method, one call per kind of child.
                ordem.AdicionaLavouras(lavouras[ordem.Id].Select(l => new OrdemDeServicoBO.LavouraAlvoBO { Id = l.Id, TimeStamp = l.TimeStamp, IdOrdemDeServico = l.IdOrdemDeServico, IdLavoura = l.IdLavoura, Area = l.Area, Sequencia = l.Sequencia }).ToList());
                ordem.AdicionaInsumos(insumos[ordem.Id].Select(i => new OrdemDeServicoBO.InsumoBO
                {
                    Id = i.Id,
                    TimeStamp = i.TimeStamp,
                    IdOrdemDeServico = i.IdOrdemDeServico,
                    IdItemDeEstoque = i.IdItemDeEstoque,
                    NomeDoAlvoBiologico = i.NomeDoAlvoBiologico,
                    Dose = i.DosePorHectare,
                    QuantidadeTotal = i.QuantidadeTotal,
                    DosePorTanque = i.DosePorTanque,
                    QuantidadeRetirada = i.QuantidadeRetirada,
                    QuantidadeDevolvida = i.QuantidadeDevolvida,
                    ValorRetirado = i.ValorRetirado,
                    ValorDevolvido = i.ValorDevolvido,
                    Sequencia = i.Sequencia
                }).ToList());
                ordem.AdicionaMaquinas(maquinas[ordem.Id].Select(m => new OrdemDeServicoBO.MaquinaBO { Id = m.Id, TimeStamp = m.TimeStamp, IdOrdemDeServico = m.IdOrdemDeServico, IdItemDeImobilizado = m.IdItemDeImobilizado }).ToList());
                ordem.AdicionaOperadores(operadores[ordem.Id].Select(o => new OrdemDeServicoBO.OperadorBO { Id = o.Id, TimeStamp = o.TimeStamp, IdOrdemDeServico = o.IdOrdemDeServico, IdOperador = o.IdOperador }).ToList());
                // Records are already ApontamentoBO from the projection, so they are passed on
                // without another copy.
                ordem.AdicionaApontamentos(apontamentos[ordem.Id].ToList());
            }
            return ordens;
        }

        /// <summary>
        /// Queues the work record; the caller submits.
        /// </summary>
        public void SalvaApontamento(OrdemDeServicoBO.ApontamentoBO apontamento)
        {
            var table = Db.GetTable<ApontamentoDeOrdemDeServicoEntity>();
            ApontamentoDeOrdemDeServicoEntity entity;
            // Id 0 marks a new record: a fresh entity is queued for insert, and its fields are
            // filled below before any submit.
            if (apontamento.Id == 0)
            {
                entity = new ApontamentoDeOrdemDeServicoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                // A nonzero Id must match a stored row. Otherwise the method throws, and nothing
                // for this record is queued or changed.
                entity = table.FirstOrDefault(a => a.Id == apontamento.Id);
                if (entity == null) throw new Exception("Apontamento de ordem de serviço não encontrado!");
            }
            // IdOrdemDeServico comes from the BO, which is why SalvaOrdem sets it before calling
            // here.
            entity.IdOrdemDeServico = apontamento.IdOrdemDeServico;
            entity.DataEHoraInicio = apontamento.DataEHoraInicio;
            entity.DataEHoraTermino = apontamento.DataEHoraTermino;
            entity.IdLavoura = apontamento.IdLavoura;
            entity.IdOperador = apontamento.IdOperador;
            entity.IdMaquina = apontamento.IdMaquina;
            entity.IdImplemento1 = apontamento.IdImplemento1;
            entity.IdImplemento2 = apontamento.IdImplemento2;
            entity.HorimetroInicial = apontamento.HorimetroInicial;
            entity.HorimetroFinal = apontamento.HorimetroFinal;
            entity.HorasTrabalhadas = apontamento.HorasTrabalhadas;
            entity.AreaRealizada = apontamento.AreaRealizada;
            entity.PercentagemRealizada = apontamento.PercentagemRealizada;
            entity.IdCombustivel = apontamento.IdCombustivel;
            entity.IdLocalDeAbastecimento = apontamento.IdLocalDeAbastecimento;
            entity.QuantidadeDeCombustivel = apontamento.QuantidadeDeCombustivel;
            entity.Observacoes = apontamento.Observacoes;
            entity.UmidadeRelativa = apontamento.UmidadeRelativa;
            entity.Temperatura = apontamento.Temperatura;
            entity.VelocidadeDoVento = apontamento.VelocidadeDoVento;
            Copia(apontamento.TimeStamp, entity.TimeStamp);
            // The BO's EntityChanged handler is attached to the entity's PropertyChanged event.
            // Property changes on this entity after this method returns therefore reach the BO.
            entity.PropertyChanged += apontamento.EntityChanged;
        }

        /// <summary>
        /// Queues the order and makes its fields, inputs, machines and operators exactly those of
        /// the BO, and queues its work records (a record is deleted only by ExcluiApontamento). A
        /// new order is written first, so its parts receive its id; an order without a number
        /// gets the next one.
        /// </summary>
        public void SalvaOrdem(OrdemDeServicoBO ordem)
        {
            var table = Db.GetTable<OrdemDeServicoEntity>();
            OrdemDeServicoEntity entity;
            // For a new order, the row is mapped, queued and submitted at once, so entity.Id is
            // filled before the children are linked. This submit also sends anything else already
            // queued on the context.
            if (ordem.Id == 0)
            {
                entity = new OrdemDeServicoEntity(); adapta(ordem, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += ordem.EntityChanged;
                Db.SubmitChanges();
            }
            else
            {
                // An existing order is updated in place and is not submitted here. Its id is
                // already known, so the children can be linked without a round trip.
                entity = table.FirstOrDefault(o => o.Id == ordem.Id);
                if (entity == null) throw new Exception("Ordem de serviço não encontrada!");
                adapta(ordem, entity);
                entity.PropertyChanged += ordem.EntityChanged;
            }
            // idOrdem is the key that every child row and child BO is linked to below.
            var idOrdem = entity.Id;

            var lavouras = Db.GetTable<LavouraDeOrdemDeServicoEntity>();
            // Each kind of child is synchronised the same way. Stored rows are loaded, those whose
            // Id is not among the BO's ids are queued for deletion, and the BO items are then
            // matched by Id. Example: stored ids 5, 6 and 7 with BO ids 5 and 0 delete 6 and 7,
            // update 5, and insert one new row.
            var lavourasGravadas = lavouras.Where(l => l.IdOrdemDeServico == idOrdem).ToList();
            var idsLavouras = ordem.Lavouras.Select(l => l.Id).ToList();
            lavouras.DeleteAllOnSubmit(lavourasGravadas.Where(l => !idsLavouras.Contains(l.Id)));
            foreach (var lavoura in ordem.Lavouras)
            {
                // Id 0, or a nonzero Id with no stored row for this order, leads to a new row. A
                // BO item therefore never updates a row belonging to another order.
                var e = lavoura.Id == 0 ? null : lavourasGravadas.FirstOrDefault(l => l.Id == lavoura.Id);
                if (e == null) { e = new LavouraDeOrdemDeServicoEntity(); lavouras.InsertOnSubmit(e); }
                // The BO item is also given the order id, so it matches the row it was saved to.
                lavoura.IdOrdemDeServico = idOrdem;
                e.IdOrdemDeServico = idOrdem;
                e.IdLavoura = lavoura.IdLavoura;
                e.Area = lavoura.Area;
                e.Sequencia = lavoura.Sequencia;
                e.PropertyChanged += lavoura.EntityChanged;
            }

            var insumos = Db.GetTable<InsumoDeOrdemDeServicoEntity>();
            var insumosGravados = insumos.Where(i => i.IdOrdemDeServico == idOrdem).ToList();
            // Inputs follow the same delete, match and insert steps as the fields; the BO's Dose
            // is stored as DosePorHectare.
            var idsInsumos = ordem.Insumos.Select(i => i.Id).ToList();
            insumos.DeleteAllOnSubmit(insumosGravados.Where(i => !idsInsumos.Contains(i.Id)));
            foreach (var insumo in ordem.Insumos)
            {
                var e = insumo.Id == 0 ? null : insumosGravados.FirstOrDefault(i => i.Id == insumo.Id);
                if (e == null) { e = new InsumoDeOrdemDeServicoEntity(); insumos.InsertOnSubmit(e); }
                insumo.IdOrdemDeServico = idOrdem;
                e.IdOrdemDeServico = idOrdem;
                e.IdItemDeEstoque = insumo.IdItemDeEstoque;
                e.NomeDoAlvoBiologico = insumo.NomeDoAlvoBiologico;
                e.DosePorHectare = insumo.Dose;
                e.QuantidadeTotal = insumo.QuantidadeTotal;
                e.DosePorTanque = insumo.DosePorTanque;
                e.QuantidadeRetirada = insumo.QuantidadeRetirada;
                e.QuantidadeDevolvida = insumo.QuantidadeDevolvida;
                e.ValorRetirado = insumo.ValorRetirado;
                e.ValorDevolvido = insumo.ValorDevolvido;
                e.Sequencia = insumo.Sequencia;
                e.PropertyChanged += insumo.EntityChanged;
            }

            var maquinas = Db.GetTable<MaquinaDeOrdemDeServicoEntity>();
            var maquinasGravadas = maquinas.Where(m => m.IdOrdemDeServico == idOrdem).ToList();
            // Machines and operators are synchronised the same way, carrying only the asset item
            // id or the operator id.
            var idsMaquinas = ordem.Maquinas.Select(m => m.Id).ToList();
            maquinas.DeleteAllOnSubmit(maquinasGravadas.Where(m => !idsMaquinas.Contains(m.Id)));
            foreach (var maquina in ordem.Maquinas)
            {
                var e = maquina.Id == 0 ? null : maquinasGravadas.FirstOrDefault(m => m.Id == maquina.Id);
                if (e == null) { e = new MaquinaDeOrdemDeServicoEntity(); maquinas.InsertOnSubmit(e); }
                maquina.IdOrdemDeServico = idOrdem;
                e.IdOrdemDeServico = idOrdem;
                e.IdItemDeImobilizado = maquina.IdItemDeImobilizado;
                e.PropertyChanged += maquina.EntityChanged;
            }

            var operadores = Db.GetTable<OperadorDeOrdemDeServicoEntity>();
            var operadoresGravados = operadores.Where(o => o.IdOrdemDeServico == idOrdem).ToList();
            var idsOperadores = ordem.Operadores.Select(o => o.Id).ToList();
            operadores.DeleteAllOnSubmit(operadoresGravados.Where(o => !idsOperadores.Contains(o.Id)));
            foreach (var operador in ordem.Operadores)
            {
                var e = operador.Id == 0 ? null : operadoresGravados.FirstOrDefault(o => o.Id == operador.Id);
                if (e == null) { e = new OperadorDeOrdemDeServicoEntity(); operadores.InsertOnSubmit(e); }
                operador.IdOrdemDeServico = idOrdem;
                e.IdOrdemDeServico = idOrdem;
                e.IdOperador = operador.IdOperador;
                e.PropertyChanged += operador.EntityChanged;
            }

            // Work records are inserted or updated but never deleted here, so a record missing
            // from the BO stays stored. Each record gets the order id first. A nonzero record Id
            // that is not stored makes SalvaApontamento throw after the order and its other
            // children are already queued.
            foreach (var apontamento in ordem.Apontamentos)
            {
                apontamento.IdOrdemDeServico = idOrdem;
                SalvaApontamento(apontamento);
            }
        }

        /// <summary>
        /// Copies the order BO's header fields onto the entity and settles its number; it is used
        /// for both new and existing orders.
        /// </summary>
        private void adapta(OrdemDeServicoBO bo, OrdemDeServicoEntity entity)
        {
            int numero;
            // A Numero that is not an integer, or is 0, is replaced. An entity with a nonzero
            // number keeps it; otherwise the next number is the largest stored Numero plus one, or
            // 1 for an empty table. Example: stored numbers up to 41 give 42. The chosen number is
            // written back to the BO as text.
            if (!int.TryParse(bo.Numero, out numero) || numero == 0)
            {
                numero = entity.Numero != 0 ? entity.Numero : (Db.GetTable<OrdemDeServicoEntity>().Max(o => (int?)o.Numero) ?? 0) + 1;
                bo.Numero = numero.ToString();
            }
            entity.Numero = numero;
            entity.DataDeEmissao = bo.DataDeEmissao;
            entity.DataExecucaoInicial = bo.DataExecucaoInicial;
            entity.DataExecucaoFinal = bo.DataExecucaoFinal;
            entity.IdUsuario = bo.IdUsuario;
            entity.IdAnoAgricola = bo.IdAnoAgricola;
            entity.Safra = bo.Safra;
            entity.IdFazenda = bo.IdFazenda;
            entity.IdCultura = bo.IdCultura;
            entity.IdFaseDaCultura = bo.IdFaseDaCultura;
            entity.IdOperacaoAgricola = bo.IdOperacaoAgricola;
            entity.IdCoordenadorDeCampo = bo.IdCoordenadorDeCampo;
            entity.IdResponsavelTecnico = bo.IdResponsavelTecnico;
            entity.AreaTotal = bo.AreaTotal;
            entity.CapacidadeDoTanque = bo.CapacidadeDoTanque;
            entity.NumerodeTanques = bo.NumeroDeTanques;
            // A null QuantidadeDeAgua is stored as 0.
            entity.QuantidadeDeAgua = bo.QuantidadeDeAgua ?? 0;
            entity.QuantidadeDeLavouras = bo.QuantidadeDeLavouras;
            entity.MarchaDoTrator = bo.MarchaDoTrator;
            // Pressure and engine speed are kept as text, with null staying null; inteiro turns
            // them back into numbers when they are read.
            entity.PressaoNoPulverizador = bo.PressaoNoPulverizador?.ToString();
            entity.UnidadeDePressao = bo.UnidadeDePressao;
            entity.RotacaoDoMotor = bo.RotacaoDoMotor?.ToString();
            entity.TipoDeBico = bo.TipoDeBico;
            entity.Vazao = bo.Vazao;
            entity.Situacao = bo.Situacao;
            entity.Observacao = bo.Observacao;
            entity.IdAutorizacaoDePagamento = bo.IdAutorizacaoDePagamento;
            entity.ValorPorHa = bo.ValorPorHa;
            entity.DataLiquidacao = bo.DataLiquidacao;
            entity.DataCancelamento = bo.DataCancelamento;
            entity.MotivoCancelamento = bo.MotivoCancelamento;
            entity.IdOrdemDeCompra = bo.IdOrdemDeCompra;
            entity.IdRequisicaoDeMaterial = bo.IdRequisicaoDeMaterial;
            entity.Medicao = bo.Medicao;
            entity.PrecoUnitario = bo.PrecoUnitario;
            entity.ValorTotal = bo.ValorTotal;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        /// <summary>
        /// Parses stored text back to an integer. Null, empty or non-integer text gives null; for
        /// example, "12" gives 12 and "12.5" gives null.
        /// </summary>
        private static int? inteiro(string valor)
        {
            int numero;
            return int.TryParse(valor, out numero) ? numero : null;
        }

        /// <summary>
        /// Links the authorization's source service orders to it and
        /// writes at once.
        /// </summary>
        public void VinculaAutorizacaoDePagamentoDeServicos(AutorizacaoDePagamentoDeServicosDTO autorizacao)
        {
            // A null IdsOrigens is treated as empty. In that case no order changes, but the submit
            // below still sends anything already queued on the context.
            var ids = (autorizacao.IdsOrigens ?? new List<int>()).ToList();
            // Only orders that exist are linked, and an id with no row is ignored. An order
            // already linked to another authorization is moved to this one.
            foreach (var ordem in Db.GetTable<OrdemDeServicoEntity>().Where(o => ids.Contains(o.Id)).ToList())
                ordem.IdAutorizacaoDePagamento = autorizacao.Id;
            Db.SubmitChanges();
        }

        /// <summary>
        /// Clears the link on every order that points to this authorization and submits at once.
        /// When no order points to it, only changes already queued are written.
        /// </summary>
        public void DesvinculaAutorizacaoDePagamentoDeServicos(int idAutorizacao)
        {
            foreach (var ordem in Db.GetTable<OrdemDeServicoEntity>().Where(o => o.IdAutorizacaoDePagamento == idAutorizacao).ToList())
                ordem.IdAutorizacaoDePagamento = null;
            Db.SubmitChanges();
        }
    }
}
