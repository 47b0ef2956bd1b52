/*
 * Serializable data-transfer graph for a service contract, its items (ItemDTO) and each item's
 * installments (ParcelaDTO), exchanged under short data-member names. Parent links
 * (ItemDTO.Contrato, ParcelaDTO.Item) are ignored by serialization, so after a graph is
 * deserialized or assembled through AdicionaItens, VinculaItens must run to restore them and
 * recompute each item's installment total. Once linked, an installment's Valor setter pushes a
 * recalculation into its item, and the item's add, replace and delete methods recalculate as well.
 * Deleting a persisted entity (Id > 0) records it in ItensExcluidos or ParcelasExcluidas, while
 * unsaved ones are simply dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The Name letters here and on each DataMember are the wire names, so renaming a C# property
    /// keeps the contract but changing or reusing a letter breaks peers that share it. With
    /// EmitDefaultValue = false, members holding 0, false or null are not written.
    /// </summary>
    [DataContract( Name = "DC014", Namespace = "" )]
    [AddINotifyPropertyChangedInterface]
    public class ContratoDeServicosDTO
    {
        [DataMember( Name = "A", EmitDefaultValue = false )]
        public int Id { get; set; }

        [DataMember( Name = "B", EmitDefaultValue = false )]
        public byte[] TimeStamp { get; set; }

        DateTime dataContratacao;
        [DataMember( Name = "C", EmitDefaultValue = false )]
        public DateTime DataContratacao
        {
            get { return dataContratacao; }
            // SpecifyKind only relabels the value as Utc without converting it, so a local 14:30
            // stays 14:30. This date keeps its time of day.
            set { dataContratacao = DateTime.SpecifyKind( value, DateTimeKind.Utc ); }
        }

        [DataMember( Name = "D", EmitDefaultValue = false )]
        public int IdEmpresa { get; set; }

        [DataMember( Name = "E", EmitDefaultValue = false )]
        public int IdUnidadeDeNegocio { get; set; }

        [DataMember( Name = "F", EmitDefaultValue = false )]
        public int IdCliente { get; set; }

        [DataMember( Name = "G", EmitDefaultValue = false )]
        public int? IdRepresentante { get; set; }

        [DataMember( Name = "H", EmitDefaultValue = false )]
        public string NumeroContrato { get; set; }

        DateTime dataInicio;
        [DataMember( Name = "I", EmitDefaultValue = false )]
        public DateTime DataInicio
        {
            get { return dataInicio; }
            // Unlike DataContratacao and DataTermino, the start date is cut to midnight before
            // relabelling, so 14:30 on some day becomes 00:00 of that same day.
            set { dataInicio = DateTime.SpecifyKind( value.Date, DateTimeKind.Utc ); }
        }

        DateTime dataTermino;
        [DataMember( Name = "J", EmitDefaultValue = false )]
        public DateTime DataTermino
        {
            get { return dataTermino; }
            set { dataTermino = DateTime.SpecifyKind( value, DateTimeKind.Utc ); }
        }

        [DataMember( Name = "K", EmitDefaultValue = false )]
        public bool Ativo { get; set; }

        [DataMember( Name = "L", EmitDefaultValue = false )]
        public string NomeDoProjeto { get; set; }

        [DataMember( Name = "M", EmitDefaultValue = false )]
        public string SituacaoDoProjeto { get; set; }

        [DataMember( Name = "N", EmitDefaultValue = false )]
        public string NomeDoIndiceDeReajuste { get; set; }

        DateTime? dataDoUltimoReajuste;
        [DataMember( Name = "O", EmitDefaultValue = false )]
        public DateTime? DataDoUltimoReajuste
        {
            get { return dataDoUltimoReajuste; }
            // Null stays null; any other value is relabelled as Utc with its time kept.
            set { dataDoUltimoReajuste = value == null ? new DateTime?() : DateTime.SpecifyKind( value.Value, DateTimeKind.Utc ); }
        }

        [DataMember( Name = "P", EmitDefaultValue = false )]
        public string FormaDeCobranca { get; set; }

        [DataMember( Name = "Q", EmitDefaultValue = false )]
        public string Observacao { get; set; }

        [DataMember( Name = "R", EmitDefaultValue = false )]
        public string NomeDoCliente { get; set; }

        [DataMember( Name = "S", EmitDefaultValue = false )]
        public string NomeDaUnidadeDeNegocio { get; set; }

        [DataMember( Name = "T", EmitDefaultValue = false )]
        public string NomeDoRepresentante { get; set; }

        [DataMember( Name = "U", EmitDefaultValue = false )]
        public string NomeDaEmpresa { get; set; }

        [DataMember( Name = "V", EmitDefaultValue = false )]
        public decimal ValorFaturado { get; set; }

        [DataMember( Name = "W", EmitDefaultValue = false )]
        public decimal ValorRecebido { get; set; }

        [DataMember( Name = "X", EmitDefaultValue = false )]
        public BindingList<ItemDTO> Itens { get; set; } = new BindingList<ItemDTO>();

        [DataMember( Name = "Y", EmitDefaultValue = false )]
        public List<ItemDTO> ItensExcluidos { get; set; } = new List<ItemDTO>();

        [IgnoreDataMember]
        public bool Integracao { get; set; }

        public string Situacao { get { return Ativo ? "Ativo" : "Inativo"; } }
        /// <summary>
        /// With no contract number, Id is shown with group separators from the current culture,
        /// e.g. 12345 becomes "12,345" under en-US or "12.345" under pt-BR.
        /// </summary>
        public string CodigoOuNumeroDoContrato { get { return string.IsNullOrEmpty( NumeroContrato ) ? Id.ToString( "#,##0" ) : NumeroContrato; } }
        /// <summary>
        /// Yields a single total only when it is unambiguous. Items with mixed remuneration forms
        /// give null, and so do several items sharing a form other than "Orçamento". Examples: two
        /// "Orçamento" items of 100 and 50 give 150; two items of another form give null; one item
        /// of any form gives its ValorTotal; an empty list gives 0. A null form counts as a
        /// distinct value.
        /// </summary>
        public decimal? Valor 
        {
            get
            {
                if ( Itens == null )
                    return null;
                var quantidadeDeFormasDeRemuneracao = Itens.Select( i => i.FormaDeRemuneracao ).Distinct().Count();
                if ( quantidadeDeFormasDeRemuneracao > 1 )
                    return null;
                if ( Itens.Count > 1 && Itens.First().FormaDeRemuneracao != "Orçamento" )
                    return null;
                return Itens.Sum( i => i.ValorTotal );
            }
        }
        public string FormaDeRemuneracao
        {
            get
            {
                if ( Itens == null )
                    return null;
                // Distinct keeps first-seen order, so the forms appear in item order.
                var formas = Itens.Select( i => i.FormaDeRemuneracao ).Distinct().ToList();
                return formas.FromList( "," );
            }
        }

        /// <summary>
        /// Items are only appended; their Contrato and installment links are set later by
        /// VinculaItens.
        /// </summary>
        public void AdicionaItens( IEnumerable<ItemDTO> itens )
        {
            foreach ( var item in itens )
            {
                Itens.Add( item );
            }
        }

        public void AdicionaItem( ItemDTO item )
        {
            Itens.Add( item );
        }

        /// <summary>
        /// Only persisted items (Id &gt; 0) are recorded as excluded; an unsaved item just
        /// disappears from Itens.
        /// </summary>
        public void ExcluiItem( ItemDTO item )
        {
            if ( item.Id > 0 )
                ItensExcluidos.Add( item );
            Itens.Remove( item );
        }

        /// <summary>
        /// Rebuilds the parent links that serialization skips and refreshes each item's
        /// ValorTotalDasParcelas. Until this runs, changing an installment's Valor does not update
        /// its item's total, because ParcelaDTO.Item is still null. An item whose Parcelas is null
        /// makes this throw.
        /// </summary>
        public void VinculaItens()
        {
            foreach ( var item in Itens )
            {
                foreach ( var parcela in item.Parcelas )
                {
                    parcela.Item = item;
                }
                item.Contrato = this;
                item.CalculaValorTotalDasParcelas();
            }
        }

        /// <summary>
        /// True as soon as any item has an installment in situation "Faturado" or "Compensado"; a
        /// null Itens counts as none.
        /// </summary>
        public bool ContemParcelasFaturadas()
        {
            if ( Itens == null )
                return false;
            foreach ( var item in Itens )
            {
                if ( item.ContemParcelasFaturadas() )
                    return true;
            }
            return false;
        }

        [DataContract( Name = "DC015", Namespace = "" )]
        [AddINotifyPropertyChangedInterface]
        public class ItemDTO
        {
            [DataMember( Name = "A", EmitDefaultValue = false )]
            public int Id { get; set; }

            [DataMember( Name = "B", EmitDefaultValue = false )]
            public byte[] TimeStamp { get; set; }

            [DataMember( Name = "C", EmitDefaultValue = false )]
            public int IdServico { get; set; }

            [DataMember( Name = "D", EmitDefaultValue = false )]
            public string DescricaoParaNF { get; set; }

            [DataMember( Name = "E", EmitDefaultValue = false )]
            public string FormaDeRemuneracao { get; set; }

            [DataMember( Name = "F", EmitDefaultValue = false )]
            public decimal ValorTotal { get; set; }

            [DataMember( Name = "G", EmitDefaultValue = false )]
            public int DiaDeVencimento { get; set; }

            DateTime? vencimentoPrimeiraFatura;
            [DataMember( Name = "H", EmitDefaultValue = false )]
            public DateTime? VencimentoPrimeiraFatura
            {
                get { return vencimentoPrimeiraFatura; }
                set
                {
                    // Equal values, including null to null, return early without touching the
                    // stored value.
                    if ( value == vencimentoPrimeiraFatura )
                        return;
                    // The first due date is cut to midnight and relabelled as Utc.
                    vencimentoPrimeiraFatura = value == null ? new DateTime?() : DateTime.SpecifyKind( value.Value.Date, DateTimeKind.Utc );
                }
            }

            [DataMember( Name = "I", EmitDefaultValue = false )]
            public decimal Comissao { get; set; }

            /// <summary>
            /// Changing the payer rewrites IdSacado and NomeDoSacado on the installments. Because
            /// the name copied is the item's current NomeDoSacado, set NomeDoSacado before
            /// IdSacado, or the installments get the previous name. Setting the same Id again does
            /// nothing.
            /// </summary>
            [DataMember( Name = "J", EmitDefaultValue = false )]
            public int IdSacado
            {
                get { return idSacado; }
                set
                {
                    if ( value == idSacado )
                        return;
                    idSacado = value;
                    atualizaSacadoDasParcelas();
                }
            }

            [DataMember( Name = "K", EmitDefaultValue = false )]
            public int IdContaDeReceita { get; set; }

            [DataMember( Name = "L", EmitDefaultValue = false )]
            public string NomeDoSacado { get; set; }

            [DataMember( Name = "M", EmitDefaultValue = false )]
            public string NomeDoServico { get; set; }

            [DataMember( Name = "N", EmitDefaultValue = false )]
            public string NomeDaContaDeReceita { get; set; }

            [DataMember( Name = "O", EmitDefaultValue = false )]
            public string NumeroContrato { get; set; }

            [DataMember( Name = "P", EmitDefaultValue = false )]
            public string AbreviaturaDaUnidadeDeMedida { get; set; }

            [DataMember( Name = "Q", EmitDefaultValue = false )]
            public decimal ValorTotalDasParcelas { get; set; }

            [DataMember( Name = "R", EmitDefaultValue = false )]
            public int? IdUnidadeDeMedida { get; set; }

            /// <summary>
            /// The private setter leaves this to be filled only by deserialization and Copia here.
            /// </summary>
            [DataMember( Name = "S", EmitDefaultValue = false )]
            public bool FaturamentoPorOrcamento { get; private set; }

            [DataMember( Name = "T", EmitDefaultValue = false )]
            public string NomeDoProjeto { get; set; }

            [DataMember( Name = "U", EmitDefaultValue = false )]
            public BindingList<ParcelaDTO> Parcelas { get; set; } = new BindingList<ParcelaDTO>();

            [DataMember( Name = "V", EmitDefaultValue = false )]
            public List<ParcelaDTO> ParcelasExcluidas { get; set; } = new List<ParcelaDTO>();

            /// <summary>
            /// Neither IdContrato nor Contrato is serialized; Contrato is set by VinculaItens or
            /// copied by Copia.
            /// </summary>
            [IgnoreDataMember]
            public int IdContrato { get; set; }
            [IgnoreDataMember]
            public ContratoDeServicosDTO Contrato { get; set; }

            /// <summary>
            /// Copies every field from origem onto destino, sharing the Contrato reference and the
            /// TimeStamp array. Destination installments with a positive Id that also appears in
            /// origem are reused and overwritten, so existing objects keep their identity; every
            /// other installment is created fresh. Duplicate positive Ids already in
            /// destino.Parcelas make ToDictionary throw. ValorTotalDasParcelas is not copied;
            /// AdicionaParcela recomputes it after each installment.
            /// </summary>
            public static void Copia( ItemDTO origem, ItemDTO destino )
            {
                destino.Id = origem.Id;
                destino.IdContrato = origem.IdContrato;
                destino.IdServico = origem.IdServico;
                destino.DescricaoParaNF = origem.DescricaoParaNF;
                destino.FormaDeRemuneracao = origem.FormaDeRemuneracao;
                destino.ValorTotal = origem.ValorTotal;
                destino.NomeDoServico = origem.NomeDoServico;
                destino.TimeStamp = origem.TimeStamp;
                destino.DiaDeVencimento = origem.DiaDeVencimento;
                destino.NumeroContrato = origem.NumeroContrato;
                destino.AbreviaturaDaUnidadeDeMedida = origem.AbreviaturaDaUnidadeDeMedida;
                destino.Comissao = origem.Comissao;
                destino.VencimentoPrimeiraFatura = origem.VencimentoPrimeiraFatura;
                destino.IdSacado = origem.IdSacado;
                destino.IdContaDeReceita = origem.IdContaDeReceita;
                destino.NomeDoSacado = origem.NomeDoSacado;
                destino.NomeDaContaDeReceita = origem.NomeDaContaDeReceita;
                destino.IdUnidadeDeMedida = origem.IdUnidadeDeMedida;
                destino.NomeDoProjeto = origem.NomeDoProjeto;
                destino.FaturamentoPorOrcamento = origem.FaturamentoPorOrcamento;
                destino.Contrato = origem.Contrato;

                // The excluded list is a new list holding the same installment objects, so later
                // additions to one list do not reach the other.
                destino.ParcelasExcluidas = origem.ParcelasExcluidas?.ToList() ?? new List<ParcelaDTO>();
                var dictParcelas = destino.Parcelas.Where( p => p.Id > 0 ).ToDictionary( p => p.Id );
                // The dictionary was built first because Clear empties the only collection that
                // holds the reusable installments.
                destino.Parcelas.Clear();
                foreach ( var parcela in origem.Parcelas )
                {
                    var parcelaDestino = parcela.Id > 0 && dictParcelas.ContainsKey( parcela.Id ) ? dictParcelas[ parcela.Id ] : new ParcelaDTO();
                    ParcelaDTO.Copia( parcela, parcelaDestino );
                    // ParcelaDTO.Copia pointed Item at origem's item; AdicionaParcela then rebinds
                    // it to destino.
                    destino.AdicionaParcela( parcelaDestino );
                }
            }

            /// <summary>
            /// The clone gets its own installment objects but shares Contrato, the TimeStamp arrays
            /// and the objects in ParcelasExcluidas with this item.
            /// </summary>
            public ItemDTO Clona()
            {
                var clone = new ItemDTO();
                Copia( this, clone );
                return clone;
            }

            /// <summary>
            /// Each installment is linked to this item before being added, and the total is
            /// recomputed once after the loop.
            /// </summary>
            public void AdicionaParcelas( IEnumerable<ParcelaDTO> parcelas )
            {
                foreach ( var parcela in parcelas )
                {
                    parcela.Item = this;
                    Parcelas.Add( parcela );
                }
                CalculaValorTotalDasParcelas();
            }

            public void AdicionaParcela( ParcelaDTO parcela )
            {
                parcela.Item = this;
                Parcelas.Add( parcela );
                CalculaValorTotalDasParcelas();
            }

            /// <summary>
            /// Nothing happens when parcelaAtual is not in the list. The replaced installment is
            /// not recorded in ParcelasExcluidas, and novaParcela keeps whatever Item it already
            /// had.
            /// </summary>
            public void SubstituiParcela( ParcelaDTO parcelaAtual, ParcelaDTO novaParcela )
            {
                var index = Parcelas.IndexOf( parcelaAtual );
                if ( index < 0 )
                    return;
                Parcelas[ index ] = novaParcela;
                CalculaValorTotalDasParcelas();
            }

            public void ExcluiParcela( ParcelaDTO parcela )
            {
                // Any non-null invoice number, even an empty string, blocks removal, and the call
                // returns silently.
                if ( parcela.NumeroDaNotaFiscal != null )
                    return;
                if ( parcela.Id > 0 )
                    ParcelasExcluidas.Add( parcela );
                Parcelas.Remove( parcela );
                CalculaValorTotalDasParcelas();
            }

            public void ExcluiParcelasNaoFaturadas()
            {
                // ToList takes a snapshot first, because removing from Parcelas while enumerating
                // the live query would throw. A null Situacao counts as not billed.
                var parcelasNaoFaturadas = Parcelas.Where( p => p.Situacao != "Faturado" && p.Situacao != "Compensado" ).ToList();
                foreach ( var p in parcelasNaoFaturadas )
                {
                    Parcelas.Remove( p );
                }

                // Only persisted installments are recorded as excluded; unsaved ones are simply
                // dropped.
                parcelasNaoFaturadas = parcelasNaoFaturadas.Where( p => p.Id > 0 ).ToList();
                ParcelasExcluidas.AddRange( parcelasNaoFaturadas );
                CalculaValorTotalDasParcelas();
            }

            Int32 idSacado;

            public void CalculaValorTotalDasParcelas()
            {
                // An empty Parcelas sums to 0.
                ValorTotalDasParcelas = Parcelas.Select( p => p.Valor ).Sum();
            }

            public bool ContemParcelasFaturadas()
            {
                if ( Parcelas == null )
                    return false;
                // Matches the billed situations that ExcluiParcelasNaoFaturadas keeps; a null
                // Parcelas counts as none.
                var parcelasFaturadas = Parcelas.Where( p => p.Situacao == "Faturado" || p.Situacao == "Compensado" );
                return parcelasFaturadas.Any();
            }

            void atualizaSacadoDasParcelas()
            {
                if ( Parcelas == null )
                    return;

                foreach ( var p in Parcelas )
                {
                    // Installments already carrying the item's payer keep their current name; only
                    // mismatched ones get both fields rewritten.
                    if ( p.IdSacado == IdSacado )
                        continue;

                    p.IdSacado = IdSacado;
                    p.NomeDoSacado = NomeDoSacado;
                }
            }
        }

        [DataContract( Name = "DC016", Namespace = "" )]
        [AddINotifyPropertyChangedInterface]
        public class ParcelaDTO
        {
            [DataMember( Name = "A", EmitDefaultValue = false )]
            public int Id { get; set; }

            [DataMember( Name = "B", EmitDefaultValue = false )]
            public byte[] TimeStamp { get; set; }

            DateTime dataDeVencimento;
            [DataMember( Name = "C", EmitDefaultValue = false )]
            public DateTime DataDeVencimento
            {
                get { return dataDeVencimento; }
                set
                {
                    // Due dates are cut to midnight and relabelled as Utc, so any time of day is
                    // lost.
                    dataDeVencimento = DateTime.SpecifyKind( value.Date, DateTimeKind.Utc );
                }
            }

            [DataMember( Name = "D", EmitDefaultValue = false )]
            public string Situacao { get; set; }

            [DataMember( Name = "E", EmitDefaultValue = false )]
            public string NumeroDaNotaFiscal { get; set; }

            decimal valor;
            [DataMember( Name = "F", EmitDefaultValue = false )]
            public decimal Valor
            {
                get { return valor; }
                set
                {
                    // Equal values return early, which avoids a needless recalculation.
                    if ( valor == value )
                        return;
                    valor = value;

                    // With no owning item the new value is stored, but the item's total stays
                    // stale until CalculaValorTotalDasParcelas runs, e.g. through VinculaItens.
                    if ( Item == null )
                        return;
                    Item.CalculaValorTotalDasParcelas();
                }
            }

            [DataMember( Name = "G", EmitDefaultValue = false )]
            public int IdSacado { get; set; }

            [DataMember( Name = "H", EmitDefaultValue = false )]
            public string NomeDoSacado { get; set; }

            [IgnoreDataMember]
            public ItemDTO Item { get; set; }
            [IgnoreDataMember]
            public int IdItem { get; set; }

            [IgnoreDataMember]
            public string VencimentoFormatado
            {
                // In a custom format "/" is the current culture's date separator, so the text can
                // differ from dd/MM/yyyy under a culture with another separator.
                get { return DataDeVencimento.ToString( "dd/MM/yyyy" ); }
                set
                {
                    // Text equal to the current rendering is ignored, so a bound control can write
                    // back the same text without reparsing it.
                    if ( VencimentoFormatado == value )
                        return;
                    DataDeVencimento = value.FormatAndParse();
                }
            }

            public static void Copia( ParcelaDTO origem, ParcelaDTO destino )
            {
                // Item is copied first, so the Valor assignment below recalculates the total of
                // origem's item when one is set.
                destino.Item = origem.Item;
                destino.DataDeVencimento = origem.DataDeVencimento;
                destino.Id = origem.Id;
                destino.IdItem = origem.IdItem;
                destino.NumeroDaNotaFiscal = origem.NumeroDaNotaFiscal;
                destino.Situacao = origem.Situacao;
                destino.TimeStamp = origem.TimeStamp;
                destino.Valor = origem.Valor;
                destino.IdSacado = origem.IdSacado;
                destino.NomeDoSacado = origem.NomeDoSacado;
            }

            /// <summary>
            /// The clone points to the same Item but is not added to that item's Parcelas.
            /// </summary>
            public ParcelaDTO Clona()
            {
                var clone = new ParcelaDTO();
                Copia( this, clone );
                return clone;
            }
        }
    }
}
