/*
 * Holds a service receipt's header data and its line items as bindable objects that notify
 * listeners whenever a property actually changes. Every setter compares the new value with the
 * stored one and returns early when they are equal, so notifications fire only on real changes.
 * Totals are derived rather than set from outside. Assigning Itens hooks the list's ListChanged
 * event and recomputes ValorTotal from the item values. The constructor subscribes to the object's
 * own PropertyChanged, so each change of ValorTotal or ValorDoDesconto recomputes
 * ValorTotalLiquido. The nested Item type raises its own notifications, which the binding list
 * relays as list changes, so editing an item also flows up into the totals.
 */
using System;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Diagnostics;
using Infra.TypeExtension;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Header of the receipt. Change notifications go through onPropertyChanged and
    /// getPropertyName, inherited from DTOBase, and each is given a lambda that names the property
    /// concerned.
    /// </summary>
    public class ReciboDeServicosDTO : DTOBase
    {
        /// <summary>
        /// Backing fields marked DebuggerBrowsable Never are hidden in debugger windows, so only
        /// the public properties show when an instance is inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] int id;
        public int Id
        {
            get { return id; }
            set
            {
                if (id == value) return;
                id = value;
                onPropertyChanged(e => Id);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] byte[] timeStamp;
        public byte[] TimeStamp
        {
            get { return timeStamp; }
            set
            {
                // object.Equals on arrays compares references, so assigning a new array with
                // identical bytes still counts as a change and raises a notification.
                if (object.Equals(timeStamp, value)) return;
                timeStamp = value;
                onPropertyChanged(e => TimeStamp);
            }
        }

        /// <summary>
        /// Backing list for Itens and the only source of ValorTotal, which is summed from the Valor
        /// of its items.
        /// </summary>
        BindingList<Item> itens;
        DateTime dataDeEmissao;
        public DateTime DataDeEmissao
        {
            get { return dataDeEmissao; }
            set
            {
                // DateTime equality compares ticks only and ignores Kind, so a value with the same
                // clock time but a different Kind returns here without being relabelled.
                if (DateTime.Equals(dataDeEmissao, value)) return;
                // SpecifyKind relabels without converting: 10:00 Local is stored as 10:00 Utc, not
                // shifted by the local offset.
                dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                onPropertyChanged(e => DataDeEmissao);
            }
        }

        DateTime dataDeVencimento;
        public DateTime DataDeVencimento
        {
            get { return dataDeVencimento; }
            set
            {
                if (DateTime.Equals(dataDeVencimento, value)) return;
                // Same rule as DataDeEmissao: the clock value is kept and only its Kind is set to
                // Utc.
                dataDeVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                onPropertyChanged(e => DataDeVencimento);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] int idEmpresa;
        public int IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                if (idEmpresa == value) return;
                idEmpresa = value;
                onPropertyChanged(e => IdEmpresa);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string nomeDaEmpresa;
        public string NomeDaEmpresa
        {
            get { return nomeDaEmpresa; }
            set
            {
                // Ordinal comparison is case-sensitive and treats null and empty as different, so
                // changing null to "" or "abc" to "ABC" raises a notification; the other string
                // setters follow the same rule.
                if (string.Equals(nomeDaEmpresa, value, StringComparison.Ordinal)) return;
                nomeDaEmpresa = value;
                onPropertyChanged(e => NomeDaEmpresa);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] int idCliente;
        public int IdCliente
        {
            get { return idCliente; }
            set
            {
                if (idCliente == value) return;
                idCliente = value;
                onPropertyChanged(e => IdCliente);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string nomeDoCliente;
        public string NomeDoCliente
        {
            get { return nomeDoCliente; }
            set
            {
                if (string.Equals(nomeDoCliente, value, StringComparison.Ordinal)) return;
                nomeDoCliente = value;
                onPropertyChanged(e => NomeDoCliente);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string cpfDoCliente;
        public string CpfDoCliente
        {
            get { return cpfDoCliente; }
            set
            {
                if (string.Equals(cpfDoCliente, value, StringComparison.Ordinal)) return;
                cpfDoCliente = value;
                onPropertyChanged(e => CpfDoCliente);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string cnpjDoCliente;
        public string CnpjDoCliente
        {
            get { return cnpjDoCliente; }
            set
            {
                if (string.Equals(cnpjDoCliente, value, StringComparison.Ordinal)) return;
                cnpjDoCliente = value;
                onPropertyChanged(e => CnpjDoCliente);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string inscricaoEstadualDoCliente;
        public string InscricaoEstadualDoCliente
        {
            get { return inscricaoEstadualDoCliente; }
            set
            {
                if (string.Equals(inscricaoEstadualDoCliente, value, StringComparison.Ordinal)) return;
                inscricaoEstadualDoCliente = value;
                onPropertyChanged(e => InscricaoEstadualDoCliente);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string enderecoDoClienteLogradouro;
        public string EnderecoDoClienteLogradouro
        {
            get { return enderecoDoClienteLogradouro; }
            set
            {
                if (string.Equals(enderecoDoClienteLogradouro, value, StringComparison.Ordinal)) return;
                enderecoDoClienteLogradouro = value;
                onPropertyChanged(e => EnderecoDoClienteLogradouro);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string enderecoDoClienteNumero;
        public string EnderecoDoClienteNumero
        {
            get { return enderecoDoClienteNumero; }
            set
            {
                if (string.Equals(enderecoDoClienteNumero, value, StringComparison.Ordinal)) return;
                enderecoDoClienteNumero = value;
                onPropertyChanged(e => EnderecoDoClienteNumero);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string enderecoDoClienteComplemento;
        public string EnderecoDoClienteComplemento
        {
            get { return enderecoDoClienteComplemento; }
            set
            {
                if (string.Equals(enderecoDoClienteComplemento, value, StringComparison.Ordinal)) return;
                enderecoDoClienteComplemento = value;
                onPropertyChanged(e => EnderecoDoClienteComplemento);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string enderecoDoClienteCep;
        public string EnderecoDoClienteCep
        {
            get { return enderecoDoClienteCep; }
            set
            {
                if (string.Equals(enderecoDoClienteCep, value, StringComparison.Ordinal)) return;
                enderecoDoClienteCep = value;
                // The formatted view is derived from this field, so its notification is raised as
                // well, before the raw one, letting bindings on either property refresh.
                onPropertyChanged(e => EnderecoDoClienteCepFormatado);
                onPropertyChanged(e => EnderecoDoClienteCep);
            }
        }

        /// <summary>
        /// Read-only view of the CEP with no backing field; it is recomputed on every read, which
        /// is why the CEP setter announces it.
        /// </summary>
        public string EnderecoDoClienteCepFormatado
        {
            get
            {
                // A null or empty CEP yields an empty string without reaching the mask; otherwise
                // the value goes through the Formatted extension with the #####-### mask.
                if (string.IsNullOrEmpty(EnderecoDoClienteCep)) return string.Empty;
                else return EnderecoDoClienteCep.Formatted("#####-###");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string enderecoDoClienteBairro;
        public string EnderecoDoClienteBairro
        {
            get { return enderecoDoClienteBairro; }
            set
            {
                if (string.Equals(enderecoDoClienteBairro, value, StringComparison.Ordinal)) return;
                enderecoDoClienteBairro = value;
                onPropertyChanged(e => EnderecoDoClienteBairro);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string enderecoDoClienteNomeDoMunicipio;
        public string EnderecoDoClienteNomeDoMunicipio
        {
            get { return enderecoDoClienteNomeDoMunicipio; }
            set
            {
                if (string.Equals(enderecoDoClienteNomeDoMunicipio, value, StringComparison.Ordinal)) return;
                enderecoDoClienteNomeDoMunicipio = value;
                onPropertyChanged(e => EnderecoDoClienteNomeDoMunicipio);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string enderecoDoClienteSiglaDoEstado;
        public string EnderecoDoClienteSiglaDoEstado
        {
            get { return enderecoDoClienteSiglaDoEstado; }
            set
            {
                if (string.Equals(enderecoDoClienteSiglaDoEstado, value, StringComparison.Ordinal)) return;
                enderecoDoClienteSiglaDoEstado = value;
                onPropertyChanged(e => EnderecoDoClienteSiglaDoEstado);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] decimal valorTotal;
        public decimal ValorTotal
        {
            get { return valorTotal; }
            // Private setter: only calculaValorTotal writes this, and its change notification is
            // what makes the constructor's handler recompute the net total.
            private set
            {
                if (decimal.Equals(valorTotal, value)) return;
                valorTotal = value;
                onPropertyChanged(e => ValorTotal);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] decimal valorDoDesconto;
        /// <summary>
        /// Public input to the net calculation; a change here raises a notification that the
        /// constructor's handler turns into a new ValorTotalLiquido.
        /// </summary>
        public decimal ValorDoDesconto
        {
            get { return valorDoDesconto; }
            set
            {
                if (decimal.Equals(valorDoDesconto, value)) return;
                valorDoDesconto = value;
                onPropertyChanged(e => ValorDoDesconto);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] decimal valorTotalLiquido;
        public decimal ValorTotalLiquido
        {
            get { return valorTotalLiquido; }
            // Written only by calculaValorTotalLiquido. There is no lower bound, so a discount
            // larger than the total leaves a negative value, e.g. 150.5 - 200 = -49.5.
            private set
            {
                if (decimal.Equals(valorTotalLiquido, value)) return;
                valorTotalLiquido = value;
                onPropertyChanged(e => ValorTotalLiquido);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] int? idFatura;
        public int? IdFatura
        {
            get { return idFatura; }
            set
            {
                // Nullable.Equals treats two nulls as equal and null versus any value as
                // different, so clearing the id raises one notification and clearing it again
                // raises none.
                if (Nullable.Equals(idFatura, value)) return;
                idFatura = value;
                onPropertyChanged(e => IdFatura);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] DateTime? dataDaFatura;
        public DateTime? DataDaFatura
        {
            get { return dataDaFatura; }
            set
            {
                // Unlike the other two dates, this value is stored with whatever Kind it arrives
                // with.
                if (Nullable.Equals(dataDaFatura, value)) return;
                dataDaFatura = value;
                onPropertyChanged(e => DataDaFatura);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] string observacoes;
        public string Observacoes
        {
            get { return observacoes; }
            set
            {
                if (string.Equals(observacoes, value, StringComparison.Ordinal)) return;
                observacoes = value;
                onPropertyChanged(e => Observacoes);
            }
        }

        public ReciboDeServicosDTO()
        {
            // The object listens to its own notifications, so a change of either ValorTotal or
            // ValorDoDesconto recomputes the net total. Because setters return early on equal
            // values, a recomputation that gives the same net total raises nothing further.
            PropertyChanged += (e, a) =>
            {
                if (a.PropertyName == getPropertyName(() => ValorTotal)) calculaValorTotalLiquido();
                if (a.PropertyName == getPropertyName(() => ValorDoDesconto)) calculaValorTotalLiquido();
            };
        }

        public BindingList<Item> Itens
        {
            get { return itens; }
            set
            {
                // BindingList uses reference equality here, so reassigning the same instance
                // returns early and does not attach the ListChanged handler a second time.
                if (object.Equals(itens, value)) return;
                itens = value;
                onPropertyChanged(e => Itens);
                // A null list attaches nothing, and the calculaValorTotal call below then yields
                // zero.
                if (itens != null) itens.ListChanged += itens_ListChanged;
                // Recomputed on every new assignment, so a list that arrives already filled is
                // totalled at once rather than waiting for its first ListChanged.
                calculaValorTotal();
            }
        }

        /// <summary>
        /// A null list gives 0, and an empty list also sums to 0. Example: items of 100 and 50.5
        /// give 150.5.
        /// </summary>
        void calculaValorTotal()
        {
            ValorTotal = itens == null ? 0.0M : itens.Select(i => i.Valor).Sum();
        }

        /// <summary>
        /// Reached through the PropertyChanged handler. With ValorTotal 150.5 and ValorDoDesconto
        /// 20, it stores 130.5.
        /// </summary>
        void calculaValorTotalLiquido()
        {
            ValorTotalLiquido = ValorTotal - ValorDoDesconto;
        }

        /// <summary>
        /// Every list change recomputes the whole sum rather than adjusting it incrementally. This
        /// covers add, remove, reset and an item's own property change relayed by the BindingList,
        /// even when the changed property is not Valor.
        /// </summary>
        void itens_ListChanged(object sender, ListChangedEventArgs e)
        {
            calculaValorTotal();
        }

        /// <summary>
        /// Line item of the receipt. It implements INotifyPropertyChanged itself, which lets a
        /// BindingList&lt;Item&gt; relay its property changes as ItemChanged list events.
        /// </summary>
        public class Item : INotifyPropertyChanged
        {
            /// <summary>
            /// The field: target applies NonSerialized to the event's backing delegate, so
            /// subscribers are not serialized along with the item.
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)] int id;
            public int Id
            {
                get { return id; }
                set
                {
                    if (id == value) return;
                    id = value;
                    onPropertyChanged(e => Id);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)] byte[] timeStamp;
            public byte[] TimeStamp
            {
                get { return timeStamp; }
                set
                {
                    if (object.Equals(timeStamp, value)) return;
                    timeStamp = value;
                    onPropertyChanged(e => TimeStamp);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)] int idRecibo;
            public int IdRecibo
            {
                get { return idRecibo; }
                set
                {
                    if (idRecibo == value) return;
                    idRecibo = value;
                    onPropertyChanged(e => IdRecibo);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)] int idContaCredito;
            public int IdContaCredito
            {
                get { return idContaCredito; }
                set
                {
                    if (idContaCredito == value) return;
                    idContaCredito = value;
                    onPropertyChanged(e => IdContaCredito);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)] int idUnidadeDeNegocio;
            public int IdUnidadeDeNegocio
            {
                get { return idUnidadeDeNegocio; }
                set
                {
                    if (idUnidadeDeNegocio == value) return;
                    idUnidadeDeNegocio = value;
                    onPropertyChanged(e => IdUnidadeDeNegocio);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)] string nomeDaContaDeCredito;
            public string NomeDaContaDeCredito
            {
                get { return nomeDaContaDeCredito; }
                set
                {
                    if (string.Equals(nomeDaContaDeCredito, value, StringComparison.Ordinal)) return;
                    nomeDaContaDeCredito = value;
                    onPropertyChanged(e => NomeDaContaDeCredito);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)] string nomeDaUnidadeDeNegocio;
            public string NomeDaUnidadeDeNegocio
            {
                get { return nomeDaUnidadeDeNegocio; }
                set
                {
                    if (string.Equals(nomeDaUnidadeDeNegocio, value, StringComparison.Ordinal)) return;
                    nomeDaUnidadeDeNegocio = value;
                    onPropertyChanged(e => NomeDaUnidadeDeNegocio);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)] string descricao;
            public string Descricao
            {
                get { return descricao; }
                set
                {
                    if (string.Equals(descricao, value, StringComparison.Ordinal)) return;
                    descricao = value;
                    onPropertyChanged(e => Descricao);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)] decimal valor;
            public decimal Valor
            {
                get { return valor; }
                // While the item sits in a receipt's Itens list, each change here reaches that
                // receipt as a list change and recomputes its ValorTotal.
                set
                {
                    if (decimal.Equals(valor, value)) return;
                    valor = value;
                    onPropertyChanged(e => Valor);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)] int? idContrato;
            public int? IdContrato
            {
                get { return idContrato; }
                set
                {
                    if (Nullable.Equals(idContrato, value)) return;
                    idContrato = value;
                    onPropertyChanged(e => IdContrato);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)] FaturavelDTO faturavelDTO;
            /// <summary>
            /// IgnoreDataMember keeps this reference out of data-contract serialization, so it does
            /// not travel with the item.
            /// </summary>
            [IgnoreDataMember]
            public FaturavelDTO FaturavelDTO
            {
                get { return faturavelDTO; }
                set
                {
                    if (object.Equals(faturavelDTO, value)) return;
                    faturavelDTO = value;
                    onPropertyChanged(e => FaturavelDTO);
                }
            }

            public Item Clone()
            {
                // The fresh item has no subscribers yet, so the notifications raised while CopyTo
                // fills it reach no one.
                var novoItem = new Item();
                CopyTo(novoItem);
                return novoItem;
            }

            /// <summary>
            /// Assigns through the target's setters, so the target raises a notification for each
            /// value that differs from what it held. TimeStamp is assigned by reference, so both
            /// items then share the same array.
            /// </summary>
            public void CopyTo(Item target)
            {
                target.Id = this.Id;
                target.Descricao = this.Descricao;
                target.IdContaCredito = this.IdContaCredito;
                target.IdRecibo = this.IdRecibo;
                target.IdUnidadeDeNegocio = this.IdUnidadeDeNegocio;
                target.NomeDaContaDeCredito = this.NomeDaContaDeCredito;
                target.NomeDaUnidadeDeNegocio = this.NomeDaUnidadeDeNegocio;
                target.TimeStamp = this.TimeStamp;
                target.Valor = this.Valor;
            }

            /// <summary>
            /// Collects every failed check as one line, then throws a single Exception carrying all
            /// of the messages, so callers see every problem at once. Example: a description of
            /// only spaces and Valor 0 produce two lines, while a fully valid item returns
            /// normally.
            /// </summary>
            public void Valida()
            {
                StringBuilder erros = new StringBuilder();
                if (Descricao == null || Descricao.Trim().Length == 0)
                    erros.AppendLine("Descrição não informada!");
                // Zero counts as not informed for both ids, so these checks rely on real ids being
                // nonzero.
                if (IdContaCredito == 0)
                    erros.AppendLine("Conta a creditar não informada!");
                if (IdUnidadeDeNegocio == 0)
                    erros.AppendLine("Unidade de negócio não informada!");
                // Zero and negative amounts are both rejected.
                if (Valor <= 0.0M)
                    erros.AppendLine("Valor incorreto!");

                if (erros.Length > 0) throw new Exception(erros.ToString());
            }

            protected void onPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                // The event is read into a local first, so a subscriber removed between the null
                // check and the call cannot leave a null delegate being invoked.
                var handler = PropertyChanged;
                if (handler != null) handler(this, eventArgs);
            }

            /// <summary>
            /// Takes the property as a lambda such as e =&gt; Valor, reads the member name from its
            /// body and raises the event with that name.
            /// </summary>
            void onPropertyChanged<T>(Expression<Func<Item, T>> propriedade)
            {
                var membro = propriedade.Body as MemberExpression;
                // A body that is not a plain member access, such as a method call, raises nothing
                // rather than throwing.
                if (membro == null) return;
                onPropertyChanged(new PropertyChangedEventArgs(membro.Member.Name));
            }
        }
    }
}
