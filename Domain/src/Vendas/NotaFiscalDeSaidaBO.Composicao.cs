/*
 * Extends the invoice business object with read-only views over its type codes, items,
 * installments and volumes, and with methods that attach and detach child entities. Attaching
 * appends the child to its collection, copies the note's current Id and repository onto it, and
 * subscribes the child's NotaChanged handler to the note's PropertyChanged. Detaching removes the
 * child and unsubscribes that handler. The Id is copied when the child is attached, so it should
 * be set before children are added.
 */
namespace Domain.Vendas
{
    using Constants.VO;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DataTransfer.DTO;

    public partial class NotaFiscalDeSaidaBO : BasicBO
    {
        //Método auxiliar para que seja possível (mais fácil) determinar se a nota é uma nota de saída
        public bool IsSaida
        {
            get
            {
                return TipoDeNotaFiscal == TipoDeNotaFiscalVO.Saida.Id;
            }
        }

        /// <summary>
        /// IsSaida and IsEntrada both read TipoDeNotaFiscal, so a value that matches neither id
        /// leaves both false.
        /// </summary>
        public bool IsEntrada
        {
            get
            {
                return TipoDeNotaFiscal == TipoDeNotaFiscalVO.Entrada.Id;
            }
        }

        /// <summary>
        /// Reads Finalidade, which is separate from the entry/exit type, so a devolution can also
        /// be IsSaida or IsEntrada.
        /// </summary>
        public bool IsDevolucao
        {
            get
            {
                return Finalidade == FinalidadeDeNFeVO.Devolucao.Codigo;
            }
        }

        public bool IsDevolucaoDeAtivoImobilizado
        {
            get
            {
                var cfops = new List<int> { 5555, 6555 };
                // True only for a devolution where at least one item has a CfopSaida of 5555 or
                // 6555. Items whose CfopSaida is null are skipped, and the list is rebuilt on each
                // read.
                return IsDevolucao && Itens.Any(i => i.CfopSaida.HasValue && cfops.Contains(i.CfopSaida.Value));
            }
        }

        public bool IsNotaFiscalFatura
        {
            get
            {
                // Compares IdTipo, which is a separate field from TipoDeNotaFiscal used by
                // IsSaida.
                return IdTipo == TipoDeNotaFiscalDeSaidaVO.NotaFiscalFatura.Id;
            }
        }

        //Retorna os ids das contas a receber que estão contidas nas duplicatas da nota.
        public List<int> IdsContasAReceber
        {
            get
            {
                // Installments with an IdContaAReceber of zero or less count as unlinked and are
                // left out. Repeated ids are kept.
                return Duplicatas.Where(d => d.IdContaAReceber > 0).Select(d => d.IdContaAReceber).ToList();
            }
        }

        public List<int?> IdsContratosDeVendaDeGraos
        {
            get
            {
                // Distinct keeps null as an entry when any item lacks a contract, so callers may
                // receive one null among the ids.
                return Itens.Select(i => i.IdContratoDeVendaDeGraos).Distinct().ToList();
            }
        }

        //Método auxiliar para retornar os pesos transportados desta nota
        public PesoTransportadoDTO.Peso PesoTransportado
        {
            get
            {
                var pesoBrutoDosVolumes = PesoBrutoDosVolumes();
                var pesoLiquidoDosVolumes = PesoLiquidoDosVolumes();
                var pesoDosItens = PesoDosItens();

                // The gross weight prefers PesoBrutoDosVolumes(), and the tare value prefers
                // PesoLiquidoDosVolumes(). Each falls back to PesoDosItens(), then to zero, so the
                // result is never null. With PesoBrutoDosVolumes()=30000, PesoLiquidoDosVolumes()=null
                // and PesoDosItens()=12000, bruto is 30000 and tara is 12000.
                var bruto = pesoBrutoDosVolumes ?? pesoDosItens ?? 0;
                var tara = pesoLiquidoDosVolumes ?? pesoDosItens ?? 0;

                // The DTO's Tara holds the difference between the two values, while PesoLiquido
                // holds the net value. In the example above, Tara is 30000 − 12000 = 18000 and
                // PesoLiquido is 12000. When only PesoDosItens() is present, Tara is 0, and the
                // int casts drop any fractional part.
                return new PesoTransportadoDTO.Peso
                {
                    PesoBruto = (int)bruto,
                    Tara = (int)bruto - (int)tara,
                    PesoLiquido = (int)tara
                };
            }
        }

        public decimal ValorIcms10
        {
            get
            {
                // Sums ValorIcmsSt over CST 10 items only, and yields 0 when there are none.
                return Itens.Where(i => i.CstIcms == CstIcmsVO.SubstituicaoTributaria10.Codigo).Sum(i => i.ValorIcmsSt);
            }
        }

