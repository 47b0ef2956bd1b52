using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel;
using Constants.Enums;
using Infra;

namespace Domain.Servicos
{
    using Constants;

    /// <summary>
    /// Aggregate root for a service contract. Its items are kept in Itens and each item holds its
    /// own installments. Every property setter below returns early when the value is unchanged, so
    /// the call after the assignment only runs on a real change.
    /// </summary>
    public class ContratoDeServicosBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataContratacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idRepresentante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataInicio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataTermino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoProjeto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string situacaoDoProjeto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoIndiceDeReajuste;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dataDoUltimoReajuste;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string formaDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string observacao;
        #region Propriedades
        /// <summary> Campo: Data da Contratação. Tipo: DateTime. Nome Físico: DataContratacao.</summary>
        public DateTime DataContratacao
        {
            set
            {
                // DateTime.Equals compares ticks only, so two dates that differ only in Kind count
                // as equal and leave the field unchanged.
                if (DateTime.Equals(dataContratacao, value))
                    return;

                dataContratacao = value;
                OnPropertyChanged(JsonLabels.DataContratacao);
            }

            get { return this.dataContratacao; }
        }
        /// <summary> Campo: Id da Empresa. Tipo: Int32. Nome Físico: IdEmpresa.</summary>
        public int IdEmpresa
        {
            set
            {
                if (idEmpresa == value)
                    return;

                idEmpresa = value;
                OnPropertyChanged(JsonLabels.IdEmpresa);
            }

            get { return this.idEmpresa; }
        }
        /// <summary> Campo: Id da Unidade de Negócio. Tipo: Int32. Nome Físico: IdUnidadeDeNegocio.</summary>
        public int IdUnidadeDeNegocio
        {
            set
            {
                if (idUnidadeDeNegocio == value)
                    return;

                idUnidadeDeNegocio = value;
                OnPropertyChanged(JsonLabels.IdUnidadeDeNegocio);
            }

            get { return this.idUnidadeDeNegocio; }
        }
        /// <summary> Campo: Id do Cliente. Tipo: Int32. Nome Físico: IdCliente.</summary>
        public int IdCliente
        {
            set
            {
                if (idCliente == value)
                    return;

                idCliente = value;
                OnPropertyChanged(JsonLabels.IdCliente);
            }

            get { return this.idCliente; }
        }
        /// <summary> Campo: Id do Representante. Tipo: Nullable(Int32). Nome Físico: IdRepresentante.</summary>
        public int? IdRepresentante
        {
            set
            {
                // Nullable.Equals treats null and null as equal, so clearing an already empty
                // representative does not trigger the call below.
                if (Nullable.Equals(idRepresentante, value))
                    return;

                idRepresentante = value;
                OnPropertyChanged(JsonLabels.IdRepresentante);
            }

            get { return this.idRepresentante; }
        }
        /// <summary> Campo: Número do Contrato. Tipo: String. Nome Físico: NumeroContrato.</summary>
        public string NumeroContrato
        {
            set
            {
                // String.Equals is ordinal and case-sensitive. A change in letter case counts as a
                // change, and null against null does not.
                if (String.Equals(numeroContrato, value))
                    return;

                numeroContrato = value;
                OnPropertyChanged(JsonLabels.NumeroContrato);
            }

            get { return this.numeroContrato; }
        }
        /// <summary> Campo: Data de Início. Tipo: DateTime. Nome Físico: DataInicio.</summary>
        public DateTime DataInicio
        {
            set
            {
                if (DateTime.Equals(dataInicio, value))
                    return;

                dataInicio = value;
                OnPropertyChanged(JsonLabels.DataInicio);
            }

            get { return this.dataInicio; }
        }
        /// <summary> Campo: Data de Término. Tipo: DateTime. Nome Físico: DataTermino.</summary>
        public DateTime DataTermino
        {
            set
            {
                if (DateTime.Equals(dataTermino, value))
                    return;

                dataTermino = value;
                OnPropertyChanged(JsonLabels.DataTermino);
            }

            get { return this.dataTermino; }
        }
        /// <summary> Campo: Ativo. Tipo: Boolean. Nome Físico: Ativo.</summary>
        public bool Ativo
        {
            set
            {
                if (ativo == value)
                    return;

                ativo = value;
                OnPropertyChanged(JsonLabels.Ativo);
            }

            get { return this.ativo; }
        }
        /// <summary> Campo: Nome do Projeto (para Consolidado). Tipo: String. Nome Físico: NomeDoProjeto.</summary>
        public string NomeDoProjeto
        {
            set
            {
                if (String.Equals(nomeDoProjeto, value))
                    return;

                nomeDoProjeto = value;
                OnPropertyChanged(JsonLabels.NomeDoProjeto);
            }

            get { return this.nomeDoProjeto; }
        }
        /// <summary> Campo: Situação do Projeto (para o Painel de Projetos). Tipo: String. Nome Físico: SituacaoDoProjeto.</summary>
        public string SituacaoDoProjeto
        {
            set
            {
                if (String.Equals(situacaoDoProjeto, value))
                    return;

                situacaoDoProjeto = value;
                OnPropertyChanged(JsonLabels.SituacaoDoProjeto);
            }

            get { return this.situacaoDoProjeto; }
        }
        /// <summary> Campo: Nome do Índice de Reajuste. Tipo: String. Nome Físico: NomeDoIndiceDeReajuste.</summary>
        public string NomeDoIndiceDeReajuste
        {
            set
            {
                if (String.Equals(nomeDoIndiceDeReajuste, value))
                    return;

                nomeDoIndiceDeReajuste = value;
                OnPropertyChanged(JsonLabels.NomeDoIndiceDeReajuste);
            }

            get { return this.nomeDoIndiceDeReajuste; }
        }
        /// <summary> Campo: Data do Último Reajuste. Tipo: Nullable(DateTime). Nome Físico: DataDoUltimoReajuste.</summary>
        public DateTime? DataDoUltimoReajuste
        {
            set
            {
                // Setting null when the last adjustment date is already null makes no change.
                if (Nullable.Equals(dataDoUltimoReajuste, value))
                    return;

                dataDoUltimoReajuste = value;
                OnPropertyChanged(JsonLabels.DataDoUltimoReajuste);
            }

            get { return this.dataDoUltimoReajuste; }
        }
        /// <summary> Campo: Forma de Cobrança. Tipo: String. Nome Físico: FormaDeCobranca.</summary>
        /// <value>
        /// Utilize null quando mais de um item de serviço forem cadastrados, pois se torna impossivel determinar
        /// o valor fixo da cobrança
        /// </value>
        public string FormaDeCobranca
        {
            set
            {
                // Setting null when the value is already null takes the early return.
                if (String.Equals(formaDeCobranca, value))
                    return;

                formaDeCobranca = value;
                OnPropertyChanged(JsonLabels.FormaDeCobranca);
            }

            get { return this.formaDeCobranca; }
        }
        /// <summary> Campo: Observação. Tipo: String. Nome Físico: Observacao.</summary>
        public string Observacao
        {
            set
            {
                if (String.Equals(observacao, value))
                    return;

                observacao = value;
                OnPropertyChanged(JsonLabels.Observacao);
            }

            get { return this.observacao; }
        }

