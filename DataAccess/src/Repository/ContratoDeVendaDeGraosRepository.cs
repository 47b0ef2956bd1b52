/*
 * Loads, deletes and saves grain sale contracts together with three child collections: delivery
 * windows, expected receipts and linked purchases. It also totals per invoice what the contract's
 * outgoing invoices shipped and what the buyer confirmed. Consulta builds the BO from four
 * queries. Salva copies the BO onto entities, reconciles each child table against its stored rows,
 * and subscribes the BO and its children to the entities' PropertyChanged. Exclui and Salva only
 * queue changes, so the caller has to call SubmitChanges.
 */
using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Grain sale contracts with their delivery windows, expected receipts and linked purchases,
    /// and the loads their sales invoices shipped. Saving queues the writes for the caller's
    /// SubmitChanges; the Id of a new contract reaches its children when it is inserted.
    /// </summary>
    public class ContratoDeVendaDeGraosRepository : RepositoryBase, IContratoDeVendaDeGraosRepository
    {
        /// <summary>
        /// Document type placed on every shipped or confirmed load this repository returns.
        /// </summary>
        public const string NotaFiscalDeSaida = "NF DE SAÍDA";

        /// <summary> Null when there is no such contract. </summary>
        public ContratoDeVendaDeGraosBO Consulta(int idContrato)
        {
            // Reads the contract row alone. Its children are loaded only when it exists.
            var contrato = (from c in Db.GetTable<ContratoDeVendaDeGraosEntity>()
                            where c.Id == idContrato
                            select new ContratoDeVendaDeGraosBO
                            {
                                Id = c.Id,
                                TimeStamp = c.TimeStamp,
                                IdAnoAgricola = c.IdAnoAgricola,
                                DataDoContrato = c.DataDoContrato,
                                Tipo = c.Tipo,
                                Criterio = c.Criterio,
                                ResponsabilidadeDoFrete = c.ResponsabilidadeDoFrete,
                                Numero = c.Numero,
                                IdEmpresa = c.IdEmpresa,
                                IdCliente = c.IdCliente,
                                IdItemDeEstoque = c.IdItemDeEstoque,
                                LocalDeEntrega = c.LocalDeEntrega,
                                VolumeNegociado = c.VolumeNegociado,
                                PrecoDeVenda = c.PrecoDeVenda,
                                Custos = c.Custos,
                                Observacoes = c.Observacoes,
                                NumeroDoContratoDoCliente = c.NumeroDoContratoDoCliente,
                                Situacao = c.Situacao,
                                IdUnidadeDeNegocio = c.IdUnidadeDeNegocio,
                                IdCorretor = c.IdCorretor,
                                DispensaFatura = c.DispensaFatura,
                                PossuiPrevisaoFinanceira = c.PossuiPrevisaoFinanceira
                            }).FirstOrDefault();
            if (contrato == null) return null;

            // Each collection is sorted in its query (windows by start date, receipts by date,
            // purchases by Id) and handed to the BO's Adiciona methods.
            contrato.AdicionaEntregas(Db.GetTable<EntregaDeContratoDeVendaDeGraosEntity>().Where(e => e.IdContratoDeVenda == idContrato).OrderBy(e => e.DataInicial)
                .Select(e => new ContratoDeVendaDeGraosBO.Entrega { Id = e.Id, TimeStamp = e.TimeStamp, DataInicial = e.DataInicial, DataFinal = e.DataFinal, Quantidade = e.Quantidade }).ToList());
            contrato.AdicionaParcelas(Db.GetTable<ParcelaDeContratoDeVendaDeGraosEntity>().Where(p => p.IdContratoDeVenda == idContrato).OrderBy(p => p.Data)
                .Select(p => new ContratoDeVendaDeGraosBO.Parcela { Id = p.Id, TimeStamp = p.TimeStamp, Data = p.Data, Quantidade = p.Quantidade, ValorEstimado = p.ValorEstimado }).ToList());
            contrato.AdicionaComprasVinculadas(Db.GetTable<CompraVinculadaAContratoDeVendaEntity>().Where(v => v.IdContrato == idContrato).OrderBy(v => v.Id)
                .Select(v => new ContratoDeVendaDeGraosBO.CompraVinculada { Id = v.Id, TimeStamp = v.TimeStamp, IdItemDeOrdem = v.IdItemDeOrdem, Quantidade = v.Quantidade }).ToList());
            return contrato;
        }

        /// <summary>
        /// Children are queued before the contract, and no SubmitChanges is called here. An unknown
        /// Id queues nothing and does not throw.
        /// </summary>
        public void Exclui(int idContrato)
        {
            var entregas = Db.GetTable<EntregaDeContratoDeVendaDeGraosEntity>();
            entregas.DeleteAllOnSubmit(entregas.Where(e => e.IdContratoDeVenda == idContrato).ToList());
            var parcelas = Db.GetTable<ParcelaDeContratoDeVendaDeGraosEntity>();
            parcelas.DeleteAllOnSubmit(parcelas.Where(p => p.IdContratoDeVenda == idContrato).ToList());
            var compras = Db.GetTable<CompraVinculadaAContratoDeVendaEntity>();
            compras.DeleteAllOnSubmit(compras.Where(v => v.IdContrato == idContrato).ToList());
            var contratos = Db.GetTable<ContratoDeVendaDeGraosEntity>();
            contratos.DeleteAllOnSubmit(contratos.Where(c => c.Id == idContrato).ToList());
        }

        /// <summary> What the buyer confirmed receiving of each sales invoice of the contract. </summary>
        public List<ContratoDeVendaDeGraosBO.CargaConfirmada> ListaCargasConfirmadas(int id)
        {
            // The join is inner, so invoice items without a confirmation add nothing, and an
            // invoice with no confirmed item is absent. Each confirmation counts its Quantidade,
            // or its PesoLiquido when Quantidade is null. For example, a confirmation of 10 and
            // one with no quantity and a weight of 12 give 22.
            return (from item in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                    join confirmado in Db.GetTable<ItemDeConfirmacaoDeEntregaEntity>() on item.Id equals confirmado.IdItemDeNota
                    where item.IdContratoDeVendaDeGraos == id
                    group confirmado by item.IdNota into g
                    select new ContratoDeVendaDeGraosBO.CargaConfirmada
                    {
                        IdContrato = id,
                        TipoDeDocumento = NotaFiscalDeSaida,
                        IdDocumento = g.Key,
                        Quantidade = g.Sum(c => c.Quantidade ?? c.PesoLiquido)
                    }).ToList();
        }

        /// <summary> What each sales invoice of the contract shipped. </summary>
        public List<ContratoDeVendaDeGraosBO.CargaExpedida> ListaCargasExpedidas(int id)
        {
            // Sums the item quantities per invoice over every outgoing invoice item tagged with
            // the contract, whether confirmed or not.
            return (from item in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                    where item.IdContratoDeVendaDeGraos == id
                    group item by item.IdNota into g
                    select new ContratoDeVendaDeGraosBO.CargaExpedida
                    {
                        IdContrato = id,
                        TipoDeDocumento = NotaFiscalDeSaida,
                        IdDocumento = g.Key,
                        Quantidade = g.Sum(i => i.Quantidade)
                    }).ToList();
        }

        /// <summary>
        /// Writes the contract and makes its stored delivery windows, receipts and linked purchases
        /// exactly the BO's: new rows are added, known ones updated and the others deleted.
        /// </summary>
        public void Salva(ContratoDeVendaDeGraosBO contrato)
        {
            var contratos = Db.GetTable<ContratoDeVendaDeGraosEntity>();
            ContratoDeVendaDeGraosEntity entity;
            // Id 0 queues a new contract for insertion, and its Id stays 0 until the caller
            // submits.
            if (contrato.Id == 0)
            {
                entity = new ContratoDeVendaDeGraosEntity();
                contratos.InsertOnSubmit(entity);
            }
            else
            {
                // An existing contract must be found, or the save throws before any child is
                // touched.
                entity = contratos.FirstOrDefault(c => c.Id == contrato.Id);
                if (entity == null) throw new Exception("Contrato não encontrado!");
            }
            entity.IdAnoAgricola = contrato.IdAnoAgricola;
            entity.DataDoContrato = contrato.DataDoContrato;
            entity.Tipo = contrato.Tipo;
            entity.Criterio = contrato.Criterio;
            entity.ResponsabilidadeDoFrete = contrato.ResponsabilidadeDoFrete;
            entity.Numero = contrato.Numero;
            entity.IdEmpresa = contrato.IdEmpresa;
            entity.IdCliente = contrato.IdCliente;
            entity.IdItemDeEstoque = contrato.IdItemDeEstoque;
            entity.LocalDeEntrega = contrato.LocalDeEntrega;
            entity.VolumeNegociado = contrato.VolumeNegociado;
            entity.PrecoDeVenda = contrato.PrecoDeVenda;
            entity.Custos = contrato.Custos;
            entity.Observacoes = contrato.Observacoes;
            entity.NumeroDoContratoDoCliente = contrato.NumeroDoContratoDoCliente;
            entity.Situacao = contrato.Situacao;
            entity.IdUnidadeDeNegocio = contrato.IdUnidadeDeNegocio;
            entity.IdCorretor = contrato.IdCorretor;
            entity.DispensaFatura = contrato.DispensaFatura;
            entity.PossuiPrevisaoFinanceira = contrato.PossuiPrevisaoFinanceira;
            // Copia receives the BO's TimeStamp and the entity's after the fields are set, for new
            // and existing contracts alike.
            Copia(contrato.TimeStamp, entity.TimeStamp);
            // The BO listens to the entity, so values the entity later reports, such as its Id
            // after insertion, can reach it.
            entity.PropertyChanged += contrato.EntityChanged;

            var entregas = Db.GetTable<EntregaDeContratoDeVendaDeGraosEntity>();
            // A new contract has no stored windows. Otherwise the stored windows are keyed by Id,
            // each one the BO still holds is removed from the map, and whatever remains is deleted
            // at the end. For example, with stored 1, 2 and 3 and BO windows 2 and 0, window 2 is
            // updated, a row is inserted, and 1 and 3 are deleted.
            var entregasGravadas = contrato.Id == 0 ? new Dictionary<int, EntregaDeContratoDeVendaDeGraosEntity>() : entregas.Where(e => e.IdContratoDeVenda == contrato.Id).ToDictionary(e => e.Id);
            foreach (var entrega in contrato.Entregas)
            {
                EntregaDeContratoDeVendaDeGraosEntity linha;
                // Id 0, or an Id that is not among this contract's stored rows, inserts a new row.
                if (entrega.Id == 0 || !entregasGravadas.TryGetValue(entrega.Id, out linha))
                {
                    linha = new EntregaDeContratoDeVendaDeGraosEntity();
                    entregas.InsertOnSubmit(linha);
                }
                else
                    entregasGravadas.Remove(entrega.Id);
                // The foreign key is taken from the child BO. For a new contract, the handler
                // below replaces it once the contract entity reports its Id.
                linha.IdContratoDeVenda = entrega.IdContratoDeVenda;
                linha.DataInicial = entrega.DataInicial;
                linha.DataFinal = entrega.DataFinal;
                linha.Quantidade = entrega.Quantidade;
                // Each handler captures its own copy, so each one updates only its own row.
                var registro = linha;
                // When the contract entity reports a change of Id, this row's IdContratoDeVenda
                // takes the new value. This lets a window added under a contract that is not yet
                // inserted receive the contract's Id.
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdContratoDeVenda = entity.Id; };
                // The child BO listens to its row in the same way the contract BO listens to the
                // contract.
                linha.PropertyChanged += entrega.EntityChanged;
            }
            // Stored windows left in the map are no longer in the BO, so they are queued for
            // deletion.
            if (entregasGravadas.Any()) entregas.DeleteAllOnSubmit(entregasGravadas.Values);

            var parcelas = Db.GetTable<ParcelaDeContratoDeVendaDeGraosEntity>();
            // Receipts are reconciled exactly like the windows: a new contract starts from an
            // empty map, and matched rows are removed from it.
            var parcelasGravadas = contrato.Id == 0 ? new Dictionary<int, ParcelaDeContratoDeVendaDeGraosEntity>() : parcelas.Where(p => p.IdContratoDeVenda == contrato.Id).ToDictionary(p => p.Id);
            foreach (var parcela in contrato.Parcelas)
            {
                ParcelaDeContratoDeVendaDeGraosEntity linha;
                if (parcela.Id == 0 || !parcelasGravadas.TryGetValue(parcela.Id, out linha))
                {
                    linha = new ParcelaDeContratoDeVendaDeGraosEntity();
                    parcelas.InsertOnSubmit(linha);
                }
                else
                    parcelasGravadas.Remove(parcela.Id);
                // As with windows, the foreign key is taken from the child and replaced by the
                // handler when the contract's Id arrives.
                linha.IdContratoDeVenda = parcela.IdContratoDeVenda;
                linha.Data = parcela.Data;
                linha.Quantidade = parcela.Quantidade;
                linha.ValorEstimado = parcela.ValorEstimado;
                var registro = linha;
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdContratoDeVenda = entity.Id; };
                linha.PropertyChanged += parcela.EntityChanged;
            }
            // Stored receipts the BO no longer holds are queued for deletion.
            if (parcelasGravadas.Any()) parcelas.DeleteAllOnSubmit(parcelasGravadas.Values);

            var compras = Db.GetTable<CompraVinculadaAContratoDeVendaEntity>();
            // Linked purchases use the same reconciliation, with their foreign key in IdContrato.
            var comprasGravadas = contrato.Id == 0 ? new Dictionary<int, CompraVinculadaAContratoDeVendaEntity>() : compras.Where(v => v.IdContrato == contrato.Id).ToDictionary(v => v.Id);
            foreach (var compra in contrato.ComprasVinculadas)
            {
                CompraVinculadaAContratoDeVendaEntity linha;
                if (compra.Id == 0 || !comprasGravadas.TryGetValue(compra.Id, out linha))
                {
                    linha = new CompraVinculadaAContratoDeVendaEntity();
                    compras.InsertOnSubmit(linha);
                }
                else
                    comprasGravadas.Remove(compra.Id);
                linha.IdContrato = compra.IdContrato;
                linha.IdItemDeOrdem = compra.IdItemDeOrdem;
                linha.Quantidade = compra.Quantidade;
                var registro = linha;
                // The same Id propagation as for windows and receipts, written to IdContrato.
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(entity.Id)) registro.IdContrato = entity.Id; };
                linha.PropertyChanged += compra.EntityChanged;
            }
            // Linked purchases the BO no longer holds are queued for deletion. Every insert,
            // update and delete made by Salva waits for the caller's SubmitChanges.
            if (comprasGravadas.Any()) compras.DeleteAllOnSubmit(comprasGravadas.Values);
        }
    }
}
