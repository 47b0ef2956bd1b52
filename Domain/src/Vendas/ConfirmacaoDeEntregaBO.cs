/*
 * Keeps a delivery confirmation in memory as a tree of change-notifying objects: the confirmation
 * owns lists of Item and Volume, and each Item owns lists of ItemDeClassificacao and
 * ApropriacaoPorContrato. The Adiciona methods copy the parent's Id into the child's link field,
 * give the child the parent's repository when it has none, and subscribe the child to the parent's
 * PropertyChanged, so later Id and Repositorio changes flow down the tree. Atualiza copies a
 * ConfirmacaoDeEntregaDTO onto the tree, detaching and rebuilding every child list while reusing
 * instances whose Id matches. Value and weight totals are computed on each read from the current
 * Itens.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Domain.Vendas
{
    /// <summary>
    /// Root of the tree. Its own notifications are the events that attached Item and Volume
    /// children listen to, so any setter here reaches every attached child, although the children
    /// react only to the names "Id" and "Repositorio".
    /// </summary>
    public class ConfirmacaoDeEntregaBO : BasicBO
    {
        /// <summary>
        /// The backing fields are hidden from the debugger's variable views, so only the public
        /// properties show up there; the same attribute is used on every backing field in this
        /// file.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 _IdNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _DataDaEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _NumeroNFEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _NumeroRomaneioEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _NumeroTicketEntrada;

        /// <summary>
        /// Each setter in this file follows one pattern: it compares with the stored value and
        /// raises a notification only on a real change. Assigning the same value again, as Atualiza
        /// does for unchanged DTO fields, therefore triggers nothing downstream.
        /// </summary>
        public Int32 IdNota
        {
            get
            {
                return _IdNota;
            }
            set
            {
                if (_IdNota != value)
                {
                    _IdNota = value;
                    onPropertyChanged(PropertyNames.IdNota);
                }
            }
        }
        public DateTime DataDaEntrega
        {
            get
            {
                return _DataDaEntrega;
            }
            set
            {
                // DateTime equality compares ticks only, so two values with the same ticks but a
                // different Kind count as equal and raise no notification.
                if (DateTime.Equals(_DataDaEntrega, value) == false)
                {
                    _DataDaEntrega = value;
                    onPropertyChanged(PropertyNames.DataDaEntrega);
                }
            }
        }
        public String NumeroNFEntrada
        {
            get
            {
                return _NumeroNFEntrada;
            }
            set
            {
                // Ordinal comparison is case-sensitive, so "a" replacing "A" counts as a change;
                // two nulls are equal, while null and an empty string are not.
                if (String.Equals(_NumeroNFEntrada, value, StringComparison.Ordinal) == false)
                {
                    _NumeroNFEntrada = value;
                    onPropertyChanged(PropertyNames.NumeroNFEntrada);
                }
            }
        }
        public String NumeroRomaneioEntrada
        {
            get
            {
                return _NumeroRomaneioEntrada;
            }
            set
            {
                if (String.Equals(_NumeroRomaneioEntrada, value, StringComparison.Ordinal) == false)
                {
                    _NumeroRomaneioEntrada = value;
                    onPropertyChanged(PropertyNames.NumeroRomaneioEntrada);
                }
            }
        }
        public String NumeroTicketEntrada
        {
            get
            {
                return _NumeroTicketEntrada;
            }
            set
            {
                if (String.Equals(_NumeroTicketEntrada, value, StringComparison.Ordinal) == false)
                {
                    _NumeroTicketEntrada = value;
                    onPropertyChanged(PropertyNames.NumeroTicketEntrada);
                }
            }
        }
        /// <summary>
        /// Items whose ValorTotal is null count as 0. For example, items worth 100, null and 50
        /// give 150. A confirmation with no items gives 0.
        /// </summary>
        public Decimal ValorTotal
        {
            get
            {
                return Itens.Any() ? Itens.Sum(i => i.ValorTotal ?? 0) : 0;
            }
        }
        /// <summary>
        /// Summed from the items on every read rather than stored, so it always reflects the
        /// current Itens list; with no items it is 0.
        /// </summary>
        public Decimal PesoBrutoTotal
        {
            get
            {
                return Itens.Any() ? Itens.Sum(i => i.PesoBruto) : 0;
            }
        }
        public Decimal PesoLiquidoTotal
        {
            get
            {
                return Itens.Any() ? Itens.Sum(i => i.PesoLiquido) : 0;
            }
        }
        /// <summary>
        /// Derived from the two weight totals and not summed from each item's own Tara field, so
        /// the two can differ. For example, items with gross/net weights 1000/950 and 500/480 give
        /// 1500 - 1430 = 70 here, whatever their Tara values are.
        /// </summary>
        public Decimal TaraTotal
        {
            get
            {
                return PesoBrutoTotal - PesoLiquidoTotal;
            }
        }

        /// <summary>
        /// Read-only references, but the lists themselves can be changed. Adding through
        /// AdicionaItem or AdicionaVolume instead of Add is what links a child to this parent and
        /// subscribes it to this parent's notifications.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();
        public List<Volume> Volumes { get; } = new List<Volume>();

        /// <summary>
        /// Stamps the current Id into the item, so an item added before this confirmation has an Id
        /// gets 0 here and receives the real Id later through ConfirmacaoChanged. Adding the same
        /// instance twice puts it in the list twice and subscribes it twice.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            item.IdConfirmacao = Id;
            // A repository the item already has is kept; only a missing one is filled from this
            // confirmation.
            item.Repositorio = item.Repositorio ?? repositorio;

            // This subscription is what later carries a change of the confirmation's Id or
            // repository down to the item.
            PropertyChanged += new PropertyChangedEventHandler(item.ConfirmacaoChanged);
            Itens.Add(item);
        }

        public void AdicionaVolume(Volume volume)
        {
            volume.IdConfirmacao = Id;
            volume.Repositorio = volume.Repositorio ?? repositorio;

            PropertyChanged += new PropertyChangedEventHandler(volume.ConfirmacaoChanged);
            Volumes.Add(volume);
        }



        /// <summary>
        /// The handler created here compares equal to the one subscribed in AdicionaItem because
        /// delegates match on the same target and method, so the item really stops listening. The
        /// item keeps its IdConfirmacao and repository.
        /// </summary>
        public void RemoveItem(Item item)
        {
            PropertyChanged -= new PropertyChangedEventHandler(item.ConfirmacaoChanged);
            Itens.Remove(item);
        }

        public void RemoveVolume(Volume volume)
        {
            PropertyChanged -= new PropertyChangedEventHandler(volume.ConfirmacaoChanged);
            Volumes.Remove(volume);
        }
        /// <summary>
        /// Attaches each element in turn through AdicionaItem, so every one gets the same stamping
        /// and subscription.
        /// </summary>
        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens) AdicionaItem(item);
        }

        public void AdicionaVolumes(IEnumerable<Volume> volumes)
        {
            foreach (var volume in volumes) AdicionaVolume(volume);
        }
        /// <summary>
        /// Iterates over a copy because RemoveItem removes from Itens, and changing a List while
        /// enumerating it throws InvalidOperationException.
        /// </summary>
        public void RemoveItens()
        {
            var itens = Itens.ToList();
            foreach (var item in itens) RemoveItem(item);
        }

        public void RemoveVolumes()
        {
            var volumes = Volumes.ToList();
            foreach (var volume in volumes) RemoveVolume(volume);
        }


        /// <summary>
        /// Copies the DTO onto this object: scalar fields first, then every child list is detached
        /// and rebuilt from the DTO in DTO order. Children absent from the DTO are dropped. For
        /// example, with existing items 5 and 7 and DTO items 7 and 0, item 7 is reused, a new Item
        /// is made for 0, and item 5 is detached and lost.
        /// </summary>
        public void Atualiza(ConfirmacaoDeEntregaDTO confirmacaoDTO)
        {
            // Each assignment goes through the notifying setter, so only fields that actually
            // differ raise PropertyChanged to the children that are still attached at this point.
            DataDaEntrega = confirmacaoDTO.DataDaEntrega;
            IdNota = confirmacaoDTO.IdNota;
            NumeroNFEntrada = confirmacaoDTO.NumeroNFEntrada;
            NumeroRomaneioEntrada = confirmacaoDTO.NumeroRomaneioEntrada;
            NumeroTicketEntrada = confirmacaoDTO.NumeroTicketEntrada;
            TimeStamp = confirmacaoDTO.TimeStamp;

            // Existing children are indexed by Id before being detached, so a DTO whose Id matches
            // an entry keeps the same instance instead of getting a new one. Only items with a
            // positive Id are indexed, so unsaved items that still have Id 0 are left out of the
            // index.
            var itensporid = this.Itens.Where(i => i.Id > 0).ToDictionary(i => i.Id);
            // Detaching unsubscribes every old item, so instances not reused below no longer
            // receive this confirmation's notifications.
            this.RemoveItens();
            foreach (var itemDTO in confirmacaoDTO.Itens)
            {
                // A DTO with Id 0 or an Id that is not indexed always gets a fresh Item; a reused
                // item keeps its own Id and its existing classification and apportionment
                // children, which are rebuilt next.
                Item item = itemDTO.Id > 0 && itensporid.ContainsKey(itemDTO.Id) ? itensporid[itemDTO.Id] : new Item();
                item.IdItemDeNota = itemDTO.IdItemDeNota;
                // With no incoming classification the table id and base quantity become null.
                // PesagemDeEntrada, read on the following lines without a null check, must be
                // present on every item DTO.
                item.IdTabelaDeClassificacao = itemDTO.ClassificacaoDeEntrada?.IdTabela;
                item.PesoBruto = itemDTO.PesagemDeEntrada.PesoBruto;
                item.PesoLiquido = itemDTO.PesagemDeEntrada.PesoLiquido;
                item.Quantidade = itemDTO.QuantidadeEntrada;
                item.QuantidadeBaseClassificacao = itemDTO.ClassificacaoDeEntrada?.QuantidadeBase;
                item.Tara = itemDTO.PesagemDeEntrada.Tara;
                item.ValorTotal = itemDTO.ValorTotalEntrada;
                item.ValorUnitario = itemDTO.ValorUnitarioEntrada;
                // The item is attached before its children are rebuilt, so it already has this
                // confirmation's Id and, when it had none, its repository before the grandchildren
                // copy them from it.
                this.AdicionaItem(item);

                // Same reuse approach one level down, indexing the item's current classification
                // entries by Id before detaching them all.
                var itensdeclassificacaoporid = item.ItensDeClassificacao.ToDictionary(i => i.Id);
                item.RemoveItensDeClassificacao();
                // With no incoming classification the item ends with an empty classification list.
                if (itemDTO.ClassificacaoDeEntrada != null)
                {
                    foreach (var itemDeClassificacaoDTO in itemDTO.ClassificacaoDeEntrada.Itens)
                    {
                        ItemDeClassificacao itemDeClassificacao = itemDeClassificacaoDTO.Id > 0 && itensdeclassificacaoporid.ContainsKey(itemDeClassificacaoDTO.Id) ? itensdeclassificacaoporid[itemDeClassificacaoDTO.Id] : new ItemDeClassificacao();
                        itemDeClassificacao.IdItemDeConfirmacaoDeEntrega = itemDeClassificacaoDTO.IdItemDeConfirmacaoDeEntrega;
                        itemDeClassificacao.IdVariavel = itemDeClassificacaoDTO.IdVariavel;
                        itemDeClassificacao.IsDescontoFixado = itemDeClassificacaoDTO.IsDescontoFixado;
                        // Null reading, discount percentage and discount quantity in the DTO are
                        // stored as 0, because the business object's fields are not nullable.
                        itemDeClassificacao.Leitura = itemDeClassificacaoDTO.Leitura ?? 0;
                        itemDeClassificacao.PercentagemDesconto = itemDeClassificacaoDTO.PercentagemDesconto ?? 0;
                        itemDeClassificacao.QuantidadeBase = itemDeClassificacaoDTO.QuantidadeBase;
                        itemDeClassificacao.QuantidadeDesconto = itemDeClassificacaoDTO.QuantidadeDesconto ?? 0;

                        // Attaching overwrites the IdItemDeConfirmacaoDeEntrega copied from the
                        // DTO just above with the owning item's Id.
                        item.AdicionaItemDeClassificacao(itemDeClassificacao);
                    }
                }

                // Current apportionments are indexed by Id before all are detached, so a matching
                // DTO Id keeps the same instance.
                var apropriacoesporid = item.ApropriacoesAContratos.ToDictionary(i => i.Id);
                item.RemoveApropriacoes();
                // A null or empty apportionment list leaves the item with no apportionments after
                // the removal above.
                if (itemDTO.ApropriacoesPorContrato != null && itemDTO.ApropriacoesPorContrato.Any()) 
                {
                    foreach (var apropriacaoDTO in itemDTO.ApropriacoesPorContrato)
                    {
                        ApropriacaoPorContrato apropriacao = apropriacaoDTO.Id > 0 && apropriacoesporid.ContainsKey(apropriacaoDTO.Id) ? apropriacoesporid[apropriacaoDTO.Id] : new ApropriacaoPorContrato();
                        apropriacao.IdItemDeConfirmacaoDeEntrega = apropriacaoDTO.IdItemDeConfirmacaoDeEntrega;
                        apropriacao.IdContrato = apropriacaoDTO.IdContrato;
                        apropriacao.Quantidade = apropriacaoDTO.Quantidade;
                        apropriacao.Percentagem = apropriacaoDTO.Percentagem;

                        // As with classification entries, attaching replaces the DTO's
                        // IdItemDeConfirmacaoDeEntrega with the owning item's Id.
                        item.AdicionaApropriacao(apropriacao);
                    }
                }
            }

            // Volumes follow the same reuse rule as items: for example, existing volumes 3 and 4
            // with DTO volumes 4 and 0 keep volume 4, create one new volume and drop volume 3.
            var volumesporid = this.Volumes.Where(v => v.Id > 0).ToDictionary(v => v.Id);
            this.RemoveVolumes();
            foreach (var volumeDTO in confirmacaoDTO.Volumes)
            {
                // Only these four volume fields come from the DTO; IdConfirmacao is set when the
                // volume is attached on the next step.
                Volume volume = volumeDTO.Id > 0 && volumesporid.ContainsKey(volumeDTO.Id) ? volumesporid[volumeDTO.Id] : new Volume();
                volume.IdVolumeDeNota = volumeDTO.IdVolumeDeNota;
                volume.PesoBruto = volumeDTO.PesoBrutoEntrada;
                volume.PesoLiquido = volumeDTO.PesoLiquidoEntrada;
                volume.Quantidade = volumeDTO.QuantidadeEntrada;

                this.AdicionaVolume(volume);
            }
        }
        /// <summary>
        /// A line of the confirmation. It listens to the confirmation through ConfirmacaoChanged
        /// and is itself the parent that its classification entries and apportionments listen to,
        /// so its own Id change is passed on to them.
        /// </summary>
        public class Item : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _IdConfirmacao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _IdNota;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _IdItemDeNota;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal _PesoBruto;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal _Tara;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal _PesoLiquido;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal? _Quantidade;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal? _ValorUnitario;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal? _ValorTotal;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32? _IdTabelaDeClassificacao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32? _QuantidadeBaseClassificacao;

            /// <summary>
            /// Link to the owning confirmation; set by AdicionaItem and kept in step by
            /// ConfirmacaoChanged.
            /// </summary>
            public Int32 IdConfirmacao
            {
                get
                {
                    return _IdConfirmacao;
                }
                set
                {
                    if (_IdConfirmacao != value)
                    {
                        _IdConfirmacao = value;
                        onPropertyChanged(PropertyNames.IdConfirmacao);
                    }
                }
            }
            public Int32 IdNota
            {
                get
                {
                    return _IdNota;
                }
                set
                {
                    if (_IdNota != value)
                    {
                        _IdNota = value;
                        onPropertyChanged(PropertyNames.IdNota);
                    }
                }
            }
            public Int32 IdItemDeNota
            {
                get
                {
                    return _IdItemDeNota;
                }
                set
                {
                    if (_IdItemDeNota != value)
                    {
                        _IdItemDeNota = value;
                        onPropertyChanged(PropertyNames.IdItemDeNota);
                    }
                }
            }
            public Decimal PesoBruto
            {
                get
                {
                    return _PesoBruto;
                }
                set
                {
                    if (Decimal.Equals(_PesoBruto, value) == false)
                    {
                        _PesoBruto = value;
                        onPropertyChanged(PropertyNames.PesoBruto);
                    }
                }
            }
            public Decimal Tara
            {
                get
                {
                    return _Tara;
                }
                set
                {
                    if (Decimal.Equals(_Tara, value) == false)
                    {
                        _Tara = value;
                        onPropertyChanged(PropertyNames.Tara);
                    }
                }
            }
            public Decimal PesoLiquido
            {
                get
                {
                    return _PesoLiquido;
                }
                set
                {
                    if (Decimal.Equals(_PesoLiquido, value) == false)
                    {
                        _PesoLiquido = value;
                        onPropertyChanged(PropertyNames.PesoLiquido);
                    }
                }
            }
            /// <summary>
            /// Nullable.Equals treats two nulls as equal and null against any value as different,
            /// so going from null to 0 raises a notification.
            /// </summary>
            public Decimal? Quantidade
            {
                get
                {
                    return _Quantidade;
                }
                set
                {
                    if (Nullable.Equals(_Quantidade, value) == false)
                    {
                        _Quantidade = value;
                        onPropertyChanged(PropertyNames.Quantidade);
                    }
                }
            }
            public Decimal? ValorUnitario
            {
                get
                {
                    return _ValorUnitario;
                }
                set
                {
                    if (Nullable.Equals(_ValorUnitario, value) == false)
                    {
                        _ValorUnitario = value;
                        onPropertyChanged(PropertyNames.ValorUnitario);
                    }
                }
            }
            public Decimal? ValorTotal
            {
                get
                {
                    return _ValorTotal;
                }
                set
                {
                    if (Nullable.Equals(_ValorTotal, value) == false)
                    {
                        _ValorTotal = value;
                        onPropertyChanged(PropertyNames.ValorTotal);
                    }
                }
            }
            public Int32? IdTabelaDeClassificacao
            {
                get
                {
                    return _IdTabelaDeClassificacao;
                }
                set
                {
                    if (Nullable.Equals(_IdTabelaDeClassificacao, value) == false)
                    {
                        _IdTabelaDeClassificacao = value;
                        onPropertyChanged(PropertyNames.IdTabelaDeClassificacao);
                    }
                }
            }
            public Int32? QuantidadeBaseClassificacao
            {
                get
                {
                    return _QuantidadeBaseClassificacao;
                }
                set
                {
                    if (Nullable.Equals(_QuantidadeBaseClassificacao, value) == false)
                    {
                        _QuantidadeBaseClassificacao = value;
                        onPropertyChanged(PropertyNames.QuantidadeBaseClassificacao);
                    }
                }
            }

            /// <summary>
            /// The Adiciona and Remove methods below manage these lists and their subscriptions in
            /// the same way as the confirmation does for Itens and Volumes.
            /// </summary>
            public List<ItemDeClassificacao> ItensDeClassificacao { get; } = new List<ItemDeClassificacao>();
            public List<ApropriacaoPorContrato> ApropriacoesAContratos { get; } = new List<ApropriacaoPorContrato>();

            /// <summary>
            /// Stamps this item's Id, fills a missing repository, and subscribes the entry to this
            /// item's notifications so it follows later Id and repository changes.
            /// </summary>
            public void AdicionaItemDeClassificacao(ItemDeClassificacao item)
            {
                item.IdItemDeConfirmacaoDeEntrega = Id;
                item.Repositorio = item.Repositorio ?? repositorio;

                PropertyChanged += new PropertyChangedEventHandler(item.ItemDeConfirmacaoChanged);
                ItensDeClassificacao.Add(item);
            }

            /// <summary>
            /// A delegate built again from the same target and method compares equal, so this
            /// unsubscribes what AdicionaItemDeClassificacao added.
            /// </summary>
            public void RemoveItemDeClassificacao(ItemDeClassificacao item)
            {
                PropertyChanged -= new PropertyChangedEventHandler(item.ItemDeConfirmacaoChanged);
                ItensDeClassificacao.Remove(item);
            }
            public void AdicionaItensDeClassificacao(IEnumerable<ItemDeClassificacao> itens)
            {
                foreach (var item in itens) AdicionaItemDeClassificacao(item);
            }
            /// <summary>
            /// Works on a copy because RemoveItemDeClassificacao changes the list being walked.
            /// </summary>
            public void RemoveItensDeClassificacao()
            {
                var itens = ItensDeClassificacao.ToList();
                foreach (var item in itens) RemoveItemDeClassificacao(item);
            }
            /// <summary>
            /// Same linking steps as for classification entries: link Id, repository when missing,
            /// and subscription to this item.
            /// </summary>
            public void AdicionaApropriacao(ApropriacaoPorContrato apropriacao)
            {
                apropriacao.IdItemDeConfirmacaoDeEntrega = Id;
                apropriacao.Repositorio = apropriacao.Repositorio ?? repositorio;

                PropertyChanged += new PropertyChangedEventHandler(apropriacao.ItemDeConfirmacaoChanged);
                ApropriacoesAContratos.Add(apropriacao);
            }

            public void RemoveApropriacao(ApropriacaoPorContrato apropriacao)
            {
                PropertyChanged -= new PropertyChangedEventHandler(apropriacao.ItemDeConfirmacaoChanged);
                ApropriacoesAContratos.Remove(apropriacao);
            }

            public void AdicionaApropriacoes(IEnumerable<ApropriacaoPorContrato> apropriacoes)
            {
                foreach (var apropriacao in apropriacoes) AdicionaApropriacao(apropriacao);
            }
            public void RemoveApropriacoes()
            {
                // Copy first, since RemoveApropriacao removes from ApropriacoesAContratos during
                // the loop.
                var apropriacoes = ApropriacoesAContratos.ToList();
                foreach (var apropriacao in apropriacoes) RemoveApropriacao(apropriacao);
            }
            /// <summary>
            /// Returns null for a null contract id or when no apportionment matches; with several
            /// matches the first in list order wins.
            /// </summary>
            public ApropriacaoPorContrato ApropriacaoDoContrato(int? idContrato)
            {
                return idContrato == null ? null : ApropriacoesAContratos.FirstOrDefault(a => a.IdContrato == idContrato.Value);
            }

            /// <summary>
            /// Handler subscribed to the owning confirmation. The sender must be a
            /// ConfirmacaoDeEntregaBO, since it is cast with as and then dereferenced. Other
            /// property names are ignored.
            /// </summary>
            public void ConfirmacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        // Keeps the link in step when the confirmation's Id changes, for example
                        // from 0 to the Id it receives later.
                        IdConfirmacao = (sender as ConfirmacaoDeEntregaBO).Id;
                        break;
                    case "Repositorio":
                        // An existing repository is never replaced; the confirmation's repository
                        // is taken only when this item has none.
                        repositorio = repositorio ?? (sender as ConfirmacaoDeEntregaBO).Repositorio;
                        break;
                }
            }
        }
        /// <summary>
        /// Packaging line of the confirmation. It has no children of its own and follows the
        /// confirmation's Id and repository through ConfirmacaoChanged, exactly as Item does.
        /// </summary>
        public class Volume : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _IdConfirmacao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _IdNota;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _IdVolumeDeNota;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32? _Quantidade;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal? _PesoBruto;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal? _PesoLiquido;

            public Int32 IdConfirmacao
            {
                get
                {
                    return _IdConfirmacao;
                }
                set
                {
                    if (_IdConfirmacao != value)
                    {
                        _IdConfirmacao = value;
                        onPropertyChanged(PropertyNames.IdConfirmacao);
                    }
                }
            }
            public Int32 IdNota
            {
                get
                {
                    return _IdNota;
                }
                set
                {
                    if (_IdNota != value)
                    {
                        _IdNota = value;
                        onPropertyChanged(PropertyNames.IdNota);
                    }
                }
            }
            public Int32 IdVolumeDeNota
            {
                get
                {
                    return _IdVolumeDeNota;
                }
                set
                {
                    if (_IdVolumeDeNota != value)
                    {
                        _IdVolumeDeNota = value;
                        onPropertyChanged(PropertyNames.IdVolumeDeNota);
                    }
                }
            }
            public Int32? Quantidade
            {
                get
                {
                    return _Quantidade;
                }
                set
                {
                    if (Nullable.Equals(_Quantidade, value) == false)
                    {
                        _Quantidade = value;
                        onPropertyChanged(PropertyNames.Quantidade);
                    }
                }
            }
            public Decimal? PesoBruto
            {
                get
                {
                    return _PesoBruto;
                }
                set
                {
                    if (Nullable.Equals(_PesoBruto, value) == false)
                    {
                        _PesoBruto = value;
                        onPropertyChanged(PropertyNames.PesoBruto);
                    }
                }
            }
            public Decimal? PesoLiquido
            {
                get
                {
                    return _PesoLiquido;
                }
                set
                {
                    if (Nullable.Equals(_PesoLiquido, value) == false)
                    {
                        _PesoLiquido = value;
                        onPropertyChanged(PropertyNames.PesoLiquido);
                    }
                }
            }

            /// <summary>
            /// Same reaction as Item.ConfirmacaoChanged: copy the confirmation's Id, and take its
            /// repository only when none is set.
            /// </summary>
            public void ConfirmacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdConfirmacao = (sender as ConfirmacaoDeEntregaBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = repositorio ?? (sender as ConfirmacaoDeEntregaBO).Repositorio;
                        break;
                }
            }
        }
        /// <summary>
        /// Classification reading attached to an Item. It follows that item's Id and repository
        /// through ItemDeConfirmacaoChanged.
        /// </summary>
        public class ItemDeClassificacao : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _IdItemDeConfirmacaoDeEntrega;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _IdVariavel;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _QuantidadeBase;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal _Leitura;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal _PercentagemDesconto;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _QuantidadeDesconto;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Boolean _IsDescontoFixado;

            public Int32 IdItemDeConfirmacaoDeEntrega
            {
                get
                {
                    return _IdItemDeConfirmacaoDeEntrega;
                }
                set
                {
                    if (_IdItemDeConfirmacaoDeEntrega != value)
                    {
                        _IdItemDeConfirmacaoDeEntrega = value;
                        onPropertyChanged(PropertyNames.IdItemDeConfirmacaoDeEntrega);
                    }
                }
            }
            public Int32 IdVariavel
            {
                get
                {
                    return _IdVariavel;
                }
                set
                {
                    if (_IdVariavel != value)
                    {
                        _IdVariavel = value;
                        onPropertyChanged(PropertyNames.IdVariavel);
                    }
                }
            }
            public Int32 QuantidadeBase
            {
                get
                {
                    return _QuantidadeBase;
                }
                set
                {
                    if (_QuantidadeBase != value)
                    {
                        _QuantidadeBase = value;
                        onPropertyChanged(PropertyNames.QuantidadeBase);
                    }
                }
            }
            public Decimal Leitura
            {
                get
                {
                    return _Leitura;
                }
                set
                {
                    if (Decimal.Equals(_Leitura, value) == false)
                    {
                        _Leitura = value;
                        onPropertyChanged(PropertyNames.Leitura);
                    }
                }
            }
            public Decimal PercentagemDesconto
            {
                get
                {
                    return _PercentagemDesconto;
                }
                set
                {
                    if (Decimal.Equals(_PercentagemDesconto, value) == false)
                    {
                        _PercentagemDesconto = value;
                        onPropertyChanged(PropertyNames.PercentagemDesconto);
                    }
                }
            }
            public Int32 QuantidadeDesconto
            {
                get
                {
                    return _QuantidadeDesconto;
                }
                set
                {
                    if (_QuantidadeDesconto != value)
                    {
                        _QuantidadeDesconto = value;
                        onPropertyChanged(PropertyNames.QuantidadeDesconto);
                    }
                }
            }
            public Boolean IsDescontoFixado
            {
                get
                {
                    return _IsDescontoFixado;
                }
                set
                {
                    if (_IsDescontoFixado != value)
                    {
                        _IsDescontoFixado = value;
                        onPropertyChanged(PropertyNames.IsDescontoFixado);
                    }
                }
            }

            /// <summary>
            /// The sender must be the owning Item, since it is cast with as and dereferenced. Only
            /// "Id" and "Repositorio" are handled.
            /// </summary>
            public void ItemDeConfirmacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        // Keeps the link to the owning item in step when that item's Id changes.
                        IdItemDeConfirmacaoDeEntrega = (sender as Item).Id;
                        break;
                    case "Repositorio":
                        repositorio = repositorio ?? (sender as Item).Repositorio;
                        break;
                }
            }
        }
        /// <summary>
        /// Share of an item assigned to a contract, found by IdContrato through
        /// Item.ApropriacaoDoContrato. It follows the owning item's Id and repository.
        /// </summary>
        public class ApropriacaoPorContrato : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _IdItemDeConfirmacaoDeEntrega;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int32 _IdContrato;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal _Quantidade;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Decimal _Percentagem;

            public Int32 IdItemDeConfirmacaoDeEntrega
            {
                get
                {
                    return _IdItemDeConfirmacaoDeEntrega;
                }
                set
                {
                    if (_IdItemDeConfirmacaoDeEntrega != value)
                    {
                        _IdItemDeConfirmacaoDeEntrega = value;
                        onPropertyChanged(PropertyNames.IdItemDeConfirmacaoDeEntrega);
                    }
                }
            }
            public Int32 IdContrato
            {
                get
                {
                    return _IdContrato;
                }
                set
                {
                    if (_IdContrato != value)
                    {
                        _IdContrato = value;
                        onPropertyChanged(PropertyNames.IdContrato);
                    }
                }
            }
            public Decimal Quantidade
            {
                get
                {
                    return _Quantidade;
                }
                set
                {
                    if (Decimal.Equals(_Quantidade, value) == false)
                    {
                        _Quantidade = value;
                        onPropertyChanged(PropertyNames.Quantidade);
                    }
                }
            }
            public Decimal Percentagem
            {
                get
                {
                    return _Percentagem;
                }
                set
                {
                    if (Decimal.Equals(_Percentagem, value) == false)
                    {
                        _Percentagem = value;
                        onPropertyChanged(PropertyNames.Percentagem);
                    }
                }
            }

            /// <summary>
            /// Same handling as ItemDeClassificacao: copy the item's new Id, and take the item's
            /// repository only when none is set.
            /// </summary>
            public void ItemDeConfirmacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdItemDeConfirmacaoDeEntrega = (sender as Item).Id;
                        break;
                    case "Repositorio":
                        repositorio = repositorio ?? (sender as Item).Repositorio;
                        break;
                }
            }
        }
    }
}