        /// <summary>
        /// Calcula o valor do contrato baseado nos valores dos itens contidos no mesmo
        /// </summary>
        /// <value>
        /// Retorna null caso exista itens com formas de remuneração diferentes, ou ao existir
        /// mais de um item quando o tipo de remuneração for por fórmula de unidade, ou contrato fechado 
        /// </value>
        public decimal? Valor
        {
            get
            {
                if (Itens == null) return null;

                // Counts the distinct remuneration forms across the items. With items "A", "B" and
                // "A" this gives 2, and the value becomes null.
                var formasDeRemuneracaoUtilizadas = this.Itens.Select(i => i.FormaDeRemuneracao).Distinct().Count();
                if (formasDeRemuneracaoUtilizadas > 1)
                    return null;

                // This check runs only after all items are known to share one remuneration form,
                // so testing the first item covers them all. With a fixed-value form and more than
                // one item, the items cannot be summed into one contract value.
                if (Itens.Count > 1 && global::Constants.Constants.FormasDeRemuneracaoDeServicos.FormasComValorFixo.Contains(Itens.First().FormaDeRemuneracao))
                    return null;

                // With an empty Itens, neither check above returns null and Sum yields 0, so an
                // empty contract is worth 0, not null. For example, two items of one non-fixed
                // form worth 100 and 250 give 350.
                return Itens.Sum(i => i.ValorTotal);
            }
        }