        public bool IsRelacionadaAContratoDeVenda(int idContrato)
        {
            // Loads the contract through the repository on every call.
            var contrato = repositorio.ContratosDeVendaDeGraos.Consulta(idContrato);

            // For origin weighing, or when the note skips confirmation, a direct item reference to
            // the contract is enough. Otherwise the destination branch below is tried only if the
            // contract weighs at the destination.
            if ((contrato.IsPesoEClassificacaoNaOrigem || DispensaConfirmacao) && Itens.Any(i => i.IdContratoDeVendaDeGraos == idContrato))
            {
                return true;
            }
            else if (contrato.IsPesoEClassificacaoNoDestino)
            {
                foreach (var item in Itens.Where(i => i.ItemDeConfirmacaoDeEntrega != null))
                {
                    // Each item with a delivery confirmation is related when any of its
                    // appropriations points at the contract.
                    if (item.ItemDeConfirmacaoDeEntrega.ApropriacoesAContratos.Any(a => a.IdContrato == idContrato))
                    {
                        return true;
                    }

                    // The item's own contract id counts only when its confirmation has no
                    // appropriations. For contract 7, an item with id 7 whose confirmation
                    // appropriates only to contract 9 is not a match.
                    if ((item.ItemDeConfirmacaoDeEntrega.ApropriacoesAContratos?.Count ?? 0) == 0 && item.IdContratoDeVendaDeGraos == idContrato)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #region ADDs e REMOVEs de subentidades: 1) ADICIONA / ADICIONA_I / ADICIONA_S; 2) REMOVE / REMOVE_I / REMOVE_S;

        /// <summary>
        /// Only items also receive the back-reference Nota, and they pass the repository on to
        /// their credit and debit codifications when those exist.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            Itens.Add(item);
            item.IdNota = Id;
            item.Nota = this;
            item.Repositorio = repositorio;

            if (item.CodificacaoDoCredito != null) item.CodificacaoDoCredito.Repositorio = repositorio;
            if (item.CodificacaoDoDebito != null) item.CodificacaoDoDebito.Repositorio = repositorio;

            // Calling this twice for one item subscribes its handler twice, and each RemoveItem
            // call unsubscribes only one of them.
            PropertyChanged += item.NotaChanged;
        }
        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                AdicionaItem(item);
            }
        }

        /// <summary>
        /// Installments, volumes, events and referenced notes follow the same pattern as items,
        /// without a Nota back-reference.
        /// </summary>
        public void AdicionaDuplicata(Duplicata duplicata)
        {
            Duplicatas.Add(duplicata);
            duplicata.IdNota = Id;
            duplicata.Repositorio = repositorio;

            PropertyChanged += duplicata.NotaChanged;
        }
        public void AdicionaDuplicatas(IEnumerable<Duplicata> duplicatas)
        {
            foreach (var duplicata in duplicatas)
            {
                AdicionaDuplicata(duplicata);
            }
        }

        public void AdicionaVolume(Volume volume)
        {
            Volumes.Add(volume);
            volume.IdNota = Id;
            volume.Repositorio = repositorio;

            PropertyChanged += volume.NotaChanged;
        }
        public void AdicionaVolumes(IEnumerable<Volume> volumes)
        {
            foreach (var volume in volumes)
            {
                AdicionaVolume(volume);
            }
        }

        public void AdicionaEvento(Evento evento)
        {
            Eventos.Add(evento);
            evento.IdNota = Id;
            evento.Repositorio = repositorio;

            PropertyChanged += evento.NotaChanged;
        }

        public void AdicionaEventos(IEnumerable<Evento> eventos)
        {
            foreach (var evento in eventos)
            {
                AdicionaEvento(evento);
            }
        }

        public void AdicionaNotaReferenciada(NotaReferenciada notaReferenciada)
        {
            NotasReferenciadas.Add(notaReferenciada);
            notaReferenciada.IdNota = Id;
            notaReferenciada.Repositorio = repositorio;

            PropertyChanged += notaReferenciada.NotaChanged;
        }

        public void AdicionaNotasReferenciadas(IEnumerable<NotaReferenciada> notasReferenciadas)
        {
            foreach (var notaReferenciada in notasReferenciadas)
            {
                AdicionaNotaReferenciada(notaReferenciada);
            }
        }

        /// <summary>
        /// Only the list entry and the subscription are undone; IdNota, Nota and Repository stay
        /// set on the item.
        /// </summary>
        public void RemoveItem(Item item)
        {
            Itens.Remove(item);
            PropertyChanged -= item.NotaChanged;
        }
        /// <summary>
        /// Each element is removed from Itens as the loop runs, so the argument should be a
        /// separate sequence and not Itens itself.
        /// </summary>
        public void RemoveItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                RemoveItem(item);
            }
        }

        public void RemoveDuplicata(Duplicata duplicata)
        {
            Duplicatas.Remove(duplicata);
            PropertyChanged -= duplicata.NotaChanged;
        }
        public void RemoveDuplicatas(IEnumerable<Duplicata> duplicatas)
        {
            foreach (var duplicata in duplicatas)
            {
                RemoveDuplicata(duplicata);
            }
        }

        public void RemoveVolume(Volume volume)
        {
            Volumes.Remove(volume);
            PropertyChanged -= volume.NotaChanged;
        }
        public void RemoveVolumes(IEnumerable<Volume> volumes)
        {
            foreach (var volume in volumes)
            {
                RemoveVolume(volume);
            }
        }

        public void RemoveEvento(Evento evento)
        {
            Eventos.Remove(evento);
            PropertyChanged -= evento.NotaChanged;
        }

        public void RemoveEventos(IEnumerable<Evento> eventos)
        {
            foreach (var evento in eventos)
            {
                RemoveEvento(evento);
            }
        }

        public void RemoveNotaReferenciada(NotaReferenciada notaReferenciada)
        {
            NotasReferenciadas.Remove(notaReferenciada);
            PropertyChanged -= notaReferenciada.NotaChanged;
        }

        public void RemoveNotasReferenciadas(IEnumerable<NotaReferenciada> notasReferenciadas)
        {
            foreach (var notaReferenciada in notasReferenciadas)
            {
                RemoveNotaReferenciada(notaReferenciada);
            }
        }

        #endregion
    }
}