        /// <summary>
        /// Retorna a forma de remuneração utilizada pelo contrato. No caso de mais de um item as
        /// formas de remuneração são separadas por vírgula
        /// </summary>
        public string FormaDeRemuneracao 
        {
            get
            {
                if (Itens == null) return null;

                // Distinct keeps the order in which each form first appears. Items "A", "B" and
                // "A" produce the list [A, B], which is passed on with "," as the separator.
                var formasDeRemuneracao = this.Itens.Select(i => i.FormaDeRemuneracao).Distinct().ToList();
                return Infra.TypeExtension.MyString.FromList(formasDeRemuneracao, ",");
            }
        }
        #endregion

        /// <summary>
        /// Verifica se o contrato possui parcelas faturadas
        /// </summary>
        public bool IsContemParcelasFaturadas()
        {
            if (Itens == null) return false;

            // Stops at the first item that reports an invoiced installment, so the remaining items
            // are not inspected.
            foreach (var item in Itens)
            {
                if (item.IsContemParcelasFaturadas())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Linka contrato ao item de serviço passado como parametro e adiciona o mesmo à coleção <see cref="Itens"/>
        /// </summary>
        /// <param name="item">Item que deve ser adicionado ao contrato</param>
        public void AdicionaItem(Item item)
        {
            // The item is added, given this contract's repositorio, and then subscribed to
            // PropertyChanged. Later changes to Id or Repositorio on the contract reach the item
            // through ContratoChanged.
            this.Itens.Add(item);
            item.Repositorio = this.repositorio;
            item.IdContrato = this.Id;

            // Subscreve o item ao evento de 'OnPropertyChanged' do contrato para que possa ser notificado do Id do contrato
            // e do repositório no momento da inserção
            this.PropertyChanged += new PropertyChangedEventHandler(item.ContratoChanged);
        }

        /// <summary>
        /// Linka contrato ao conjunto de itens de serviços e adiciona à coleção <see cref="Itens"/>
        /// </summary>
        /// <param name="itensaAdicionar">Itens que devem ser adicionados ao contrato</param>
        public void AdicionaItens(IEnumerable<Item> itensaAdicionar)
        {
            // Each item goes through AdicionaItem, so every one gets the repository and the event
            // subscription. Adding the same item twice puts it in Itens twice and subscribes its
            // handler twice.
            foreach (var item in itensaAdicionar)
            {
                this.AdicionaItem(item);
            }
        }

        /// <summary>
        /// Remove desassocia item do contrato e o remove da coleção <see cref="Itens"/>
        /// </summary>
        /// <param name="item">Item que deve ser removido da coleção</param>
        public void RemoveItem(Item item)
        {
            // Desassocia evento de OnPropertyChanged do contrato do item que está sendo removido
            this.PropertyChanged -= new PropertyChangedEventHandler(item.ContratoChanged);

            // List.Remove takes out only the first occurrence. An item added twice stays in Itens
            // once, and one of its two subscriptions remains.
            this.Itens.Remove(item);
        }

        /// <summary>
        /// Remove todos os itens da coleção <see cref="Itens"/> 
        /// </summary>
        public void RemoveItens()
        {
            // A copy is required because RemoveItem changes Itens. Enumerating Itens directly
            // while removing would throw InvalidOperationException.
            var coleção = this.Itens.ToList();

            foreach (var item in coleção)
            {
                this.RemoveItem(item);
            }
        }

        /// <summary>
        /// Read-only and created with the object, so callers cannot swap the collection. Changes
        /// must go through AdicionaItem and RemoveItem to keep the event subscriptions in step with
        /// the list.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();

        /// <summary>
        /// Classe que reproduz os itens associados a um Contrato de Serviço 
        /// </summary>
        public class Item : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idContrato;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idServico;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string descricaoParaNF;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string formaDeRemuneracao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorTotal;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int diaDeVencimento;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime? vencimentoPrimeiraFatura;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal comissao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idSacado;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idContaDeReceita;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<Parcela> parcelas;

            #region Propriedades
            /// <summary> Campo: Id do Contrato. Tipo: Int32. Nome Físico: IdContrato.</summary>
            public int IdContrato
            {
                set
                {
                    if (idContrato == value)
                        return;

                    idContrato = value;
                    OnPropertyChanged(JsonLabels.IdContrato);
                }

                get { return this.idContrato; }
            }
            /// <summary> Campo: Id do Serviço. Tipo: Int32. Nome Físico: IdServico.</summary>
            public int IdServico
            {
                set
                {
                    if (idServico == value)
                        return;

                    idServico = value;
                    OnPropertyChanged(JsonLabels.IdServico);
                }

                get { return this.idServico; }
            }
            /// <summary> Campo: Descrição para NFS-e. Tipo: String. Nome Físico: DescricaoParaNF.</summary>
            public string DescricaoParaNF
            {
                set
                {
                    if (String.Equals(descricaoParaNF, value))
                        return;

                    descricaoParaNF = value;
                    OnPropertyChanged(JsonLabels.DescricaoParaNF);
                }

                get { return this.descricaoParaNF; }
            }
            /// <summary> Campo: Forma de Remuneração. Tipo: String. Nome Físico: FormaDeRemuneracao.</summary>
            public string FormaDeRemuneracao
            {
                set
                {
                    if (String.Equals(formaDeRemuneracao, value))
                        return;

                    formaDeRemuneracao = value;
                    OnPropertyChanged(JsonLabels.FormaDeRemuneracao);
                }

                get { return this.formaDeRemuneracao; }
            }
            /// <summary> Campo: Valor Total. Tipo: Decimal. Nome Físico: ValorTotal.</summary>
            public decimal ValorTotal
            {
                set
                {
                    // decimal.Equals compares numeric value, so 1.0m and 1.00m are equal and do
                    // not trigger the call below.
                    if (decimal.Equals(valorTotal, value))
                        return;

                    valorTotal = value;
                    OnPropertyChanged(JsonLabels.ValorTotal);
                }

                get { return this.valorTotal; }
            }
            /// <summary> Campo: Dia do Vencimento. Tipo: Int32. Nome Físico: DiaDeVencimento.</summary>
            public int DiaDeVencimento
            {
                set
                {
                    if (diaDeVencimento == value)
                        return;

                    diaDeVencimento = value;
                    OnPropertyChanged(JsonLabels.DiaDeVencimento);
                }

                get { return this.diaDeVencimento; }
            }
            /// <summary> Campo: Vencimento da Primeira Fatura. Tipo: Nullable(DateTime). Nome Físico: VencimentoPrimeiraFatura.</summary>
            public DateTime? VencimentoPrimeiraFatura
            {
                set
                {
                    // Null against null is equal here, so clearing an empty first due date does
                    // nothing.
                    if (Nullable.Equals(vencimentoPrimeiraFatura, value))
                        return;

                    vencimentoPrimeiraFatura = value;
                    OnPropertyChanged(JsonLabels.VencimentoPrimeiraFatura);
                }

                get { return this.vencimentoPrimeiraFatura; }
            }
            /// <summary> Campo: Comissão. Tipo: Decimal. Nome Físico: Comissao.</summary>
            public decimal Comissao
            {
                set
                {
                    if (decimal.Equals(comissao, value))
                        return;

                    comissao = value;
                    OnPropertyChanged(JsonLabels.Comissao);
                }

                get { return this.comissao; }
            }
            /// <summary> Campo: Id do Sacado. Tipo: Int32. Nome Físico: IdSacado.</summary>
            public int IdSacado
            {
                set
                {
                    if (idSacado == value)
                        return;

                    idSacado = value;
                    OnPropertyChanged(JsonLabels.IdSacado);
                }

                get { return this.idSacado; }
            }
            /// <summary> Campo: Id da Conta de Receita. Tipo: Int32. Nome Físico: IdContaDeReceita.</summary>
            public int IdContaDeReceita
            {
                set
                {
                    if (idContaDeReceita == value)
                        return;

                    idContaDeReceita = value;
                    OnPropertyChanged(JsonLabels.IdContaDeReceita);
                }

                get { return this.idContaDeReceita; }
            }
            /// <summary> Campo: Parcelas. Tipo: List(Parcela). Nome Físico: Parcelas.</summary>
            public List<Parcela> Parcelas
            {
                set
                {
                    if (object.Equals(parcelas, value))
                        return;

                    parcelas = value;
                    OnPropertyChanged(JsonLabels.Parcelas);
                }

                get { return this.parcelas; }
            }
            #endregion

            /// <summary>
            /// Verifica se o item possui parcelas faturadas
            /// </summary>
            public bool IsContemParcelasFaturadas()
            {
                // An item whose Parcelas was never set counts as having no invoiced installments.
                if (this.Parcelas == null) return false;

                // Matching is exact and case-sensitive. Only "Faturado" and "Compensado" count as
                // invoiced, and any other Situacao, including null, does not.
                var parcelasFaturadas = this.Parcelas.Where(p => p.Situacao == "Faturado" || p.Situacao == "Compensado");
                return parcelasFaturadas.Any();
            }

            /// <summary>
            /// Adiciona coleção de parcelas à coleção de parcelas <see cref="Parcelas"/>
            /// </summary>
            /// <param name="parcelas">Coleção de parcelas a serem adicionadas ao contrato</param>
            public void AdicionaParcelas(IEnumerable<Parcela> parcelas)
            {
                // Each installment is appended to the list currently held in Parcelas. Replacing
                // that list through the setter afterwards drops what was added here.
                foreach (var parcela in parcelas)
                {
                    this.AdicionaParcela(parcela);
                }
            }

            /// <summary>
            /// Adiciona uma parcela à coleção de parcelas <see cref="Parcelas"/>
            /// </summary>
            /// <param name="parcela">Parcela a ser adicionada ao contrato</param>
            public void AdicionaParcela(Parcela parcela)
            {
                if (this.Parcelas == null)
                    this.Parcelas = new List<Parcela>();
                this.Parcelas.Add(parcela);
            }

            /// <summary>
            /// Método de tratamento do evento de PropertyChanged do contrato, utilizado para atualizar o Id do contrato nos itens
            /// de serviço contidos no mesmo
            /// </summary>
            public void ContratoChanged(object sender, PropertyChangedEventArgs e)
            {
                // Only the "Id" and "Repositorio" property names are handled, and every other
                // change on the contract is ignored. These strings must match the names the
                // contract raises exactly.
                switch (e.PropertyName)
                {
                    case "Id":
                        // Setting IdContrato goes through its setter, so the item raises its own
                        // change only when the contract Id actually differs.
                        IdContrato = (sender as ContratoDeServicosBO).Id;
                        break;
                    case "Repositorio":
                        // The field is assigned directly rather than through a property, so no
                        // change is raised on the item here.
                        repositorio = (sender as ContratoDeServicosBO).Repositorio;
                        break;
                }
            }
        }

        /// <summary>
        /// Classe que reproduz as parcelas associadas a um item de serviço de um contrato de serviço 
        /// </summary>
        public class Parcela : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idItem;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime dataDeVencimento;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string situacao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroDaNotaFiscal;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valor;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idSacado;
            #region Propriedades
            /// <summary> Campo: Id do Item. Tipo: Int32. Nome Físico: IdItem.</summary>
            public int IdItem
            {
                set
                {
                    if (idItem == value)
                        return;

                    idItem = value;
                    OnPropertyChanged(JsonLabels.IdItem);
                }

                get { return this.idItem; }
            }
            /// <summary> Campo: Data de Vencimento. Tipo: DateTime. Nome Físico: DataDeVencimento.</summary>
            public DateTime DataDeVencimento
            {
                set
                {
                    if (DateTime.Equals(dataDeVencimento, value))
                        return;

                    dataDeVencimento = value;
                    OnPropertyChanged(JsonLabels.DataDeVencimento);
                }

                get { return this.dataDeVencimento; }
            }
            /// <summary> Campo: Situação. Tipo: String. Nome Físico: Situacao.</summary>
            public string Situacao
            {
                set
                {
                    // The exact string stored here is what IsContemParcelasFaturadas compares
                    // against, so the case and spelling of the value decide whether the
                    // installment counts as invoiced.
                    if (String.Equals(situacao, value))
                        return;

                    situacao = value;
                    OnPropertyChanged(JsonLabels.Situacao);
                }

                get { return this.situacao; }
            }
            /// <summary> Campo: Número da Nota Fiscal. Tipo: String. Nome Físico: NumeroDaNotaFiscal.</summary>
            public string NumeroDaNotaFiscal
            {
                set
                {
                    if (String.Equals(numeroDaNotaFiscal, value))
                        return;

                    numeroDaNotaFiscal = value;
                    OnPropertyChanged(JsonLabels.NumeroDaNotaFiscal);
                }

                get { return this.numeroDaNotaFiscal; }
            }
            /// <summary> Campo: Valor. Tipo: Decimal. Nome Físico: Valor.</summary>
            public decimal Valor
            {
                set
                {
                    // Values that are numerically equal, such as 10m and 10.00m, take the early
                    // return.
                    if (decimal.Equals(valor, value))
                        return;

                    valor = value;
                    OnPropertyChanged(JsonLabels.Valor);
                }

                get { return this.valor; }
            }
            /// <summary> Campo: Id do Sacado. Tipo: Int32. Nome Físico: IdSacado.</summary>
            public int IdSacado
            {
                set
                {
                    if (idSacado == value)
                        return;

                    idSacado = value;
                    OnPropertyChanged(JsonLabels.IdSacado);
                }

                get { return this.idSacado; }
            }
            #endregion
        }
    }
}
